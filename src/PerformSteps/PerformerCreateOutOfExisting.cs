/*
 * Runs the create-out-of-existing workflow as a modal dialog and records whether it ended with an
 * error. Cancelling the dialog is also recorded as an error.
 */
using DVProjectAssistant.Forms;
using DVProjectAssistant.PerformSteps;

namespace DVProjectAssistant.PerformSteps
{
    class PerformerCreateOutOfExisting : IPerformSteps
    {
        private bool mWorkflowError;

        #region IPerformSteps Members

        public bool Perform()
        {
            FrmPerformCreateOutOfExisting fp = new FrmPerformCreateOutOfExisting();
            if (fp.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                mWorkflowError = fp.WorkflowError;
                return true;
            }
            else
            {
                // Any result other than OK, including closing the dialog, makes Perform return
                // false and sets ErrorOccurred to true.
                mWorkflowError = true;
                return false;
            }
        }

        public bool ErrorOccurred
        {
            get { return mWorkflowError; }
        }

        #endregion
    }
}
