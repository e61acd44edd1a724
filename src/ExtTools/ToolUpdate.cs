/*
 * Runs the external update executable as a child process and turns its output into a single
 * result. The constructor searches the given folder tree for the executable and records its file
 * version, which the Supports properties compare against minimum versions. Call checks the
 * arguments for the chosen ECU type, builds one command line, adds optional flags depending on the
 * project and tool versions, starts the process with redirected output and blocks until it exits.
 * The output handlers sort lines by prefix into warning, error and fatal flags and into message
 * lists; Call reads these for its return value and LogSequence writes them to the log. For
 * MultipleConfig runs, SetImcPath and SetFrTpPairs are meant to be called before Call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Diagnostics;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
    class ToolUpdate : IToolCall
    {
        private String mPath;
        private String mToolPath;
        private String mArgs;
        private ECUType mECUType;
        /// <summary>
        /// Process of the current run. StartProcess replaces it on each run, and the Exited handler
        /// reads its exit code.
        /// </summary>
        private Process mPUpdate;

        /// <summary>
        /// Set by the Exited handler on an event thread and polled by Call. This flag and the three
        /// severity flags are reset before every start.
        /// </summary>
        private bool mProcessExited;
        private bool mWarningsOccured;
        private bool mFatalErrorsOccured;
        private bool mErrorsOccured;
        /// <summary>
        /// Error lines only. mOutMsgs receives every nonempty line from both streams, so error
        /// lines appear in both lists.
        /// </summary>
        private List<String> mErrMsgs;
        private List<string> mOutMsgs;
        private int mExitCode;
        private String mPathToExe;
        /// <summary>
        /// Extra command-line items appended as they are for MultipleConfig runs. The list stays
        /// empty unless SetFrTpPairs replaces it.
        /// </summary>
        private List<string> mFrTpPairs;
        private string mImcFilePath;
        /// <summary>
        /// File version string of the executable found by Initialize. It stays null when no
        /// executable was found, which makes SupportsFatalErrors and SupportsCfg5 false.
        /// </summary>
        private string mToolVersion;

        public ToolUpdate(String path)
        {
            mPath = path;
            mProcessExited = false;
            mWarningsOccured = false;
            mFatalErrorsOccured = false;
            mErrorsOccured = false;
            mExitCode = 0;
            mErrMsgs = new List<string>();
            mOutMsgs = new List<string>();
            mToolPath = null;
            mArgs = null;
            mECUType = ECUType.None;
            mPUpdate = null;
            mImcFilePath = null;
            mFrTpPairs = new List<string>();
            Initialize();
        }

        public string ToolVersion
        {
            get { return mToolVersion; }
        }

        public string PathToExe
        {
            get
            {
                // Resolved on first use and then cached. An empty result is not cached, so the
                // search repeats on the next read. The search receives the parent directory of
                // mPath, while Initialize and Call search mPath itself.
                if (string.IsNullOrEmpty(mPathToExe))
                {
                    mPathToExe = ToolFactory.FindToolExe(Path.GetDirectoryName(mPath), Resources.UPDATE_EXE);
                }

                return mPathToExe;
            }
        }

        public bool Exists
        {
            get { return !string.IsNullOrEmpty(PathToExe) && File.Exists(PathToExe); }
        }

        public bool SupportsSplitting
        {
            get
            {
                // Reads the file version of PathToExe and accepts 1.3 or higher. For example,
                // 1.2.9 gives false, while 1.3.0, 1.4.0 and 2.0.0 give true. A missing executable
                // gives false.
                bool bSupport = false;

                if (Exists)
                {
                    FileVersionInfo tmpInfo = FileVersionInfo.GetVersionInfo(PathToExe);

                    if (tmpInfo.FileMajorPart == 1)
                    {
                        if (tmpInfo.FileMinorPart == 3)
                        {
                            if (tmpInfo.FileBuildPart >= 0)
                            {
                                bSupport = true;
                            }
                        }
                        else
                        {
                            if (tmpInfo.FileMinorPart > 3)
                            {
                                bSupport = true;
                            }
                        }
                    }
                    else
                    {
                        if (tmpInfo.FileMajorPart > 1)
                        {
                            bSupport = true;
                        }
                    }
                }

                return bSupport;
            }
        }

        public bool SupportsFatalErrors
        {
            get
            {
                bool bSupport = false;

                // Parses mToolVersion rather than PathToExe, so the answer reflects the executable
                // Initialize found. Versions 2.3 and up qualify: 2.2 gives false, 2.3 and 3.0 give
                // true. A string that System.Version cannot parse throws; the exception is caught
                // and the result is false.
                if (!string.IsNullOrEmpty(mToolVersion))
                {
                    try
                    {
                        Version tmpVersion = new Version(mToolVersion);

                        if (tmpVersion.Major > 2)
                        {
                            bSupport = true;
                        }
                        else if (tmpVersion.Major == 2 && tmpVersion.Minor >= 3)
                        {
                            bSupport = true;
                        }
                    }
                    catch
                    {
                    }
                }

                return bSupport;
            }
        }

        public bool SupportsCfg5
        {
            get
            {
                bool bSupport = false;

                // Same rules as SupportsFatalErrors, with a threshold of 2.4: 2.3 gives false and
                // 2.4 gives true.
                if (!string.IsNullOrEmpty(mToolVersion))
                {
                    try
                    {
                        Version tmpVersion = new Version(mToolVersion);

                        if (tmpVersion.Major > 2)
                        {
                            bSupport = true;
                        }
                        else if (tmpVersion.Major == 2 && tmpVersion.Minor >= 4)
                        {
                            bSupport = true;
                        }
                    }
                    catch
                    {
                    }
                }

                return bSupport;
            }
        }

        private void StartProcess(String exe, String args)
        {
            mPUpdate = new Process();
            mPUpdate.Exited += new EventHandler(mPUpdate_Exited);
            mPUpdate.OutputDataReceived += new DataReceivedEventHandler(mPUpdate_OutputDataReceived);
            mPUpdate.ErrorDataReceived += new DataReceivedEventHandler(mPUpdate_ErrorDataReceived);

            // Without this, the Exited event is not raised, and Call's polling loop would never
            // see mProcessExited set.
            mPUpdate.EnableRaisingEvents = true;
            mPUpdate.StartInfo.FileName = exe;
            mPUpdate.StartInfo.Arguments = args;
            
            mPUpdate.StartInfo.RedirectStandardOutput = true;
            mPUpdate.StartInfo.RedirectStandardError = true;
            
            mPUpdate.StartInfo.CreateNoWindow = true;
            // Redirecting the streams requires UseShellExecute to be false.
            mPUpdate.StartInfo.UseShellExecute = false;
            
            mPUpdate.Start();

            // Asynchronous reading can only begin after Start. From here on, lines arrive on
            // background threads through the two DataReceived handlers.
            mPUpdate.BeginOutputReadLine();
            mPUpdate.BeginErrorReadLine();
        }

        #region Public Methods

        internal void SetFrTpPairs(List<string> frtpPairs)
        {
            // Stores the caller's list reference. Call reads it only for MultipleConfig runs.
            this.mFrTpPairs = frtpPairs;
        }

        internal void SetImcPath(string imcPath)
        {
            // Used as the IMC argument value in MultipleConfig runs. If it is never set, the null
            // concatenates as an empty quoted value.
            this.mImcFilePath = imcPath;
        }

        #endregion

        #region Private Methods

        private void Initialize()
        {
            try
            {
                if (Directory.Exists(mPath))
                {
                    // Takes the first match of a recursive search. Any IO or access failure is
                    // swallowed and leaves mToolPath and mToolVersion unset.
                    string[] tmpMatches = Directory.GetFiles(mPath, Resources.UPDATE_EXE, SearchOption.AllDirectories);

                    if (tmpMatches != null && tmpMatches.Length > 0)
                    {
                        mToolPath = tmpMatches[0];

                        FileVersionInfo tmpInfo = FileVersionInfo.GetVersionInfo(mToolPath);
                        mToolVersion = tmpInfo.FileVersion;
                    }
                }
            }
            catch { }
        }

        #endregion

        #region ProcessEvents

        private void mPUpdate_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Both handlers lock the same list because stdout and stderr lines arrive on different
            // threads, and both write the shared lists and flags.
            lock (mOutMsgs)
            if (!string.IsNullOrEmpty(e.Data))
            {
                // Prefixes are matched after trimming and lower-casing, so "  [ERROR] x" counts as
                // an error.
                string tmpString = e.Data.Trim().ToLower();

                // Every nonempty stderr line goes to both lists. A line without the error prefix
                // is still counted as fatal, so any unprefixed stderr output makes Call return
                // FatalError.
                mOutMsgs.Add(e.Data);
                mErrMsgs.Add(e.Data);

                if (tmpString.StartsWith("[fatal error]"))
                {
                    mFatalErrorsOccured = true;
                }
                else if (tmpString.StartsWith("[error]"))
                {
                    mErrorsOccured = true;
                }
                else
                {
                    mFatalErrorsOccured = true;
                }
            }
        }

        private void mPUpdate_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            lock (mOutMsgs)
            if (!string.IsNullOrEmpty(e.Data))
            {
                string tmpString = e.Data.Trim().ToLower();

                // Only stdout lines starting with a warning, error or fatal error prefix raise a
                // flag. All other lines are just recorded.
                if (tmpString.StartsWith("[warning]"))
                {
                    mWarningsOccured = true;
                    mOutMsgs.Add(e.Data);
                }
                else if (tmpString.StartsWith("[fatal error]"))
                {
                    mFatalErrorsOccured = true;
                    mOutMsgs.Add(e.Data);
                    mErrMsgs.Add(e.Data);
                }
                else if (tmpString.StartsWith("[error]"))
                {
                    mErrorsOccured = true;
                    mOutMsgs.Add(e.Data);
                    mErrMsgs.Add(e.Data);
                }
                else
                {
                    mOutMsgs.Add(e.Data);
                }
            }
        }

        private void mPUpdate_Exited(object sender, EventArgs e)
        {
            // A nonzero exit code counts as an error even if no error line was printed. The flag
            // is set before mProcessExited, so Call sees it once polling ends.
            mExitCode = mPUpdate.ExitCode;

            if (mExitCode != 0)
            {
                mErrorsOccured = true;
            }

            mProcessExited = true;
        }

        #endregion

        #region Implement Interface IToolCall

        public ReturnType Call(ECUType type, String[] ecuexs, params string[] args)
        {
            // Required argument counts are at least 5 for Single and 6 for the two multi types.
            // Any other ECUType, too few arguments, or an empty value in args[0] to args[2]
            // returns Error without starting anything.
            if ((type == ECUType.Single && args.Length >= 5) ||
                (type == ECUType.Multiple && args.Length >= 6) ||
                (type == ECUType.MultipleConfig && args.Length >= 6))
            {
                // args[0], args[1] and args[2] follow the INITIAL, COMPONENTS and WORK_PRJ
                // parameters, args[4] follows LOGFILE, and for Multiple args[5] follows MECU.
                if (!String.IsNullOrEmpty(args[0]) &&
                    !String.IsNullOrEmpty(args[1]) &&
                    !String.IsNullOrEmpty(args[2]))
                {
                    // The executable is looked up again on every Call, replacing the path
                    // Initialize found.
                    mToolPath = ToolFactory.FindToolExe(mPath, Resources.UPDATE_EXE);
                    mECUType = type;

                    ReturnType tmpReturn = ReturnType.Success;

                    switch (type)
                    {
                        case ECUType.Single:

                            if (ecuexs.Length > 0)
                            {
                                String ecuex0 = string.Empty;
                                String ecuex1 = string.Empty;

                                // Sorts the ECU files by kind; when there are several files of one
                                // kind, the last one wins. For example, {A, B} where only B is an
                                // FrTp file gives ecuex0 = A and ecuex1 = B, and so the bracketed
                                // form [ "A" "B" ].
                                foreach (String tmpStr in ecuexs)
                                {
                                    if (!Helper.IsFrTpFile(tmpStr, ecuexs.Length))
                                    {
                                        ecuex0 = tmpStr;
                                    }
                                    else
                                    {
                                        ecuex1 = tmpStr;
                                    }
                                }

                                mArgs = Resources.UPDATE_PARAM_WORK_PRJ + " \"" + args[2] + "\" " +
                                    Resources.UPDATE_PARAM_COMPONENTS + " \"" + args[1] + "\" " +
                                    Resources.UPDATE_PARAM_INITIAL + " \"" + args[0] + "\" " +
                                    Resources.UPDATE_PARAM_LOGFILE + " \"" + args[4] + "\" ";

                                // Without an FrTp file, one quoted path is appended; with one,
                                // both quoted paths are wrapped in square brackets.
                                if (String.IsNullOrEmpty(ecuex1))
                                {
                                    mArgs += " \"" + ecuex0 + "\" ";
                                }
                                else
                                {
                                    mArgs += "[ \"" + ecuex0 + "\" " + " \"" + ecuex1 + "\" " + "]";
                                }
                            }
                            else
                            {
                                tmpReturn = ReturnType.Error;
                            }

                            break;

                        case ECUType.Multiple:

                            // Multiple runs pass the MECU value and the MERGE switch instead of
                            // ECU files, so ecuexs is not read here.
                            mArgs = Resources.UPDATE_PARAM_WORK_PRJ + " \"" + args[2] + "\" " +
                                Resources.UPDATE_PARAM_COMPONENTS + " \"" + args[1] + "\" " +
                                Resources.UPDATE_PARAM_INITIAL + " \"" + args[0] + "\" " +
                                Resources.UPDATE_PARAM_MECU + " \"" + args[5] + "\" " +
                                Resources.UPDATE_PARAM_LOGFILE + " \"" + args[4] + "\" " +
                                Resources.UPDATE_PARAM_MERGE;

                            break;

                        case ECUType.MultipleConfig:

                            mArgs = Resources.UPDATE_PARAM_WORK_PRJ + " \"" + args[2] + "\" " +
                                Resources.UPDATE_PARAM_COMPONENTS + " \"" + args[1] + "\" " +
                                Resources.UPDATE_PARAM_INITIAL + " \"" + args[0] + "\" " +
                                Resources.UPDATE_PARAM_LOGFILE + " \"" + args[4] + "\" " +
                                Resources.UPDATE_PARAM_IMC + " \"" + this.mImcFilePath + "\" " +
                                Resources.UPDATE_PARAM_MERGE;

                            // Each pair string is appended after a space without quoting, so the
                            // pairs must already be formatted as command-line tokens.
                            StringBuilder tmpFrTps = new StringBuilder(mArgs);

                            foreach (string tmpString in this.mFrTpPairs)
                            {
                                tmpFrTps.Append(" ");
                                tmpFrTps.Append(tmpString);
                            }

                            mArgs = tmpFrTps.ToString();

                            break;
                    }

                    if (!string.IsNullOrEmpty(mToolPath) && !string.IsNullOrEmpty(mArgs))
                    {
                        try
                        {
                            mArgs = mArgs + " " + Resources.UPDATE_PARAM_NO_BACKUP;

                            IDataModel tmpDataModel = Project.Instance;

                            // -cfg5 is added only when the helper reports CFG5 and the tool
                            // version is 2.4 or later.
                            if (Helper.IsCfg5() && this.SupportsCfg5)
                            {
                                mArgs += " -cfg5";
                            }

                            // -fbl needs three conditions: an FBL_Fr SIP type, a SIP at the
                            // configured folder that reports IsEvlelixSIP, and an initial
                            // executable of version 2.14 or later. For example, 2.13 adds no flag,
                            // while 2.14 or 3.0 adds it.
                            if (tmpDataModel.Environment.SIPType == SIPType.FBL_Fr)
                            {
                                SIP tmpSip = new SIP(string.Empty, tmpDataModel.Folders.SIPFullPath);

                                if (tmpSip.IsEvlelixSIP)
                                {
                                    string tmpInitExe = ToolFactory.FindToolExe(mPath, Resources.INITIAL_EXE);

                                    if (!string.IsNullOrEmpty(tmpInitExe))
                                    {
                                        FileVersionInfo tmpInfo = FileVersionInfo.GetVersionInfo(tmpInitExe);

                                        if ((tmpInfo.FileMajorPart > 2) || (tmpInfo.FileMajorPart == 2 && tmpInfo.FileMinorPart >= 14))
                                        {
                                            mArgs += " -fbl";
                                        }
                                    }
                                }
                            }

                            // Resetting here keeps the flags and messages of an earlier Call on
                            // the same instance out of this run's result.
                            mProcessExited = false;
                            mWarningsOccured = false;
                            mFatalErrorsOccured = false;
                            mErrorsOccured = false;
                            mErrMsgs.Clear();
                            mOutMsgs.Clear();
                            StartProcess(mToolPath, mArgs);

                            // Blocks the calling thread, checking every 20 ms, until the Exited
                            // handler sets the flag.
                            while (!mProcessExited)
                            {
                                System.Threading.Thread.Sleep(20);
                            }

                            // Waits until the redirected output streams have been fully read.
                            mPUpdate.WaitForExit();

                            // Fatal takes precedence over error, and error over warning; with no
                            // flag set, the result stays Success.
                            if (mFatalErrorsOccured)
                            {
                                tmpReturn = ReturnType.FatalError;
                            }
                            else if (mErrorsOccured)
                            {
                                tmpReturn = ReturnType.Error;
                            }
                            else if (mWarningsOccured)
                            {
                                tmpReturn = ReturnType.Warning;
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception while adding flags or running the process, including a
                            // failed start, is logged and reported as Error.
                            Helper.LogException(e);
                            tmpReturn = ReturnType.Error;
                        }
                    }
                    else
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_EXE_NOT_FOUND);
                        tmpReturn = ReturnType.Error;
                    }

                    return tmpReturn;
                }
            }

            return ReturnType.Error;
        }

        public void LogSequence()
        {
            // Reports the most recent Call: the executable, ECU type, arguments and exit code,
            // then every recorded output line.
            Logger.Instance.LogMessage(Resources.USED_EXE + mToolPath);
            Logger.Instance.LogMessage(Resources.USED_ECU_TYPE + mECUType.ToString());
            Logger.Instance.LogMessage(Resources.USED_ARGS + mArgs);
            Logger.Instance.LogMessage(Resources.LOG_EXIT_CODE + mExitCode);
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
            Logger.Instance.LogMessage(Resources.LOG_OUT_MSG);

            foreach (string outMessage in mOutMsgs)
            {
                Logger.Instance.LogMessage(outMessage);
            }

            // The error section is written only when error lines were captured. Those lines were
            // also logged above, because the output list holds them too.
            if (mErrMsgs.Count > 0)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
                Logger.Instance.LogMessage(Resources.LOG_ERR_MSG);

                foreach (string errMessage in mErrMsgs)
                {
                    Logger.Instance.LogMessage(errMessage);
                }
            }
        }

        #endregion
    }
}
