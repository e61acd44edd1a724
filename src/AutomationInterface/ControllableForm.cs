using System;
using System.Windows.Forms;

namespace DVProjectAssistant.AutomationInterface
{
    /// <summary>
    /// A form that automation can drive: it is registered with the ControllableFormManager from
    /// its creation until it closes. With ShowDialogAsForm, ShowDialog shows the form without
    /// blocking and returns DialogResult.None, so the calling program keeps control; with ShowForm
    /// false, the form runs without being seen.
    /// </summary>
    public class ControllableForm : Form
    {
        private bool mShowForm = true;
        private bool mShowDialogAsForm;

        public ControllableForm()
        {
            ControllableFormManager.Instance.Register(this);
        }

        public bool ShowForm
        {
            get { return mShowForm; }
            set { mShowForm = value; }
        }

        public bool ShowDialogAsForm
        {
            get { return mShowDialogAsForm; }
            set { mShowDialogAsForm = value; }
        }

        public new DialogResult ShowDialog()
        {
            if (!mShowForm)
            {
                Opacity = 0;
                ShowInTaskbar = false;
            }

            if (mShowDialogAsForm)
            {
                Show();
                return DialogResult.None;
            }
            return base.ShowDialog();
        }

        /// <summary>
        /// Closes the form, shown modal or not, with the given result.
        /// </summary>
        public void CloseDialog(DialogResult result)
        {
            DialogResult = result;
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            ControllableFormManager.Instance.Unregister(this);
        }
    }
}
