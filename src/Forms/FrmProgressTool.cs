using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// A small progress window that runs one outside tool when shown. It closes with OK when the
    /// tool succeeded; otherwise it says so and waits for Close, which gives Abort.
    /// </summary>
    public abstract partial class FrmProgressTool : Form
    {
        protected FrmProgressTool(string title)
        {
            InitializeComponent();
            Text = title;
            lblState.Text = title + "...";
        }

        /// <summary>
        /// Runs the tool on a background thread; true when it succeeded.
        /// </summary>
        protected abstract bool Work();

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            bkwWork.RunWorkerAsync();
        }

        private void bkwWork_DoWork(object sender, DoWorkEventArgs e)
        {
            e.Result = Work();
        }

        private void bkwWork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            prBar.Style = ProgressBarStyle.Continuous;
            prBar.Value = prBar.Maximum;
            if (e.Error == null && (bool)e.Result)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            if (e.Error != null)
            {
                Misc.Helper.LogException(e.Error);
            }
            lblState.Text = LogMessages.LOG_NOK;
            btnClose.Enabled = true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Abort;
            Close();
        }
    }
}
