namespace DVProjectAssistant.SettingsPanels
{
    partial class UcSetGeneral
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSetGeneral));
            this.lblPrjName = new System.Windows.Forms.Label();
            this.txtPrjName = new System.Windows.Forms.TextBox();
            this.txtAuthor = new System.Windows.Forms.TextBox();
            this.lblAuthor = new System.Windows.Forms.Label();
            this.txtVersion = new System.Windows.Forms.TextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.txtDescr = new System.Windows.Forms.TextBox();
            this.lblDescr = new System.Windows.Forms.Label();
            this.radNewEcuConfig = new System.Windows.Forms.RadioButton();
            this.radConvExistingConfig = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // lblStepName
            // 
            this.lblStepName.Size = new System.Drawing.Size(130, 17);
            this.lblStepName.Text = "General Settings";
            // 
            // btnStep
            // 
            this.btnStep.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnStep.FlatAppearance.BorderSize = 0;
            this.btnStep.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStep.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnStep.Image = ((System.Drawing.Image)(resources.GetObject("btnStep.Image")));
            this.btnStep.ImageIndex = -1;
            // 
            // lblPrjName
            // 
            this.lblPrjName.AutoSize = true;
            this.lblPrjName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPrjName.Location = new System.Drawing.Point(29, 90);
            this.lblPrjName.Name = "lblPrjName";
            this.lblPrjName.Size = new System.Drawing.Size(87, 13);
            this.lblPrjName.TabIndex = 4;
            this.lblPrjName.Text = "Project Name:";
            // 
            // txtPrjName
            // 
            this.txtPrjName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrjName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtPrjName.Location = new System.Drawing.Point(122, 88);
            this.txtPrjName.Name = "txtPrjName";
            this.txtPrjName.Size = new System.Drawing.Size(401, 20);
            this.txtPrjName.TabIndex = 5;
            this.txtPrjName.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // txtAuthor
            // 
            this.txtAuthor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtAuthor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtAuthor.Location = new System.Drawing.Point(122, 114);
            this.txtAuthor.Name = "txtAuthor";
            this.txtAuthor.Size = new System.Drawing.Size(224, 20);
            this.txtAuthor.TabIndex = 8;
            this.txtAuthor.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblAuthor
            // 
            this.lblAuthor.AutoSize = true;
            this.lblAuthor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAuthor.Location = new System.Drawing.Point(29, 117);
            this.lblAuthor.Name = "lblAuthor";
            this.lblAuthor.Size = new System.Drawing.Size(48, 13);
            this.lblAuthor.TabIndex = 7;
            this.lblAuthor.Text = "Author:";
            // 
            // txtVersion
            // 
            this.txtVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVersion.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtVersion.Location = new System.Drawing.Point(411, 114);
            this.txtVersion.Name = "txtVersion";
            this.txtVersion.Size = new System.Drawing.Size(112, 20);
            this.txtVersion.TabIndex = 11;
            this.txtVersion.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.Location = new System.Drawing.Point(352, 117);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(53, 13);
            this.lblVersion.TabIndex = 10;
            this.lblVersion.Text = "Version:";
            // 
            // txtDescr
            // 
            this.txtDescr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDescr.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtDescr.Location = new System.Drawing.Point(122, 140);
            this.txtDescr.Multiline = true;
            this.txtDescr.Name = "txtDescr";
            this.txtDescr.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtDescr.Size = new System.Drawing.Size(401, 74);
            this.txtDescr.TabIndex = 14;
            this.txtDescr.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblDescr
            // 
            this.lblDescr.AutoSize = true;
            this.lblDescr.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescr.Location = new System.Drawing.Point(29, 145);
            this.lblDescr.Name = "lblDescr";
            this.lblDescr.Size = new System.Drawing.Size(75, 13);
            this.lblDescr.TabIndex = 13;
            this.lblDescr.Text = "Description:";
            // 
            // radNewEcuConfig
            // 
            this.radNewEcuConfig.AutoSize = true;
            this.radNewEcuConfig.Checked = true;
            this.radNewEcuConfig.Location = new System.Drawing.Point(29, 42);
            this.radNewEcuConfig.Name = "radNewEcuConfig";
            this.radNewEcuConfig.Size = new System.Drawing.Size(136, 17);
            this.radNewEcuConfig.TabIndex = 15;
            this.radNewEcuConfig.TabStop = true;
            this.radNewEcuConfig.Text = "New ECU configuration";
            this.radNewEcuConfig.UseVisualStyleBackColor = true;
            this.radNewEcuConfig.CheckedChanged += new System.EventHandler(this.radNewEcuConfig_CheckedChanged);
            // 
            // radConvExistingConfig
            // 
            this.radConvExistingConfig.AutoSize = true;
            this.radConvExistingConfig.Location = new System.Drawing.Point(29, 65);
            this.radConvExistingConfig.Name = "radConvExistingConfig";
            this.radConvExistingConfig.Size = new System.Drawing.Size(189, 17);
            this.radConvExistingConfig.TabIndex = 16;
            this.radConvExistingConfig.Text = "Convert existing ECU configuration";
            this.radConvExistingConfig.UseVisualStyleBackColor = true;
            this.radConvExistingConfig.CheckedChanged += new System.EventHandler(this.radNewEcuConfig_CheckedChanged);
            // 
            // UcSetGeneral
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.radConvExistingConfig);
            this.Controls.Add(this.radNewEcuConfig);
            this.Controls.Add(this.txtDescr);
            this.Controls.Add(this.lblDescr);
            this.Controls.Add(this.txtVersion);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.txtAuthor);
            this.Controls.Add(this.lblAuthor);
            this.Controls.Add(this.txtPrjName);
            this.Controls.Add(this.lblPrjName);
            this.Name = "UcSetGeneral";
            this.Size = new System.Drawing.Size(530, 222);
            this.StepLongId = "General Settings";
            this.StepShortId = 1;
            this.Controls.SetChildIndex(this.lblStepName, 0);
            this.Controls.SetChildIndex(this.btnStep, 0);
            this.Controls.SetChildIndex(this.lblPrjName, 0);
            this.Controls.SetChildIndex(this.txtPrjName, 0);
            this.Controls.SetChildIndex(this.lblAuthor, 0);
            this.Controls.SetChildIndex(this.txtAuthor, 0);
            this.Controls.SetChildIndex(this.lblVersion, 0);
            this.Controls.SetChildIndex(this.txtVersion, 0);
            this.Controls.SetChildIndex(this.lblDescr, 0);
            this.Controls.SetChildIndex(this.txtDescr, 0);
            this.Controls.SetChildIndex(this.radNewEcuConfig, 0);
            this.Controls.SetChildIndex(this.radConvExistingConfig, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblPrjName;
        private System.Windows.Forms.TextBox txtPrjName;
        private System.Windows.Forms.TextBox txtAuthor;
        private System.Windows.Forms.Label lblAuthor;
        private System.Windows.Forms.TextBox txtVersion;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.TextBox txtDescr;
        private System.Windows.Forms.Label lblDescr;
        private System.Windows.Forms.RadioButton radNewEcuConfig;
        private System.Windows.Forms.RadioButton radConvExistingConfig;
    }
}
