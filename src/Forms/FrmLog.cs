using System.Drawing;
using System.Windows.Forms;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Shows the lines of a run's log.
    /// </summary>
    public partial class FrmLog : Form
    {
        public FrmLog()
        {
            InitializeComponent();
            // A log opened with Show() is no dialog, so its DialogResult alone does not close it.
            btnClose.Click += (sender, e) => Close();
        }

        public void SetMessages(string[] messages)
        {
            txtLog.Lines = messages;
            txtLog.SelectionStart = txtLog.TextLength;
            txtLog.ScrollToCaret();
        }
    }
}
