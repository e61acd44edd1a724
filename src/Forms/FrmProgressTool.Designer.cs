namespace DVProjectAssistant.Forms
{
    partial class FrmProgressTool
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblState = new System.Windows.Forms.Label();
            this.prBar = new System.Windows.Forms.ProgressBar();
            this.btnClose = new System.Windows.Forms.Button();
            this.bkwWork = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(12, 12);
            this.lblState.Name = "lblState";
            // 
            // prBar
            // 
            this.prBar.Location = new System.Drawing.Point(12, 35);
            this.prBar.Name = "prBar";
            this.prBar.Size = new System.Drawing.Size(360, 20);
            this.prBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // btnClose
            // 
            this.btnClose.Enabled = false;
            this.btnClose.Location = new System.Drawing.Point(297, 65);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // bkwWork
            // 
            this.bkwWork.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwWork_DoWork);
            this.bkwWork.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwWork_RunWorkerCompleted);
            // 
            // FrmProgressTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 98);
            this.ControlBox = false;
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.prBar);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmProgressTool";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ProgressBar prBar;
        private System.Windows.Forms.Button btnClose;
        private System.ComponentModel.BackgroundWorker bkwWork;
    }
}
