/*
 * Shows a small progress dialog that builds a support request package on a background worker as
 * soon as the form appears, then reports the outcome with a status icon and extra buttons. The
 * Shown event calls ExecuteSteps, which starts the worker and pumps messages until the completion
 * handler sets the done flag. The worker fills a shared message list and result field that the
 * completion handler and button clicks read afterwards. The close button reads "Cancel" while work
 * runs and "Close" afterwards, and that caption decides what a click does.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DVProjectAssistant.SupportRequest
{
    public class FrmProgressRequestPackage: Form
    {
        private IContainer components;
        private Button btnClose;
        private Label lblErrors;
        private Button btnLog;
        private Label lblWarnings;
        private ImageList imgsStates;
        private Button btnStateGenPackage;
        private Label lblGenPackage;
        private BackgroundWorker bkwGenSupportPackage;
        /// <summary>
        /// Set only by the completion handler; ExecuteSteps spins on it.
        /// </summary>
        private bool mProcessIsComplete;
        /// <summary>
        /// Written on the worker thread, read on the UI thread once the worker has completed.
        /// </summary>
        private DVProjectAssistant.ExtTools.ReturnType mProcessReturn;
        private Button btnOpenFolder;

        private Forms.FrmLog mFrmLog;
        /// <summary>
        /// Filled on the worker thread; the log window gets a copy of it.
        /// </summary>
        private List<string> mLogMsgs;
        private string mPathProjectFile;
        private DialogModel mDialogModel;

        public FrmProgressRequestPackage(string pathProjectFile, DialogModel dialogModel)
        {
            this.InitializeComponent();
            this.mPathProjectFile = pathProjectFile;
            this.mDialogModel = dialogModel;
            this.mLogMsgs = new List<string>();
        }


        #region [Step Execution]
        private void ExecuteSteps()
        {
            // Shows the "hourglass.png" entry; 2 is "check.png" and 3 is "cross.png" in
            // imgsStates.
            this.btnStateGenPackage.ImageIndex = 1;
            try
            {
                this.bkwGenSupportPackage.RunWorkerAsync();
                // DoEvents keeps the message loop running so RunWorkerCompleted, which
                // BackgroundWorker posts back to this UI thread, can run and set the flag; without
                // it this loop would never end.
                while (!this.mProcessIsComplete)
                {
                    Application.DoEvents();
                }
                if (this.mProcessReturn == ExtTools.ReturnType.Success)
                {
                    this.btnStateGenPackage.ImageIndex = 2;
                }
                else
                {
                    this.btnStateGenPackage.ImageIndex = 3;
                    this.lblErrors.Visible = true;
                }
            }
            catch
            {
                this.btnStateGenPackage.ImageIndex = 3;
                this.lblErrors.Visible = true;
            }
            this.btnClose.Focus();
        }

        private void bkwGenSupportPackage_DoWork(object sender, DoWorkEventArgs e)
        {
            this.mLogMsgs.Add(LogMessages.LOG_SEPARATOR);
            this.mLogMsgs.Add(LogMessages.LOG_BUILDING_SUPPORT_PACKAGE);
            try
            {
                RequestPackageGenerator generator = new RequestPackageGenerator(mDialogModel);
                // The lambda lets the generator poll for the cancellation that the Cancel button
                // requests through CancelAsync.
                generator.BuildPackage(this.mPathProjectFile, () => this.bkwGenSupportPackage.CancellationPending);
                this.mLogMsgs.Add(LogMessages.LOG_OK);
                this.mProcessReturn = ExtTools.ReturnType.Success;
            }
            catch (Exception exc)
            {
                this.mLogMsgs.Add(LogMessages.LOG_ERROR + exc.Message);
                // Each Data entry is logged as a key/value line, with a null key or value written
                // as an empty string.
                if (exc.Data != null)
                {
                    this.mLogMsgs.Add("  Extra details:");
                    foreach (System.Collections.DictionaryEntry deail in exc.Data)
                    {
                        this.mLogMsgs.Add("    The key is '" + (deail.Key != null ? deail.Key.ToString() : String.Empty) + "' and the value is: '" + (deail.Value != null ? deail.Value.ToString() : String.Empty) + "'");
                    }
                }
                this.mProcessReturn = ExtTools.ReturnType.Error;
            }
        }

        /// <summary>
        /// Runs on the UI thread; the flag is set last so ExecuteSteps resumes only after the
        /// buttons reflect the final state.
        /// </summary>
        private void bkwGenSupportPackage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.btnClose.Text = "Close";
            this.btnLog.Visible = true;
            if (mProcessReturn == ExtTools.ReturnType.Success)
            {
                this.btnOpenFolder.Visible = true;
            }
            this.mProcessIsComplete = true;
        }
        #endregion

        #region [Event Handlers]
        private void FrmProgressRequestPackage_Shown(object sender, EventArgs e)
        {
            this.ExecuteSteps();
        }

        /// <summary>
        /// Shared click handler for the log, close and open-folder buttons, dispatched by sender.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            if (sender.Equals(this.btnLog))
            {
                // Keeps at most one log window; mFrmLog_FormClosed clears the field so the next
                // click opens a fresh one.
                if (this.mFrmLog == null)
                {
                    this.mFrmLog = new Forms.FrmLog();
                    this.mFrmLog.FormClosed += new FormClosedEventHandler(this.mFrmLog_FormClosed);
                    // The messages are copied when the window opens, so lines added later do not
                    // appear in it.
                    this.mFrmLog.SetMessages((this.mLogMsgs == null) ? new string[0] : this.mLogMsgs.ToArray());
                    this.mFrmLog.Show();
                }
                else
                {
                    this.mFrmLog.BringToFront();
                }
            }
            else if (sender.Equals(this.btnClose))
            {
                // The caption serves as the state: "Cancel" until RunWorkerCompleted changes it to
                // "Close".
                if (this.btnClose.Text.Equals("Cancel"))
                {
                    this.bkwGenSupportPackage.CancelAsync();
                    this.DialogResult = DialogResult.Cancel;
                }
                else if (this.btnClose.Text.Equals("Close"))
                {
                    // A failed build returns Cancel to the caller even after a normal close.
                    if (mProcessReturn == ExtTools.ReturnType.Error)
                    {
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else {
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            else if (sender.Equals(this.btnOpenFolder)) {
                if (this.mDialogModel != null)
                {
                    // Opens the folder that contains the package's target path.
                    ExtTools.Explorer.OpenInExplorer(Path.GetDirectoryName(this.mDialogModel.TargetPath));
                }
            }
        }

        private void mFrmLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Detaches the handler and drops the reference so the closed window is not reused.
            this.mFrmLog.FormClosed -= new FormClosedEventHandler(this.mFrmLog_FormClosed);
            this.mFrmLog = null;
        }
        #endregion

        #region [Default Implementation]
        #region [Dispose]
        protected override void Dispose(bool disposing)
        {
            // Disposing the container also frees imgsStates, which was created with it.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProgressRequestPackage));
            this.btnClose = new System.Windows.Forms.Button();
            this.lblErrors = new System.Windows.Forms.Label();
            this.btnLog = new System.Windows.Forms.Button();
            this.lblWarnings = new System.Windows.Forms.Label();
            this.imgsStates = new System.Windows.Forms.ImageList(this.components);
            this.btnStateGenPackage = new System.Windows.Forms.Button();
            this.lblGenPackage = new System.Windows.Forms.Label();
            this.bkwGenSupportPackage = new System.ComponentModel.BackgroundWorker();
            this.btnOpenFolder = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.BackColor = System.Drawing.SystemColors.Control;
            this.btnClose.Location = new System.Drawing.Point(285, 56);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 23);
            this.btnClose.TabIndex = 25;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblErrors
            // 
            this.lblErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblErrors.AutoSize = true;
            this.lblErrors.Location = new System.Drawing.Point(12, 53);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(97, 26);
            this.lblErrors.TabIndex = 23;
            this.lblErrors.Text = "Errors occured\r\n(See log for details)";
            this.lblErrors.Visible = false;
            // 
            // btnLog
            // 
            this.btnLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLog.BackColor = System.Drawing.SystemColors.Control;
            this.btnLog.Location = new System.Drawing.Point(204, 56);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(75, 23);
            this.btnLog.TabIndex = 22;
            this.btnLog.Text = "Show log";
            this.btnLog.UseVisualStyleBackColor = true;
            this.btnLog.Visible = false;
            this.btnLog.Click += new System.EventHandler(this.btn_Click);
            // 
            // lblWarnings
            // 
            this.lblWarnings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWarnings.AutoSize = true;
            this.lblWarnings.Location = new System.Drawing.Point(12, 53);
            this.lblWarnings.Name = "lblWarnings";
            this.lblWarnings.Size = new System.Drawing.Size(97, 26);
            this.lblWarnings.TabIndex = 24;
            this.lblWarnings.Text = "Warnings occured\r\n(See log for details)";
            this.lblWarnings.Visible = false;
            // 
            // imgsStates
            // 
            this.imgsStates.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsStates.ImageStream")));
            this.imgsStates.TransparentColor = System.Drawing.Color.Black;
            this.imgsStates.Images.SetKeyName(0, "none.bmp");
            this.imgsStates.Images.SetKeyName(1, "hourglass.png");
            this.imgsStates.Images.SetKeyName(2, "check.png");
            this.imgsStates.Images.SetKeyName(3, "cross.png");
            this.imgsStates.Images.SetKeyName(4, "check_gold.png");
            // 
            // btnStateGenPackage
            // 
            this.btnStateGenPackage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStateGenPackage.BackColor = System.Drawing.SystemColors.Control;
            this.btnStateGenPackage.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnStateGenPackage.FlatAppearance.BorderSize = 0;
            this.btnStateGenPackage.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnStateGenPackage.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnStateGenPackage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnStateGenPackage.ImageIndex = 0;
            this.btnStateGenPackage.ImageList = this.imgsStates;
            this.btnStateGenPackage.Location = new System.Drawing.Point(336, 12);
            this.btnStateGenPackage.Name = "btnStateGenPackage";
            this.btnStateGenPackage.Size = new System.Drawing.Size(24, 24);
            this.btnStateGenPackage.TabIndex = 27;
            this.btnStateGenPackage.UseVisualStyleBackColor = false;
            // 
            // lblGenPackage
            // 
            this.lblGenPackage.AutoSize = true;
            this.lblGenPackage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGenPackage.Location = new System.Drawing.Point(12, 18);
            this.lblGenPackage.Name = "lblGenPackage";
            this.lblGenPackage.Size = new System.Drawing.Size(188, 13);
            this.lblGenPackage.TabIndex = 26;
            this.lblGenPackage.Text = "Generating Support Request Package";
            // 
            // bkwGenSupportPackage
            // 
            this.bkwGenSupportPackage.WorkerSupportsCancellation = true;
            this.bkwGenSupportPackage.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwGenSupportPackage_DoWork);
            this.bkwGenSupportPackage.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwGenSupportPackage_RunWorkerCompleted);
            // 
            // btnOpenFolder
            // 
            this.btnOpenFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenFolder.BackColor = System.Drawing.SystemColors.Control;
            this.btnOpenFolder.Location = new System.Drawing.Point(123, 56);
            this.btnOpenFolder.Name = "btnOpenFolder";
            this.btnOpenFolder.Size = new System.Drawing.Size(75, 23);
            this.btnOpenFolder.TabIndex = 28;
            this.btnOpenFolder.Text = "OpenFolder";
            this.btnOpenFolder.UseVisualStyleBackColor = true;
            this.btnOpenFolder.Visible = false;
            this.btnOpenFolder.Click += new System.EventHandler(this.btn_Click);
            // 
            // FrmProgressRequestPackage
            // 
            this.AcceptButton = this.btnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 91);
            this.Controls.Add(this.btnOpenFolder);
            this.Controls.Add(this.btnStateGenPackage);
            this.Controls.Add(this.lblGenPackage);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.btnLog);
            this.Controls.Add(this.lblWarnings);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmProgressRequestPackage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "DaVinci Project Assistant - Progress";
            this.Shown += new System.EventHandler(this.FrmProgressRequestPackage_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
