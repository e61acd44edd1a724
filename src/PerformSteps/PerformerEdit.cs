/*
 * Implements IPerformSteps by showing FrmPerformEdit as a modal dialog. Perform returns true only
 * when the dialog closes with OK, and ErrorOccurred returns mWorkflowError, which nothing here
 * sets, so it stays false.
 */
using DVProjectAssistant.DataModel;
using System.Windows.Forms;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Forms;

namespace DVProjectAssistant.PerformSteps
{
    internal class PerformerEdit : IPerformSteps 
    {
        private bool mWorkflowError = false;

        public bool Perform()
        {
            // Perform Edit
            FrmPerformEdit editDlg = new FrmPerformEdit();
            if (editDlg.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            return false;
        }

        public bool ErrorOccurred
        {
            get { return mWorkflowError; }
        }
    }
}
