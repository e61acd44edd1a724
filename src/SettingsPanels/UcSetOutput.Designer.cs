namespace DVProjectAssistant.SettingsPanels
{
    partial class UcSetOutput
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.lblEcuc = new System.Windows.Forms.Label();
            this.txtEcuc = new System.Windows.Forms.TextBox();
            this.btnEcuc = new System.Windows.Forms.Button();
            this.lblModules = new System.Windows.Forms.Label();
            this.txtModules = new System.Windows.Forms.TextBox();
            this.btnModules = new System.Windows.Forms.Button();
            this.lblTemplates = new System.Windows.Forms.Label();
            this.txtTemplates = new System.Windows.Forms.TextBox();
            this.btnTemplates = new System.Windows.Forms.Button();
            this.lblASR = new System.Windows.Forms.Label();
            this.txtASR = new System.Windows.Forms.TextBox();
            this.btnASR = new System.Windows.Forms.Button();
            this.lblLogs = new System.Windows.Forms.Label();
            this.txtLogs = new System.Windows.Forms.TextBox();
            this.btnLogs = new System.Windows.Forms.Button();
            this.chkEcucSplit = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblStepName
            // 
            this.lblStepName.Size = new System.Drawing.Size(130, 17);
            this.lblStepName.Text = "Output Paths";
            // 
            // lblEcuc
            // 
            this.lblEcuc.AutoSize = true;
            this.lblEcuc.Location = new System.Drawing.Point(29, 45);
            this.lblEcuc.Name = "lblEcuc";
            this.lblEcuc.Text = "ECUC:";
            // 
            // txtEcuc
            // 
            this.txtEcuc.Location = new System.Drawing.Point(150, 42);
            this.txtEcuc.Name = "txtEcuc";
            this.txtEcuc.Size = new System.Drawing.Size(330, 20);
            this.txtEcuc.TabIndex = 0;
            this.txtEcuc.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // btnEcuc
            // 
            this.btnEcuc.Location = new System.Drawing.Point(486, 40);
            this.btnEcuc.Name = "btnEcuc";
            this.btnEcuc.Size = new System.Drawing.Size(30, 23);
            this.btnEcuc.TabIndex = 1;
            this.btnEcuc.Text = "...";
            this.btnEcuc.UseVisualStyleBackColor = true;
            this.btnEcuc.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblModules
            // 
            this.lblModules.AutoSize = true;
            this.lblModules.Location = new System.Drawing.Point(29, 72);
            this.lblModules.Name = "lblModules";
            this.lblModules.Text = "Modules:";
            // 
            // txtModules
            // 
            this.txtModules.Location = new System.Drawing.Point(150, 69);
            this.txtModules.Name = "txtModules";
            this.txtModules.Size = new System.Drawing.Size(330, 20);
            this.txtModules.TabIndex = 2;
            this.txtModules.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // btnModules
            // 
            this.btnModules.Location = new System.Drawing.Point(486, 67);
            this.btnModules.Name = "btnModules";
            this.btnModules.Size = new System.Drawing.Size(30, 23);
            this.btnModules.TabIndex = 3;
            this.btnModules.Text = "...";
            this.btnModules.UseVisualStyleBackColor = true;
            this.btnModules.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblTemplates
            // 
            this.lblTemplates.AutoSize = true;
            this.lblTemplates.Location = new System.Drawing.Point(29, 99);
            this.lblTemplates.Name = "lblTemplates";
            this.lblTemplates.Text = "Templates:";
            // 
            // txtTemplates
            // 
            this.txtTemplates.Location = new System.Drawing.Point(150, 96);
            this.txtTemplates.Name = "txtTemplates";
            this.txtTemplates.Size = new System.Drawing.Size(330, 20);
            this.txtTemplates.TabIndex = 4;
            this.txtTemplates.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // btnTemplates
            // 
            this.btnTemplates.Location = new System.Drawing.Point(486, 94);
            this.btnTemplates.Name = "btnTemplates";
            this.btnTemplates.Size = new System.Drawing.Size(30, 23);
            this.btnTemplates.TabIndex = 5;
            this.btnTemplates.Text = "...";
            this.btnTemplates.UseVisualStyleBackColor = true;
            this.btnTemplates.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblASR
            // 
            this.lblASR.AutoSize = true;
            this.lblASR.Location = new System.Drawing.Point(29, 126);
            this.lblASR.Name = "lblASR";
            this.lblASR.Text = "Service components:";
            // 
            // txtASR
            // 
            this.txtASR.Location = new System.Drawing.Point(150, 123);
            this.txtASR.Name = "txtASR";
            this.txtASR.Size = new System.Drawing.Size(330, 20);
            this.txtASR.TabIndex = 6;
            this.txtASR.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // btnASR
            // 
            this.btnASR.Location = new System.Drawing.Point(486, 121);
            this.btnASR.Name = "btnASR";
            this.btnASR.Size = new System.Drawing.Size(30, 23);
            this.btnASR.TabIndex = 7;
            this.btnASR.Text = "...";
            this.btnASR.UseVisualStyleBackColor = true;
            this.btnASR.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblLogs
            // 
            this.lblLogs.AutoSize = true;
            this.lblLogs.Location = new System.Drawing.Point(29, 153);
            this.lblLogs.Name = "lblLogs";
            this.lblLogs.Text = "Logs:";
            // 
            // txtLogs
            // 
            this.txtLogs.Location = new System.Drawing.Point(150, 150);
            this.txtLogs.Name = "txtLogs";
            this.txtLogs.Size = new System.Drawing.Size(330, 20);
            this.txtLogs.TabIndex = 8;
            this.txtLogs.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // btnLogs
            // 
            this.btnLogs.Location = new System.Drawing.Point(486, 148);
            this.btnLogs.Name = "btnLogs";
            this.btnLogs.Size = new System.Drawing.Size(30, 23);
            this.btnLogs.TabIndex = 9;
            this.btnLogs.Text = "...";
            this.btnLogs.UseVisualStyleBackColor = true;
            this.btnLogs.Click += new System.EventHandler(this.btn_Click);
            // 
            // chkEcucSplit
            // 
            this.chkEcucSplit.AutoSize = true;
            this.chkEcucSplit.Location = new System.Drawing.Point(150, 177);
            this.chkEcucSplit.Name = "chkEcucSplit";
            this.chkEcucSplit.TabIndex = 10;
            this.chkEcucSplit.Text = "Split the ECU configuration";
            this.chkEcucSplit.UseVisualStyleBackColor = true;
            this.chkEcucSplit.CheckedChanged += new System.EventHandler(this.chkEcucSplit_CheckedChanged);
            // 
            // UcSetOutput
            // 
            this.Controls.Add(this.lblEcuc);
            this.Controls.Add(this.txtEcuc);
            this.Controls.Add(this.btnEcuc);
            this.Controls.Add(this.lblModules);
            this.Controls.Add(this.txtModules);
            this.Controls.Add(this.btnModules);
            this.Controls.Add(this.lblTemplates);
            this.Controls.Add(this.txtTemplates);
            this.Controls.Add(this.btnTemplates);
            this.Controls.Add(this.lblASR);
            this.Controls.Add(this.txtASR);
            this.Controls.Add(this.btnASR);
            this.Controls.Add(this.lblLogs);
            this.Controls.Add(this.txtLogs);
            this.Controls.Add(this.btnLogs);
            this.Controls.Add(this.chkEcucSplit);
            this.Name = "UcSetOutput";
            this.Size = new System.Drawing.Size(530, 205);
            this.StepLongId = "Output Paths";
            this.StepShortId = 4;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblEcuc;
        private System.Windows.Forms.TextBox txtEcuc;
        private System.Windows.Forms.Button btnEcuc;
        private System.Windows.Forms.Label lblModules;
        private System.Windows.Forms.TextBox txtModules;
        private System.Windows.Forms.Button btnModules;
        private System.Windows.Forms.Label lblTemplates;
        private System.Windows.Forms.TextBox txtTemplates;
        private System.Windows.Forms.Button btnTemplates;
        private System.Windows.Forms.Label lblASR;
        private System.Windows.Forms.TextBox txtASR;
        private System.Windows.Forms.Button btnASR;
        private System.Windows.Forms.Label lblLogs;
        private System.Windows.Forms.TextBox txtLogs;
        private System.Windows.Forms.Button btnLogs;
        private System.Windows.Forms.CheckBox chkEcucSplit;
    }
}
