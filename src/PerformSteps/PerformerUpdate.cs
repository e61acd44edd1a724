using System.Windows.Forms;
using DVProjectAssistant.Forms;

namespace DVProjectAssistant.PerformSteps
{
    /// <summary>
    /// Implements a strategy for modification the DVA file
    /// </summary>
    class PerformerUpdate : IPerformSteps
    {
        /// <summary>
        /// field for errors
        /// </summary>
        private bool mWorkflowError;
        
        #region IPerformSteps Members

        /// <summary>
        /// Performs the update of the DVA File
        /// </summary>
        public bool Perform()
        {
            // The dialog does the actual update; this strategy only reports whether the user
            // confirmed it with OK.
            FrmPerformUpdate frmUpdate = new FrmPerformUpdate();
            if (frmUpdate.ShowDialog() == DialogResult.OK)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Flag indicating if error occurred during update
        /// </summary>
        public bool ErrorOccurred
        {
            // Never set anywhere in this class, so it always reads false.
            get { return mWorkflowError; }
        }
        #endregion
    }
}
