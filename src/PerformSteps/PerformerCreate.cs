/*
 * Shows FrmPerformCreate as a modal dialog. Perform returns true only when the dialog closes with
 * OK, and then copies the form's WorkflowError. Any other result returns false and sets the error
 * flag. ErrorOccurred reports the flag from the last call.
 */
using DVProjectAssistant.Forms;

namespace DVProjectAssistant.PerformSteps
{
    class PerformerCreate : IPerformSteps
    {
        #region IPerformSteps Members

        private bool mWorkflowError;

        public bool Perform()
        {
            FrmPerformCreate frm = new FrmPerformCreate();
                        
            if (frm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                mWorkflowError = frm.WorkflowError;
                return true;
            }
            else
            {
                mWorkflowError = true;
            }

            return false;            
        }
        public bool ErrorOccurred
        {
            get
            {
                return mWorkflowError;
            }
        }
        #endregion
    }
}
