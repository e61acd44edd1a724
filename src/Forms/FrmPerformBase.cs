using System;
using System.Windows.Forms;
using DVProjectAssistant.AutomationInterface;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// A progress window that carries out a procedure: the work starts when the window is shown.
    /// With AutoClose the window closes by itself with AutoCloseDialogResult when the work is done,
    /// so a scripted run waits for nobody.
    /// </summary>
    public abstract class FrmPerformBase : ControllableForm
    {
        private bool mAutoClose;
        private DialogResult mAutoCloseDialogResult = DialogResult.OK;

        public bool AutoClose
        {
            get { return mAutoClose; }
            set { mAutoClose = value; }
        }

        public DialogResult AutoCloseDialogResult
        {
            get { return mAutoCloseDialogResult; }
            set { mAutoCloseDialogResult = value; }
        }

        /// <summary>
        /// Carries out the steps; true when the run closed with OK.
        /// </summary>
        protected abstract bool DoPerformImpl();

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            DoPerformImpl();
            if (mAutoClose && !IsDisposed)
            {
                CloseDialog(mAutoCloseDialogResult);
            }
        }
    }
}
