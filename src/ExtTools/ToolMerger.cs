/*
 * Merges a list of ARXML files one after another by running an external executable found under the
 * common program files folder. Call keeps a running result: the first run merges files 0 and 1,
 * and each later run merges a copy of the previous output with the next file. StartProcess
 * launches the tool with redirected streams, and the three event handlers, which run on other
 * threads, fill the message lists and set the warning, error and exit flags that Call polls.
 * Messages and the warning flag are never cleared by this class, so they accumulate over all runs.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using DVProjectAssistant.Misc;
using System.IO;
using DVProjectAssistant;
using System.Threading;

namespace DVProjectAssistant.ExtTools
{
    class ToolMerger
    {
        /// <summary>
        /// Set by p_Exited and polled by Call; reset only when another run follows.
        /// </summary>
        private bool mProcessExited;
        private List<String> mErrMsgs;
        private List<String> mOutMsgs;
        private Process mPSysToEx;
        private bool mWarningsOccured;
        private bool mErrorsOccured;
        private int mExitCode;

        private String mToolPath;
        private String mArgs;

        /// <summary>
        /// Path of the merged output, fixed in Call before the first run.
        /// </summary>
        private String mGeneratedFile;

        public ToolMerger()
        {
            mProcessExited = false;
            mWarningsOccured = false;
            mErrorsOccured = false;
            mExitCode = 0;
            mErrMsgs = new List<string>();
            mOutMsgs = new List<string>();
            mToolPath = null;
            mArgs = null;
            mPSysToEx = null;
            mGeneratedFile = null;
        }

        /// <summary>
        /// Returns null until the merged file exists, for example before Call or when no run wrote
        /// it.
        /// </summary>
        public String GeneratedFile
        {
            get
            {
                if (File.Exists(mGeneratedFile))
                {
                    return mGeneratedFile;
                }
                return null;
            }
        }

        public bool SupportsASR4
        {
            get
            {
                return false;
            }
        }

        public bool SupportsFatalErrors
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// EnableRaisingEvents is needed for Exited to fire, and UseShellExecute must be false for
        /// stream redirection to work.
        /// </summary>
        private void StartProcess(String exe, String args)
        {
            mPSysToEx = new Process();
            mPSysToEx.Exited += new EventHandler(p_Exited);
            mPSysToEx.OutputDataReceived += new DataReceivedEventHandler(p_OutputDataReceived);
            mPSysToEx.ErrorDataReceived += new DataReceivedEventHandler(p_ErrorDataReceived);
            mPSysToEx.EnableRaisingEvents = true;
            mPSysToEx.StartInfo.FileName = exe;
            mPSysToEx.StartInfo.Arguments = args;
            mPSysToEx.StartInfo.RedirectStandardOutput = true;
            mPSysToEx.StartInfo.RedirectStandardError = true;
            mPSysToEx.StartInfo.CreateNoWindow = true;
            mPSysToEx.StartInfo.UseShellExecute = false;
            // start process and read output and error stream for log
            mPSysToEx.Start();
            // Asynchronous reading starts only after Start; lines then arrive through the
            // handlers.
            mPSysToEx.BeginOutputReadLine();
            mPSysToEx.BeginErrorReadLine();
        }

        /// <summary>
        /// An empty list skips the loop and returns Success, leaving GeneratedFile null.
        /// </summary>
        public ReturnType Call(String[] filesToMerge, String logFile)
        {
            ReturnType retVal = ReturnType.Success;
            // Check Configuration
            mToolPath = ToolFactory.FindToolExe(ToolFactory.CommonProgramFiles, Resources.SYSDESCR_TO_ECUEX);

            // the tool was not found
            if (String.IsNullOrEmpty(mToolPath))
            {
                Logger.Instance.LogMessage(LogMessages.LOG_EXE_NOT_FOUND);
                return ReturnType.Error;
            }

            // setup temporary directory and new temporary files to store the merged output
            // and a temporary input that is the file to be merged
            String fileToMerge = null;
            String fileToMergeTemp = null;
            String mergedOutput = null;
            String tmpDir = Path.GetTempPath();
            String tmpFileName = "MergedFiles.arxml";
            // Two GUID-named subdirectories let the merged output and the copied input share the
            // same file name without colliding.
            String tmpSubDirMerged = tmpDir + Path.DirectorySeparatorChar + Guid.NewGuid().ToString();
            String tmpSubDirUnmerged = tmpDir + Path.DirectorySeparatorChar + Guid.NewGuid().ToString();
            mergedOutput = tmpSubDirMerged + Path.DirectorySeparatorChar + tmpFileName;
            fileToMergeTemp = tmpSubDirUnmerged + Path.DirectorySeparatorChar + tmpFileName;
            mGeneratedFile = mergedOutput;

            Directory.CreateDirectory(tmpSubDirMerged);
            Directory.CreateDirectory(tmpSubDirUnmerged);

            // now look at every other file that has to be merged
            for (int i = 0; i < filesToMerge.Length; i++)
            {
                // in case of the first run we read the first file name
                if (i == 0)
                {
                    fileToMerge = filesToMerge[i];
                    // Example with files A, B, C: run one merges A and B, the result is copied to
                    // the temporary input, and run two (i = 2) merges that copy with C.
                    i++; // also skipt the second one (the second one will be the 'to merge' in this run)
                }
                else
                {
                    // for the other runs we have to set this tmp file from the last step
                    fileToMerge = fileToMergeTemp;
                    // Logs the previous run before starting the next one; since the lists are not
                    // cleared, each log repeats all earlier messages.
                    LogSequence();
                }
                // create the command line for merging
                mArgs = "\"" + fileToMerge + "\" \"" + filesToMerge[i] + "\" -a \"" + mergedOutput + "\" -r -n -l \"" + logFile + "\"";

                // finally start the process
                try
                {
                    StartProcess(mToolPath, mArgs);
                    // wait until exit...
                    while (!mProcessExited)
                    {
                        // Polls every 20 ms until p_Exited sets the flag.
                        Thread.Sleep(20);
                    }
                    // make sure the redirected output and error streams are fully read
                    mPSysToEx.WaitForExit();
                    // Errors come from error-stream lines, "[error]" output lines or a non-zero
                    // exit code; any of them stops merging.
                    if (mErrorsOccured)
                    {
                        retVal = ReturnType.Error;
                        break;
                    }
                    else
                    {
                        if (mWarningsOccured)
                        {
                            // A warning from any earlier run keeps the result at Warning for every
                            // later run too.
                            retVal = ReturnType.Warning;
                        }
                        // The copy is made only when another run follows, so the last output stays
                        // where GeneratedFile points.
                        if (i < filesToMerge.Length - 1) // no need to move file in last iteration, because generated file will then be shown
                        {
                            // now move temporarily generated file to other tmp file, the merger will create this new file
                            Helper.CopyFile(mergedOutput, fileToMergeTemp);
                            // Cleared here so the next polling loop waits for the new process.
                            mProcessExited = false;
                        }
                    }
                }
                catch
                {
                    // Any exception from starting the tool or copying the file ends merging with
                    // Error.
                    retVal = ReturnType.Error;
                    break;  // merging failed, skip
                }
            }
            return retVal;
        }

        public void LogSequence()
        {
            Logger.Instance.LogMessage(Resources.USED_EXE + mToolPath);
            Logger.Instance.LogMessage(Resources.USED_ARGS + mArgs);
            Logger.Instance.LogMessage(Resources.LOG_EXIT_CODE + mExitCode);
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
            Logger.Instance.LogMessage(Resources.LOG_OUT_MSG);
            foreach (String outMsg in this.mOutMsgs)
            {
                Logger.Instance.LogMessage(outMsg);
            }
            if (this.mErrMsgs.Count > 0)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
                Logger.Instance.LogMessage(Resources.LOG_ERR_MSG);
                foreach (String errMsg in mErrMsgs)
                {
                    Logger.Instance.LogMessage(errMsg);
                }
            }
        }

        void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Locking on mOutMsgs keeps the two stream handlers from writing to both lists at the
            // same time.
            lock (mOutMsgs)
            if (!String.IsNullOrEmpty(e.Data))
            {
                // The hint is added before the matching line, so it appears first in both lists.
                if (e.Data.TrimEnd().EndsWith("NotAllResourceLoadedException"))
                {
                    const String NOT_ALL_RESOURCE_LOADED_HINT = "HINT: Please ensure that all files are valid according to their schema.";
                    mOutMsgs.Add(NOT_ALL_RESOURCE_LOADED_HINT);
                    mErrMsgs.Add(NOT_ALL_RESOURCE_LOADED_HINT);
                }
                mOutMsgs.Add(e.Data);
                mErrMsgs.Add(e.Data);
                // Any non-empty error-stream line counts as an error.
                mErrorsOccured = true;
            }
        }

        void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            lock (mOutMsgs)
            if (!String.IsNullOrEmpty(e.Data))
            {
                // Trimmed and lowercased, so "  [Warning] x" also counts as a warning.
                String dataTemp = e.Data.Trim().ToLower();
                if (dataTemp.StartsWith("[warning]"))
                {
                    mWarningsOccured = true;
                    mOutMsgs.Add(e.Data);
                }
                else if (dataTemp.StartsWith("[error]"))
                {
                    // The suffix check uses the original text trimmed only at its end, so its case
                    // must match exactly.
                    if (e.Data.TrimEnd().EndsWith("NotAllResourceLoadedException")) 
                    {
                        const String NOT_ALL_RESOURCE_LOADED_HINT = "HINT: Please ensure that all files are valid according to their schema.";
                        mOutMsgs.Add(NOT_ALL_RESOURCE_LOADED_HINT);
                        mErrMsgs.Add(NOT_ALL_RESOURCE_LOADED_HINT);
                    }
                    mOutMsgs.Add(e.Data);
                    mErrorsOccured = true;
                    mErrMsgs.Add(e.Data);
                }
                else
                {
                    // Other lines go only to the output list and do not change any flag.
                    mOutMsgs.Add(e.Data);
                }
            }
        }

        void p_Exited(object sender, EventArgs e)
        {
            // The exit code is stored before the flag is set, so Call and LogSequence can read it
            // once polling ends.
            mExitCode = mPSysToEx.ExitCode;
            if (mExitCode != 0)
            {
                mErrorsOccured = true;
            }
            mProcessExited = true;
        }
    }
}
