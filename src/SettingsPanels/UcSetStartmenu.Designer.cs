namespace DVProjectAssistant.SettingsPanels
{
    partial class UcSetStartmenu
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
            this.chkCreate = new System.Windows.Forms.CheckBox();
            this.chkCreateDbcForFbl = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // lblStepName
            // 
            this.lblStepName.Size = new System.Drawing.Size(130, 17);
            this.lblStepName.Text = "Miscellaneous";
            // 
            // chkCreate
            // 
            this.chkCreate.AutoSize = true;
            this.chkCreate.Location = new System.Drawing.Point(32, 42);
            this.chkCreate.Name = "chkCreate";
            this.chkCreate.Size = new System.Drawing.Size(180, 17);
            this.chkCreate.TabIndex = 0;
            this.chkCreate.Text = "Create start menu entries";
            this.chkCreate.UseVisualStyleBackColor = true;
            this.chkCreate.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // chkCreateDbcForFbl
            // 
            this.chkCreateDbcForFbl.AutoSize = true;
            this.chkCreateDbcForFbl.Location = new System.Drawing.Point(32, 65);
            this.chkCreateDbcForFbl.Name = "chkCreateDbcForFbl";
            this.chkCreateDbcForFbl.Size = new System.Drawing.Size(240, 17);
            this.chkCreateDbcForFbl.TabIndex = 1;
            this.chkCreateDbcForFbl.Text = "Create DBC extract for the bootloader";
            this.chkCreateDbcForFbl.UseVisualStyleBackColor = true;
            this.chkCreateDbcForFbl.CheckedChanged += new System.EventHandler(this.chk_CheckedChanged);
            // 
            // UcSetStartmenu
            // 
            this.Controls.Add(this.chkCreateDbcForFbl);
            this.Controls.Add(this.chkCreate);
            this.Name = "UcSetStartmenu";
            this.Size = new System.Drawing.Size(530, 92);
            this.StepLongId = "Miscellaneous";
            this.StepShortId = 8;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.CheckBox chkCreate;
        private System.Windows.Forms.CheckBox chkCreateDbcForFbl;
    }
}
