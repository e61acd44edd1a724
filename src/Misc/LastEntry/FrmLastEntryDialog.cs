/*
 * Shows a small dialog that asks what to do with settings left over from an earlier project and
 * records the answer in Handling. The three buttons and the form's own Click event all route to
 * btnClick, which maps the sender to a LastEntrySettingHandling value and then closes the form.
 * The field starts at Ignore, so closing through the title bar or pressing Enter (AcceptButton is
 * the Ignore button) also yields Ignore. Read Handling once the form has closed.
 */
namespace DVProjectAssistant.Misc.LastEntry
{
    public class FrmLastEntryDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// btnClick compares these fields by reference against the click sender, so they must stay
        /// the same instances that InitializeComponent subscribes.
        /// </summary>
        private System.Windows.Forms.Button btnUse;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnIgnore;
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.Label lblOptions;

        /// <summary>
        /// Ongoing mode, changable by button click event.
        /// </summary>
        private LastEntrySettingHandling mLastEntrySettingHandling = LastEntrySettingHandling.Ignore;

        /// <summary>
        /// The handling mode identitfied by the user.
        /// </summary>
        public LastEntrySettingHandling Handling
        {
            // Returns the last mode set by btnClick, or Ignore if no button was clicked.
            get { return mLastEntrySettingHandling; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public FrmLastEntryDialog()
        {
            //
            // Required for Windows Form Designer support.
            //
            InitializeComponent();
        }

        /// <summary>
        /// Dispose method for this form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base call runs whether or not disposing is true, so the form's own resources are
            // released in both paths.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmLastEntryDialog));
            this.btnIgnore = new System.Windows.Forms.Button();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnUse = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.lblOptions = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnIgnore
            // 
            this.btnIgnore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnIgnore.Location = new System.Drawing.Point(302, 107);
            this.btnIgnore.Name = "btnIgnore";
            this.btnIgnore.Size = new System.Drawing.Size(75, 23);
            this.btnIgnore.TabIndex = 0;
            this.btnIgnore.Text = "Ignore";
            this.btnIgnore.UseVisualStyleBackColor = true;
            this.btnIgnore.Click += new System.EventHandler(this.btnClick);
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(221, 107);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(75, 23);
            this.btnClear.TabIndex = 1;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btnClick);
            // 
            // btnUse
            // 
            this.btnUse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUse.Location = new System.Drawing.Point(140, 107);
            this.btnUse.Name = "btnUse";
            this.btnUse.Size = new System.Drawing.Size(75, 23);
            this.btnUse.TabIndex = 2;
            this.btnUse.Text = "Use";
            this.btnUse.UseVisualStyleBackColor = true;
            this.btnUse.Click += new System.EventHandler(this.btnClick);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(12, 9);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(337, 13);
            this.lblDescription.TabIndex = 3;
            this.lblDescription.Text = "Some old settings from a previous erroneous project have been found.";
            // 
            // lblOptions
            // 
            this.lblOptions.AutoSize = true;
            this.lblOptions.Location = new System.Drawing.Point(12, 31);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(245, 52);
            this.lblOptions.TabIndex = 4;
            this.lblOptions.Text = "You have the following options:\r\n\'Use\': Reuse the old settings\r\n\'Clear\': " +
                "Don\'t use the old settings and remove them\r\n\'Ignore\': Don\'t use the old setting" +
                "s";
            // 
            // FrmLastEntryDialog
            // 
            this.AcceptButton = this.btnIgnore;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(389, 142);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.btnUse);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.btnIgnore);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(405, 180);
            this.Name = "FrmLastEntryDialog";
            this.Text = "Old settings found";
            this.Click += new System.EventHandler(this.btnClick);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Reacts on any click event. Figures out the change the user wants.
        /// </summary>
        /// <param name="sender">The button that was pressed.</param>
        /// <param name="e"></param>
        private void btnClick(object sender, System.EventArgs e)
        {
            // The form's own Click also arrives here with the form as sender, matches no branch,
            // keeps the current mode and still closes the dialog.
            if (btnClear.Equals(sender))
            {
                mLastEntrySettingHandling = LastEntrySettingHandling.Clear;
            }
            else if (btnIgnore.Equals(sender))
            {
                mLastEntrySettingHandling = LastEntrySettingHandling.Ignore;
            }
            else if (btnUse.Equals(sender))
            {
                mLastEntrySettingHandling = LastEntrySettingHandling.Use;
            }
            // No DialogResult is set, so the choice is carried only by Handling, not by the
            // dialog's result.
            this.Close();
        }
        #endregion

        /// <summary>
        /// Enum for options of user decision.
        /// </summary>
        public enum LastEntrySettingHandling { Clear, Ignore, Use };
    }
}
