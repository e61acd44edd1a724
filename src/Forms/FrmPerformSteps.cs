using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// The progress window of a procedure made of steps, as FrmPerformUpdate shows them: a state
    /// per step, each step's work on a background worker, the workflow log, and Close, Log and
    /// Explorer buttons. A step that fails stops the run; the log is saved to the project's Logs
    /// folder at the end.
    /// </summary>
    public abstract partial class FrmPerformSteps : FrmPerformBase
    {
        private const string STATE_RUNNING = "...";
        private const string STATE_OK = "OK";
        private const string STATE_WARNING = "!";
        private const string STATE_ERROR = "X";
        private const string STATE_NOT_EXECUTED = "-";

        private bool mWorkflowError;
        private bool mTerminating;
        private FrmLog mFrmLog;

        protected FrmPerformSteps(string title)
        {
            InitializeComponent();
            Text = title;
            lblTitle.Text = title;
        }

        /// <summary>
        /// Determines if a runtime error occurred in this workflow.
        /// </summary>
        public bool WorkflowError
        {
            get { return mWorkflowError; }
        }

        /// <summary>
        /// Adds a step to the window and returns its index.
        /// </summary>
        protected int AddStep(string text)
        {
            int index = pnlSteps.Controls.Count / 2;
            Label state = new Label();
            state.Location = new Point(0, index * 24);
            state.Size = new Size(30, 20);
            state.TextAlign = ContentAlignment.MiddleCenter;
            state.BorderStyle = BorderStyle.FixedSingle;
            Label label = new Label();
            label.Location = new Point(40, index * 24 + 3);
            label.AutoSize = true;
            label.Text = text;
            pnlSteps.Controls.Add(state);
            pnlSteps.Controls.Add(label);
            return index;
        }

        protected void SkipStep(int index)
        {
            pnlSteps.Controls[index * 2].Text = STATE_NOT_EXECUTED;
        }

        /// <summary>
        /// Runs one step on a background worker and shows and logs its result. A step is not run
        /// after an earlier one failed or the user cancelled; it then returns Error.
        /// </summary>
        protected ReturnType RunStep(int index, string logTitle, Func<ReturnType> work)
        {
            Control state = pnlSteps.Controls[index * 2];
            if (mWorkflowError || mTerminating)
            {
                return ReturnType.Error;
            }

            state.Text = STATE_RUNNING;
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
            Logger.Instance.LogMessage(logTitle);

            ReturnType result = ReturnType.Error;
            bool complete = false;
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (s, e) => { result = work(); };
            worker.RunWorkerCompleted += (s, e) =>
            {
                if (e.Error != null)
                {
                    Helper.LogException(e.Error);
                    result = ReturnType.Error;
                }
                complete = true;
            };
            worker.RunWorkerAsync();
            // RunWorkerCompleted is raised through the message loop, which also lets Cancel in.
            while (!complete)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }

            if (result == ReturnType.Success || result == ReturnType.Warning)
            {
                state.Text = result == ReturnType.Success ? STATE_OK : STATE_WARNING;
                if (result == ReturnType.Warning && !lblErrors.Visible)
                    lblWarnings.Visible = true;
                Logger.Instance.LogMessage(LogMessages.LOG_OK);
            }
            else
            {
                state.Text = STATE_ERROR;
                lblWarnings.Visible = false;
                lblErrors.Visible = true;
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                mWorkflowError = true;
            }
            return result;
        }

        protected static ReturnType SaveProjectFile(string prjFile)
        {
            bool saved = Serialize.Serializer.Save(prjFile);
            Serialize.Serializer.LogSequence();
            return saved ? ReturnType.Success : ReturnType.Error;
        }

        /// <summary>
        /// Creates the project's start menu folder and its shell links, as two steps.
        /// </summary>
        protected void CreateStartMenuEntries(IDataModel prj, int startMenuStep, int linksStep)
        {
            string startMenuPrjPath = null;
            RunStep(startMenuStep, LogMessages.LOG_CRT_STARTMENU, () =>
            {
                StartmenuEntryCreator creator = new StartmenuEntryCreator();
                if (string.IsNullOrEmpty(creator.CreateRoot()))
                    return ReturnType.Error;
                startMenuPrjPath = creator.CreateProject(prj.General.Name);
                prj.Folders.StartMenuFolder = startMenuPrjPath;
                return string.IsNullOrEmpty(startMenuPrjPath) ? ReturnType.Error : ReturnType.Success;
            });
            RunStep(linksStep, LogMessages.LOG_CRT_SHLNK, () => PerformHelper.CreateShellLinks(startMenuPrjPath) ? ReturnType.Success : ReturnType.Error);
        }

        /// <summary>
        /// Saves the log into the project's Logs folder and lets the user close the window.
        /// </summary>
        protected void FinishSteps()
        {
            IDataModel prj = Project.Instance;
            try
            {
                Logger.Instance.Save(Path.Combine(Helper.ResolvePath(prj.Folders.Logs), "DVPA.log"));
            }
            catch (Exception ex)
            {
                MessageBox.Show(LogMessages.LOG_SAVE_ERROR + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            btnClose.Text = Properties.Resources.FRM_PERFORM_BTN_CLOSE_OK;
            btnLog.Visible = true;
            btnOpenExplorer.Visible = Explorer.ProjectFolderIsOpenable;
            btnClose.Focus();
        }

        /// <summary>
        /// Called when the user closes the finished run with OK.
        /// </summary>
        protected virtual void OnClosedWithOK()
        {
        }

        private void btn_Clicked(object sender, EventArgs e)
        {
            if (sender.Equals(btnClose))
            {
                Logger.Instance.ResetMessages();
                if (btnClose.Text.Equals(Properties.Resources.FRM_PERFORM_BTN_CLOSE_OK))
                {
                    OnClosedWithOK();
                    DialogResult = DialogResult.OK;
                    Close();
                }
                else
                {
                    // Read between the steps: the running step finishes first.
                    DialogResult = DialogResult.Cancel;
                    lblTerminate.Visible = true;
                    mTerminating = true;
                }
            }
            else if (sender.Equals(btnLog))
            {
                if (mFrmLog == null)
                {
                    mFrmLog = new FrmLog();
                    mFrmLog.FormClosed += (s, a) => mFrmLog = null;
                    mFrmLog.SetMessages(Logger.Instance.GetMessages());
                    mFrmLog.Show();
                }
                else
                {
                    mFrmLog.BringToFront();
                }
            }
            else if (sender.Equals(btnOpenExplorer))
            {
                Explorer.OpenProjectFolderInExplorer();
            }
        }
    }
}
