/*
 * Shows a fixed-size dialog with two radio buttons, and reads the choice into Approach only when
 * OK is clicked. Cancel closes the form through its CancelButton without touching Approach.
 */
using System;
using System.Windows.Forms;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Asks how the legacy files among the input files are to be used for a multi-configuration:
    /// assigned to identities and converted for each (Process), or converted once into one system
    /// description as before (OldApproach). Cancel leaves Approach at Cancel.
    /// </summary>
    public class FrmLegacyFilesAvailable : Form
    {
        public enum UseCase
        {
            Cancel,
            Process,
            OldApproach
        }

        /// <summary>
        /// Starts at Cancel, so closing by Cancel, Escape or the window's close box all report
        /// Cancel.
        /// </summary>
        private UseCase mApproach = UseCase.Cancel;

        private Label lblQuestion;
        private RadioButton radProcess;
        private RadioButton radOldApproach;
        private Button btnOK;
        private Button btnCancel;

        public FrmLegacyFilesAvailable()
        {
            InitializeComponent();
        }

        public UseCase Approach
        {
            get { return mApproach; }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Process is preselected; any state but radProcess checked counts as OldApproach.
            mApproach = radProcess.Checked ? UseCase.Process : UseCase.OldApproach;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblQuestion = new System.Windows.Forms.Label();
            this.radProcess = new System.Windows.Forms.RadioButton();
            this.radOldApproach = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblQuestion
            // 
            this.lblQuestion.Location = new System.Drawing.Point(12, 12);
            this.lblQuestion.Name = "lblQuestion";
            this.lblQuestion.Size = new System.Drawing.Size(400, 30);
            this.lblQuestion.Text = "The input files contain legacy files (DBC, FIBEX, LDF, VSDE). How shall they be used?";
            // 
            // radProcess
            // 
            this.radProcess.AutoSize = true;
            this.radProcess.Checked = true;
            this.radProcess.Location = new System.Drawing.Point(15, 48);
            this.radProcess.Name = "radProcess";
            this.radProcess.TabIndex = 0;
            this.radProcess.Text = "Assign the legacy files to identities and convert them for each identity";
            // 
            // radOldApproach
            // 
            this.radOldApproach.AutoSize = true;
            this.radOldApproach.Location = new System.Drawing.Point(15, 72);
            this.radOldApproach.Name = "radOldApproach";
            this.radOldApproach.TabIndex = 1;
            this.radOldApproach.Text = "Convert all legacy files into one system description";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(256, 105);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(337, 105);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            // 
            // FrmLegacyFilesAvailable
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(424, 140);
            this.Controls.Add(this.lblQuestion);
            this.Controls.Add(this.radProcess);
            this.Controls.Add(this.radOldApproach);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLegacyFilesAvailable";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Legacy Files";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
