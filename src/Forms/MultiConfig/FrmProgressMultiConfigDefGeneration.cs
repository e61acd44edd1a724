/*
 * Runs a two-stage job from a progress dialog: a background worker first converts qualifying input
 * files, and a second worker then builds a definition file from all identities. The Shown handler
 * drives both stages from the UI thread. It pumps messages with DoEvents and polls the completion
 * flags that each worker's RunWorkerCompleted handler sets. Conversion results are folded into one
 * worst-case code: on Error the user is asked whether to continue, and on FatalError the job stops
 * before generation. On success the converted-file map is merged into the project data model, and
 * the OK and log buttons are enabled on every exit path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Forms.MultiConfig.Misc;
using DVProjectAssistant.Forms.MultiConfig.Model;
using DVProjectAssistant.Misc;


namespace DVProjectAssistant.Forms.MultiConfig
{
	/// <summary>
	/// Progress form for generating the multi-config definition file.
	/// </summary>
	public class FrmProgressMultiConfigDefGeneration : ControllableForm
	{
        #region Private attributes

        /// <summary>
        /// Set only by bkwGenerating_RunWorkerCompleted; the Shown handler spins until it becomes
        /// true.
        /// </summary>
        private bool mGenerationCompleted;
        private bool mShowWarningsLabel;
        private bool mShowErrorLabel;
        /// <summary>
        /// Stays null until the generation worker runs, so DefFilePath returns null when the job
        /// stops after conversion.
        /// </summary>
        private string mDefFilePath;
        private FrmLog mFrmLog;
        /// <summary>
        /// When true, extracts are recomputed for every identity; otherwise each identity's current
        /// Extract is used unchanged.
        /// </summary>
        private bool mGenerateExtracts;
        private bool mConvertionCompleted;
        /// <summary>
        /// Pairs of original file path and temporary converted path, in conversion order, filled by
        /// the conversion worker.
        /// </summary>
        private List<KeyValuePair<string, string>> mConvFileMap;
        /// <summary>
        /// Holds the worst result seen so far, ranked Success, Warning, Error, FatalError by
        /// ConsiderConvertionReturnType.
        /// </summary>
        private ReturnType mConvRet;
        /// <summary>
        /// Used only for its IsASR4 flag, which decides whether ASR4 ECU files need converting.
        /// </summary>
        private SIP mSip;

        #endregion // Private attributes

        #region Controls

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblWarnings;
        private System.Windows.Forms.Label lblErrors;
        private System.Windows.Forms.Button btnOK;
        private System.ComponentModel.BackgroundWorker bkwGenerating;
        private System.Windows.Forms.Button btnLog;
        private System.Windows.Forms.Label lblGenerating;
        private System.Windows.Forms.ProgressBar prBar;
        private System.ComponentModel.BackgroundWorker bkwConverting;

        #endregion // Controls
        /// <summary>
        /// Public constructor.
        /// </summary>
        public FrmProgressMultiConfigDefGeneration(bool generateExtracts, string sipPath)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();

            mGenerateExtracts = generateExtracts;
            mGenerationCompleted = false;
            mShowWarningsLabel = false;
            mShowErrorLabel = false;
            mConvertionCompleted = false;
            mConvFileMap = new List<KeyValuePair<string, string>>();
            mConvRet = ReturnType.Success;

            mSip = new SIP(string.Empty, sipPath);

            // Steps cover one per identity plus one for the file, with integer division: 3
            // identities give 100/4 = 25, and 6 give 100/7 = 14, reaching only 98 until the Shown
            // handler sets 100. With no identities the bar is filled at once.
            int count = Model.Model.Instance.GetAllIdentities().Count;
            if (count > 0)
            {
                prBar.Step = 100 / (count + 1);
            }
            else
            {
                // Count = 0.
                prBar.Step = 100;
                prBar.PerformStep();
            }
        }// FrmProgressMultiConfigDefGeneration()

        #region Public properties

        /// <summary>
        /// Gets the created *.imc file path.
        /// </summary>
        public string DefFilePath
        {
			get { return mDefFilePath; }
        }// DefFilePath
		
        /// <summary>
        /// Gets value indicating if extracts files are generated.
        /// </summary>
        public bool GenerateExtracts
        {
			get { return mGenerateExtracts; }
        }// GenerateExtracts
		
        #endregion // Public properties

        /// <summary>
        /// Handles the Shown event of the FrmProgressMultiConfigDefGeneration control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        void FrmProgressMultiConfigDefGeneration_Shown(object sender, EventArgs e)
        {
            // RunWorkerCompleted is delivered on the UI thread, so it can only run through
            // DoEvents inside this loop; without DoEvents the flag would never be set and the loop
            // would not end.
            bkwConverting.RunWorkerAsync();

            while (!mConvertionCompleted)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            // Error lets the user choose to go on, and any answer but Yes stops here. FatalError
            // stops without asking. Success and Warning fall through to generation.
            if (mConvRet == ReturnType.Error)
            {
                if (MessageBox.Show(ExtTools.Resources.ERROR_CONFIRM_TEXT, ExtTools.Resources.ERROR_CONFIRM_CAPTION, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) != DialogResult.Yes)
                {
                    EnableButtons();
                    return;
                }
            }
            else if (mConvRet == ReturnType.FatalError)
            {
                EnableButtons();
                return;
            }

            // No convertion or finish without fatal error.
            Model.Model.Instance.ConvertedFilesMap = GetConvertedFilesMap();
            // Generation starts only after the conversion map has been published to Model.
            bkwGenerating.RunWorkerAsync();

            while (!mGenerationCompleted)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            IDataModel dataModel = Project.Instance;
            // Removing an existing key first keeps Add from throwing, so a newly converted path
            // replaces the old one. Project entries for files not converted in this run are left
            // in place.
            foreach (string path in Model.Model.Instance.ConvertedFilesMap.Keys)
            {
                if (dataModel.Input.ConvertedFilesMap.ContainsKey(path))
                {
                    dataModel.Input.ConvertedFilesMap.Remove(path);
                }

                dataModel.Input.ConvertedFilesMap.Add(path, Model.Model.Instance.ConvertedFilesMap[path]);
            }

            // Forces a full bar, because integer step sizes can leave it a few percent short.
            prBar.Value = 100;
            EnableButtons();
        }// FrmProgressMultiConfigDefGeneration_Shown()

        /// <summary>
        /// Gets the converted files map.
        /// </summary>
        /// <returns>
        /// Map of coverted file paths.
        /// </returns>
        private Dictionary<string, string> GetConvertedFilesMap()
        {
            Dictionary<string, string> convertedFilesMap = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kvp in mConvFileMap)
            {
                // Dictionary.Add throws on a duplicate key, so each original file may appear only
                // once in mConvFileMap.
                convertedFilesMap.Add(kvp.Key, kvp.Value);
            }

            return convertedFilesMap;
        }// GetConvertedFilesMap()

        /// <summary>
        /// Enables the buttons.
        /// </summary>
        private void EnableButtons()
        {
            // The log button starts hidden, and OK starts disabled; OK closes the dialog through
            // its DialogResult property.
            btnLog.Enabled = true;
            btnLog.Visible = true;
            btnOK.Enabled = true;
        }// EnableButtons()

        /// <summary>
        /// Handles the DoWork event of the bkwGenerating control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.ComponentModel.DoWorkEventArgs"/> instance containing the event data.
        /// </param>
        private void bkwGenerating_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Clears the logs so the log window shows only messages from this run.
            MultiConfigDefFile.ResetLogs();
            // Fixed file name in the user's temp folder; callers read it back through DefFilePath.
            mDefFilePath = Path.Combine(Path.GetTempPath(), "PA_Created.imc");
            Dictionary<Identity, string> idExtractMap = new Dictionary<Identity, string>();

            List<Identity> identities = Model.Model.Instance.GetAllIdentities();

            if (mGenerateExtracts)
            {
                // Every extract is cleared before any is computed, so after a failure midway the
                // identities not yet reached hold null rather than an old value.
                foreach (Identity identity in identities)
                {
                    identity.Extract = null;
                }

                string extract;
                foreach (Identity identity in identities)
                {
                    extract = MultiConfigDefFile.IdentityToExtract(
                        identity,
                        DataModel.Project.Instance.Additional.OrderExtractsForGeneratingIdentities);

                    // An empty extract ends the loop and raises the error label, yet CreateDefFile
                    // below still runs with the identities mapped so far.
                    if (string.IsNullOrEmpty(extract))
                    {
                        mShowErrorLabel = true;
                        break;
                    }
                    else
                    {
                        identity.Extract = extract;
                        idExtractMap.Add(identity, extract);
                        // The percentage is ignored; each report advances the bar by one Step in
                        // ProgressChanged.
                        bkwGenerating.ReportProgress(0);
                    }
                }// foreach
            } // if (generateExtracts)
            else
            {
                foreach (Identity identity in identities)
                {
                    // Taken as is, which may be null.
                    idExtractMap.Add(identity, identity.Extract);
                    bkwGenerating.ReportProgress(0);
                }
            }

            if (!MultiConfigDefFile.CreateDefFile(idExtractMap, mDefFilePath))
            {
                mShowErrorLabel = true;
            }

            // Final step, for the definition file itself.
            bkwGenerating.ReportProgress(0);
        }// bkwGenerating_DoWork()

        /// <summary>
        /// Handles the ProgressChanged event of the bkwGenerating control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.ComponentModel.ProgressChangedEventArgs"/> instance containing the event data.
        /// </param>
        private void bkwGenerating_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            // Runs on the UI thread, so this is where flags set by the worker reach the labels.
            prBar.PerformStep();
            lblWarnings.Visible = mShowWarningsLabel;
            lblErrors.Visible = mShowErrorLabel;
        }// bkwGenerating_ProgressChanged.

        /// <summary>
        /// Handles the RunWorkerCompleted event of the bkwGenerating control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="System.ComponentModel.RunWorkerCompletedEventArgs"/> instance containing the event data.
        /// </param>
        private void bkwGenerating_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error. The label is shown directly
            // because no further progress report will follow.
            if (e.Error != null)
            {
                mShowErrorLabel = true;
                lblErrors.Visible = true;
            }

            // Releases the polling loop in the Shown handler.
            mGenerationCompleted = true;
        }// bkwGenerating_RunWorkerCompleted()

        /// <summary>
        /// Handles the Click event of the btnLog control.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="EventArgs"/> instance containing the event data.
        /// </param>
        private void btnLog_Click(object sender, EventArgs e)
        {
            // Keeps one log window at a time; a later click brings it forward. Its messages are a
            // snapshot taken when it opens.
            if (mFrmLog == null)
            {
                mFrmLog = new FrmLog();
                mFrmLog.FormClosed += new FormClosedEventHandler(mFrmLog_FormClosed);
                mFrmLog.SetMessages(MultiConfigDefFile.LogSequence.ToArray());
                mFrmLog.Show();
            }
            else
            {
                mFrmLog.BringToFront();
            }
        }// btnLog_Click()

        /// <summary>
        /// Handles the FormClosed event of the log window.
        /// </summary>
        /// <param name="sender">
        /// The source of the event.
        /// </param>
        /// <param name="e">
        /// The <see cref="FormClosedEventArgs"/> instance containing the event data.
        /// </param>
        private void mFrmLog_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Dropping the reference lets the next click open a new window.
            mFrmLog.FormClosed -= new FormClosedEventHandler(mFrmLog_FormClosed);
            mFrmLog = null;
        }// mFrmLog_FormClosed()

        #region convertionWorker

        private void bkwConverting_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // A fresh list, so a rerun does not keep pairs from an earlier run.
            mConvFileMap = new List<KeyValuePair<string, string>>();

            List<string> fileList = Model.Model.Instance.GetFileListWithoutFrTp();
            string tempArxmlPath;
            KeyValuePair<string, string> kvp;
            ToolDVECUExCvt toolDVECUExCvt;
            ReturnType ret;
            foreach (string file in fileList)
            {
                // Only ECU extract files in ASR4 format are converted, and only when the SIP is
                // not ASR4; all other files are skipped.
                if (Helper.IsEcuExFile(file, false) && Helper.IsASR4(file) && !mSip.IsASR4)
                {
                    tempArxmlPath = Helper.GetTemporyArxmlFile(file);
                    kvp = new KeyValuePair<string, string>(file, tempArxmlPath);
                    // The pair is recorded before conversion runs, so a file whose conversion
                    // fails still appears in the map.
                    mConvFileMap.Add(kvp);

                    toolDVECUExCvt = new ToolDVECUExCvt();
                    ret = toolDVECUExCvt.Call(kvp.Key, kvp.Value);
                    // The loop keeps going after any result, FatalError included; only the
                    // combined code decides what happens next.
                    ConsiderConvertionReturnType(ret);
                }
            }
        }// bkwConverting_DoWork()

        /// <summary>
        /// Keeps the worst result: FatalError always wins, Error replaces anything but FatalError,
        /// and Warning replaces only Success. For example, Warning then Error then Success leaves
        /// Error.
        /// </summary>
        private void ConsiderConvertionReturnType(ReturnType ret)
        {
            switch (ret)
            {
                case ReturnType.Error:
                    {
                        if (mConvRet != ReturnType.FatalError)
                        {
                            mConvRet = ret;
                        }

                        break;
                    }
                case ReturnType.Success:
                case ReturnType.Warning:
                    {
                        if (mConvRet == ReturnType.Success)
                        {
                            mConvRet = ret;
                        }

                        break;
                    }
                case ReturnType.FatalError:
                    {
                        mConvRet = ret;
                        break;
                    }
            }
        }// ConsiderConvertionReturnType()

        private void bkwConverting_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // An exception in the worker counts as fatal, so the Shown handler stops before
            // generation.
            if (e.Error != null)
            {
                ConsiderConvertionReturnType(ReturnType.FatalError);
                mShowErrorLabel = true;
                lblErrors.Visible = true;
            }

            // Releases the polling loop in the Shown handler, after mConvRet holds its final
            // value.
            mConvertionCompleted = true;
        }// bkwConverting_RunWorkerCompleted()

        #endregion // convertionWorker

        /// <summary>
        /// Clean up any resources being used.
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
            base.Dispose(disposing);
        }// Dispose()

        /// <summary>
        /// Initializes the component.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProgressMultiConfigDefGeneration));
            this.lblWarnings = new System.Windows.Forms.Label();
            this.lblErrors = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.bkwGenerating = new System.ComponentModel.BackgroundWorker();
            this.btnLog = new System.Windows.Forms.Button();
            this.lblGenerating = new System.Windows.Forms.Label();
            this.prBar = new System.Windows.Forms.ProgressBar();
            this.bkwConverting = new System.ComponentModel.BackgroundWorker();
            this.SuspendLayout();
            //
            // lblWarnings
            //
            this.lblWarnings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblWarnings.AutoSize = true;
            this.lblWarnings.Location = new System.Drawing.Point(10, 80);
            this.lblWarnings.Name = "lblWarnings";
            this.lblWarnings.Size = new System.Drawing.Size(97, 26);
            this.lblWarnings.TabIndex = 42;
            this.lblWarnings.Text = "Warnings occured\r\n(See log for details)";
            this.lblWarnings.Visible = false;
            //
            // lblErrors
            //
            this.lblErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblErrors.AutoSize = true;
            this.lblErrors.Location = new System.Drawing.Point(10, 80);
            this.lblErrors.Name = "lblErrors";
            this.lblErrors.Size = new System.Drawing.Size(97, 26);
            this.lblErrors.TabIndex = 41;
            this.lblErrors.Text = "Errors occured\r\n(See log for details)";
            this.lblErrors.Visible = false;
            //
            // btnOK
            //
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(389, 80);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 38;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            //
            // bkwGenerating
            //
            this.bkwGenerating.WorkerReportsProgress = true;
            this.bkwGenerating.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwGenerating_DoWork);
            this.bkwGenerating.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bkwGenerating_ProgressChanged);
            this.bkwGenerating.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwGenerating_RunWorkerCompleted);
            //
            // btnLog
            //
            this.btnLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLog.BackColor = System.Drawing.SystemColors.Control;
            this.btnLog.Location = new System.Drawing.Point(308, 80);
            this.btnLog.Name = "btnLog";
            this.btnLog.Size = new System.Drawing.Size(75, 23);
            this.btnLog.TabIndex = 43;
            this.btnLog.Text = "Show log";
            this.btnLog.UseVisualStyleBackColor = true;
            this.btnLog.Visible = false;
            this.btnLog.Click += new System.EventHandler(this.btnLog_Click);
            //
            // lblGenerating
            //
            this.lblGenerating.AutoSize = true;
            this.lblGenerating.Location = new System.Drawing.Point(7, 8);
            this.lblGenerating.Name = "lblGenerating";
            this.lblGenerating.Size = new System.Drawing.Size(98, 13);
            this.lblGenerating.TabIndex = 40;
            this.lblGenerating.Text = "Generating file(s) ...";
            //
            // prBar
            //
            this.prBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.prBar.Location = new System.Drawing.Point(10, 40);
            this.prBar.Name = "prBar";
            this.prBar.Size = new System.Drawing.Size(454, 23);
            this.prBar.TabIndex = 39;
            //
            // bkwConverting
            //
            this.bkwConverting.WorkerReportsProgress = true;
            this.bkwConverting.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwConverting_DoWork);
            this.bkwConverting.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwConverting_RunWorkerCompleted);
            //
            // FrmProgressMultiConfigDefGeneration
            //
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font; 
            this.ClientSize = new System.Drawing.Size(476, 115);
            this.Controls.Add(this.lblWarnings);
            this.Controls.Add(this.lblErrors);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnLog);
            this.Controls.Add(this.lblGenerating);
            this.Controls.Add(this.prBar);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow; 
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmProgressMultiConfigDefGeneration";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Generating IMC definition file";
            this.Shown += new System.EventHandler(this.FrmProgressMultiConfigDefGeneration_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }// InitializeComponent()

    }// class FrmProgressMultiConfigDefGeneration
}// namespace DVProjectAssistant.Forms.MultiConfig
