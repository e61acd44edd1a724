using System;
using System.IO;
using System.Diagnostics;
using DVProjectAssistant.Serialize;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// This class allows call the SIP-Merger program.
    /// </summary>
    internal class ToolSIPMerger
    {
        #region CTOR

        /// <summary>
        /// Initiates this instance of <see cref="ToolSIPMerger"/>.
        /// </summary>
        public ToolSIPMerger()
        {
            // Starts from the machine-wide Common Files folder; Initialize appends the fixed
            // sub-path to the merger executable.
            mPath = ToolFactory.CommonProgramFiles;
            mProcessExited = false;
            mExitCode = 0;
            mToolPath = null;
            mPSIPMerger = null;
            mIsAvailable = false;

            // Availability is decided once here; a merger installed after construction is not seen
            // by this instance.
            Initialize();
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets the <value>true</value>, if file PackageMerger.exe is available.
        /// </summary>
        public bool IsAvailable { get { return mIsAvailable; } }
        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Initializes this instance by looking if file PackageMerger.exe exists.
        /// </summary>
        private void Initialize()
        {
            // An empty Common Files path leaves the tool unavailable, so Call returns Error
            // without starting anything.
            if (!string.IsNullOrEmpty(mPath))
            {
                try
                {
                    mPath += Path.DirectorySeparatorChar + "Vector" + Path.DirectorySeparatorChar + "DaVinci" + Path.DirectorySeparatorChar + "PackageMerger" + Path.DirectorySeparatorChar + Resources.SIPMERGER_EXE;

                    if (File.Exists(mPath))
                    {
                        // mToolPath is set only when the file exists, so Call never starts a null
                        // or missing path while mIsAvailable is false.
                        mToolPath = mPath;
                        mIsAvailable = true;
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Starts the SIP-Merger.exe process in the background.
        /// </summary>
        private void StartProcess(string exe)
        {
            mPSIPMerger = new Process();
            mPSIPMerger.Exited += new EventHandler(p_Exited);
            // Without EnableRaisingEvents the Exited event never fires, and the wait loop in Call
            // would spin forever.
            mPSIPMerger.EnableRaisingEvents = true;

            mPSIPMerger.StartInfo.FileName = exe;
            mPSIPMerger.Start();
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Starts the SIP-Merger.exe process and waits until process has terminated.
        /// </summary>
        public ReturnType Call()
        {
            var returnValue = ReturnType.Success;

            if (mIsAvailable)
            {
                try
                {
                    mProcessExited = false;
                    StartProcess(mToolPath);

                    // Polls every 20 ms until p_Exited sets the flag; this blocks the calling
                    // thread for the whole merger run.
                    while (!mProcessExited)
                    {
                        System.Threading.Thread.Sleep(20);
                    }

                    // p_Exited sets mErrorsOccured when the merger ends with a nonzero exit code.
                    if(mErrorsOccured)
                        returnValue = ReturnType.Error;
                }
                catch { returnValue = ReturnType.Error; }
            }
            else
                returnValue = ReturnType.Error;

            return returnValue;
        }

        /// <summary>
        /// Logs the last sequence; does nothing for this tool.
        /// </summary>
        public void LogSequence()
        { 
        }
        #endregion

        #region PROCESS EVENTS
        
        /// <summary>
        /// Called if process PackageMerger.exe has exited.
        /// </summary>
        private void p_Exited(object sender, EventArgs e)
        {
            // Runs on a thread-pool thread; ExitCode is read before the flag is set so it is
            // stored when the loop ends.
            mExitCode = mPSIPMerger.ExitCode;
            mErrorsOccured = (mExitCode != 0);
            mProcessExited = true;
        }
        #endregion

        #region MEMBERS

        private string mPath;
        private bool mProcessExited;
        private Process mPSIPMerger; // PackageMerger.exe
        private int mExitCode;
        private string mToolPath;
        private bool mIsAvailable;
        private bool mErrorsOccured;
        #endregion
    }
}
