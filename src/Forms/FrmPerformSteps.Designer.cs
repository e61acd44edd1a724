namespace DVProjectAssistant.Forms
{
    partial class FrmPerformSteps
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
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlSteps = new System.Windows.Forms.Panel();
            this.lblErrors = new System.Windows.Forms.Label();
            this.lblWarnings = new System.Windows.Forms.Label();
            this.lblTerminate = new System.Windows.Forms.Label();
            this.btnOpenExplorer = new System.Windows.Forms.Button();
            this.btnLog = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(12, 9);
            this.lblTitle.Name = "lblTitle";
            // 
            // pnlSteps
            // 
            this.pnlSteps.Location = new System.Drawing.Point(15, 40);
            this.pnlSteps.Name = "pnlSteps";
            this.pnlSteps.Size = new System.Drawing.Size(400, 220);
            // 
            // lblErrors
            // 
            this.lblErrors.AutoSize = true;
            this.lblErrors.ForeColor = System.Drawing.Color.Red;
            this.lblErrors.Location = new System.Drawing.Point(12, 275);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Text = "Errors occurred. See the log.";
            this.lblErrors.Visible = false;
            // 
            // lblWarnings
            // 
            this.lblWarnings.AutoSize = true;
            this.lblWarnings.ForeColor = System.Drawing.Color.DarkOrange;
            this.lblWarnings.Location = new System.Drawing.Point(12, 275);
            this.lblWarnings.Name = "lblWarnings";
            this.lblWarnings.Text = "Warnings occurred. See the log.";
            this.lblWarnings.Visible = false;
            // 
            // lblTerminate
            // 
            this.lblTerminate.AutoSize = true;
            this.lblTerminate.ForeColor = System.Drawing.Color.Red;
            this.lblTerminate.Location = new System.Drawing.Point(12, 292);
            this.lblTerminate.Name = "lblTerminate";
            this.lblTerminate.Text = "Terminating after the current step...";
            this.lblTerminate.Visible = false;
            // 
            // btnOpenExplorer
            // 
            this.btnOpenExplorer.Location = new System.Drawing.Point(178, 315);
            this.btnOpenExplorer.Name = "btnOpenExplorer";
            this.btnOpenExplorer.Size = new System.Drawing.Size(75, 23);
            this.btnOpenExplorer.Text = "Explorer";
            this.btnOpenExplorer.Visible = false;
            this.btnOpenExplorer.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // btnLog
            // 
            this.btnLog.Location = new System.Drawing.Point(259, 315);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(75, 23);
            this.btnLog.Text = "Log";
            this.btnLog.Visible = false;
            this.btnLog.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(340, 315);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.Text = "Cancel";
            this.btnClose.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // FrmPerformSteps
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 350);
            this.ControlBox = false;
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlSteps);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.lblWarnings);
            this.Controls.Add(this.lblTerminate);
            this.Controls.Add(this.btnOpenExplorer);
            this.Controls.Add(this.btnLog);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "FrmPerformSteps";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlSteps;
        private System.Windows.Forms.Label lblErrors;
        private System.Windows.Forms.Label lblWarnings;
        private System.Windows.Forms.Label lblTerminate;
        private System.Windows.Forms.Button btnOpenExplorer;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.Button btnClose;
    }
}
