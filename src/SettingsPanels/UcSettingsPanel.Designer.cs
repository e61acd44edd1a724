namespace DVProjectAssistant.SettingsPanels
{
    partial class UcSettingsPanel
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSettingsPanel));
            this.btnElColl = new System.Windows.Forms.Button();
            this.imgsElapse = new System.Windows.Forms.ImageList(this.components);
            this.lblStepName = new System.Windows.Forms.Label();
            this.btnStep = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnElColl
            // 
            this.btnElColl.BackColor = System.Drawing.Color.Transparent;
            this.btnElColl.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnElColl.FlatAppearance.BorderSize = 0;
            this.btnElColl.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnElColl.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnElColl.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnElColl.ImageIndex = 0;
            this.btnElColl.ImageList = this.imgsElapse;
            this.btnElColl.Location = new System.Drawing.Point(3, 10);
            this.btnElColl.Name = "btnElColl";
            this.btnElColl.Size = new System.Drawing.Size(16, 16);
            this.btnElColl.TabIndex = 1;
            this.btnElColl.UseVisualStyleBackColor = false;
            this.btnElColl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.UcSettingsPanel_MouseClick);
            // 
            // imgsElapse
            // 
            this.imgsElapse.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsElapse.ImageStream")));
            this.imgsElapse.TransparentColor = System.Drawing.Color.White;
            this.imgsElapse.Images.SetKeyName(0, "elapse.png");
            this.imgsElapse.Images.SetKeyName(1, "collapse.png");
            this.imgsElapse.Images.SetKeyName(2, "locked_16.png");
            // 
            // lblStepName
            // 
            this.lblStepName.AutoSize = true;
            this.lblStepName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStepName.Location = new System.Drawing.Point(59, 10);
            this.lblStepName.Name = "lblStepName";
            this.lblStepName.Size = new System.Drawing.Size(99, 17);
            this.lblStepName.TabIndex = 2;
            this.lblStepName.Text = "lblStepName";
            this.lblStepName.MouseClick += new System.Windows.Forms.MouseEventHandler(this.UcSettingsPanel_MouseClick);
            // 
            // btnStep
            // 
            this.btnStep.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnStep.FlatAppearance.BorderSize = 0;
            this.btnStep.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStep.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnStep.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStep.ImageIndex = 0;
            this.btnStep.Location = new System.Drawing.Point(25, 4);
            this.btnStep.Name = "btnStep";
            this.btnStep.Size = new System.Drawing.Size(28, 28);
            this.btnStep.TabIndex = 3;
            this.btnStep.UseVisualStyleBackColor = true;
            this.btnStep.MouseClick += new System.Windows.Forms.MouseEventHandler(this.UcSettingsPanel_MouseClick);
            // 
            // UcSettingsPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnStep);
            this.Controls.Add(this.lblStepName);
            this.Controls.Add(this.btnElColl);
            this.Name = "UcSettingsPanel";
            this.Size = new System.Drawing.Size(534, 150);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.UcSettingsPanel_MouseClick);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnElColl;
        private System.Windows.Forms.ImageList imgsElapse;
        public System.Windows.Forms.Label lblStepName;
        public System.Windows.Forms.Button btnStep;
    }
}
