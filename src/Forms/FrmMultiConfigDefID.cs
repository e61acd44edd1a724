/*
 * Checks the entered name once at construction and again on every text change. OK is enabled only
 * while CheckID finds no error, and is checked once more on click before closing.
 */
using System;
using System.Windows.Forms;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Asks for the name of a new identity. OK is possible only for a valid AUTOSAR name that no
    /// known identity has yet (compared ignoring case).
    /// </summary>
    public class FrmMultiConfigDefID : Form
    {
        /// <summary>
        /// Never null: a null list from the caller becomes an empty array.
        /// </summary>
        private readonly string[] mKnownIds;

        private Label lblID;
        private TextBox txtID;
        private Label lblError;
        private Button btnOK;
        private Button btnCancel;

        public FrmMultiConfigDefID(string[] alreadyKnownIds)
        {
            InitializeComponent();
            mKnownIds = alreadyKnownIds ?? new string[0];
            CheckID();
        }

        /// <summary>
        /// The identity name entered.
        /// </summary>
        public string ID
        {
            // Trimmed, so " A " and "A" are the same name for every check.
            get { return txtID.Text.Trim(); }
            set { txtID.Text = value; }
        }

        /// <summary>
        /// Returns whether the entered name can be taken, showing why not.
        /// </summary>
        internal bool CheckID()
        {
            string error = null;
            // An empty name gives an empty error: OK is disabled, but no message shows. Only a
            // null error lets the name pass.
            if (ID.Length == 0)
            {
                error = string.Empty;
            }
            else if (Array.Exists(mKnownIds, known => string.Equals(known, ID, StringComparison.OrdinalIgnoreCase)))
            {
                error = "An identity of this name exists already.";
            }
            else if (!ASRNameChecker.CheckName(ID))
            {
                // Shows the name checker's own message for the rule that failed.
                error = ASRNameChecker.GetLastErrorMsg();
            }
            lblError.Text = error ?? string.Empty;
            btnOK.Enabled = error == null;
            return error == null;
        }

        private void txtID_TextChanged(object sender, EventArgs e)
        {
            CheckID();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (CheckID())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblID = new System.Windows.Forms.Label();
            this.txtID = new System.Windows.Forms.TextBox();
            this.lblError = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblID
            // 
            this.lblID.AutoSize = true;
            this.lblID.Location = new System.Drawing.Point(12, 15);
            this.lblID.Name = "lblID";
            this.lblID.Text = "Identity:";
            // 
            // txtID
            // 
            this.txtID.Location = new System.Drawing.Point(70, 12);
            this.txtID.Name = "txtID";
            this.txtID.Size = new System.Drawing.Size(230, 20);
            this.txtID.TabIndex = 0;
            this.txtID.TextChanged += new System.EventHandler(this.txtID_TextChanged);
            // 
            // lblError
            // 
            this.lblError.ForeColor = System.Drawing.Color.Red;
            this.lblError.Location = new System.Drawing.Point(12, 40);
            this.lblError.Name = "lblError";
            this.lblError.Size = new System.Drawing.Size(288, 30);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(144, 75);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(225, 75);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // FrmMultiConfigDefID
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(312, 110);
            this.Controls.Add(this.lblID);
            this.Controls.Add(this.txtID);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMultiConfigDefID";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "New Identity";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
