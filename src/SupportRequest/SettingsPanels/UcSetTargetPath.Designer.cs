namespace DVProjectAssistant.SupportRequest.SettingsPanels
{
    partial class UcSetTargetPath
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSetTargetPath));
            this.imgsMisc = new System.Windows.Forms.ImageList(this.components);
            this.lblPath = new System.Windows.Forms.Label();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.btnOpenDlg = new System.Windows.Forms.Button();
            this.lblDescription = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblStepName
            // 
            this.lblStepName.MinimumSize = new System.Drawing.Size(150, 17);
            this.lblStepName.Size = new System.Drawing.Size(150, 17);
            this.lblStepName.Text = "Target Path";
            // 
            // btnStep
            // 
            this.btnStep.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnStep.FlatAppearance.BorderSize = 0;
            this.btnStep.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStep.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            // 
            // imgsMisc
            // 
            this.imgsMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsMisc.ImageStream")));
            this.imgsMisc.TransparentColor = System.Drawing.Color.Black;
            this.imgsMisc.Images.SetKeyName(0, "open.png");
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPath.Location = new System.Drawing.Point(29, 67);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(31, 13);
            this.lblPath.TabIndex = 10;
            this.lblPath.Text = "File:";
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(66, 64);
            this.txtPath.Name = "txtPath";
            this.txtPath.ReadOnly = true;
            this.txtPath.Size = new System.Drawing.Size(425, 20);
            this.txtPath.TabIndex = 11;
            // 
            // btnOpenDlg
            // 
            this.btnOpenDlg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenDlg.BackColor = System.Drawing.SystemColors.Control;
            this.btnOpenDlg.ImageIndex = 0;
            this.btnOpenDlg.ImageList = this.imgsMisc;
            this.btnOpenDlg.Location = new System.Drawing.Point(497, 62);
            this.btnOpenDlg.Name = "btnOpenDlg";
            this.btnOpenDlg.Size = new System.Drawing.Size(30, 23);
            this.btnOpenDlg.TabIndex = 12;
            this.btnOpenDlg.UseVisualStyleBackColor = true;
            this.btnOpenDlg.Click += new System.EventHandler(this.btnOpenDlg_Click);
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.Location = new System.Drawing.Point(29, 42);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(177, 13);
            this.lblDescription.TabIndex = 13;
            this.lblDescription.Text = "Select the target path for the zip-file.";
            // 
            // UcSetTargetPath
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.btnOpenDlg);
            this.Name = "UcSetTargetPath";
            this.Size = new System.Drawing.Size(534, 87);
            this.StepLongId = "Target Path";
            this.Controls.SetChildIndex(this.lblStepName, 0);
            this.Controls.SetChildIndex(this.btnStep, 0);
            this.Controls.SetChildIndex(this.btnOpenDlg, 0);
            this.Controls.SetChildIndex(this.txtPath, 0);
            this.Controls.SetChildIndex(this.lblPath, 0);
            this.Controls.SetChildIndex(this.lblDescription, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ImageList imgsMisc;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPath;
        private System.Windows.Forms.Button btnOpenDlg;
        private System.Windows.Forms.Label lblDescription;
    }
}
