using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Wraps one external tool run at a time; the flags and message lists live in fields, so calls
    /// on one instance must not overlap.
    /// </summary>
    class ToolSysDescToECUEx
    {
        private bool mProcessExited;
        private List<String> mErrMsgs;
        private List<String> mOutMsgs;
        private Process mPSysToEx;
        private bool mWarningsOccured;
        private bool mFatalErrorsOccured;
        private bool mErrorsOccured;
        private int mExitCode;
        private String mToolPath;
        private String mArgs;

        public ToolSysDescToECUEx()
        {
            // The warning, error and fatal flags and both message lists are set here and reset
            // at the start of each Call and CallIdentityExtract.
            mProcessExited = false;
            mWarningsOccured = false;
            mFatalErrorsOccured = false;
            mErrorsOccured = false;
            mExitCode = 0;
            mErrMsgs = new List<string>();
            mOutMsgs = new List<string>();
            mToolPath = null;
            mArgs = null;
            mPSysToEx = null;
        }

        /// <summary>
        /// Indicates whether SysDescr-to-ECUExtract Tool supports ASR 4.
        /// </summary>
        /// <returns>True when ASR4 is supported else false</returns>
        public bool SupportsASR4
        {
            get
            {
                return false; 
            }              
        }

        /// <summary>
        /// Indicates whether SysDescr-to-ECUExtract Tool supports Fatal Errors.
        /// </summary>
        /// <returns>True if Fatal Errors are supported else false</returns>
        public bool SupportsFatalErrors
        {
            get
            {
                return true;
            }              
        }

        /// <summary>
        /// Clears the flags and message lists of an earlier run on this instance.
        /// </summary>
        private void ResetResults()
        {
            mWarningsOccured = false;
            mFatalErrorsOccured = false;
            mErrorsOccured = false;
            mErrMsgs.Clear();
            mOutMsgs.Clear();
        }

        /// <summary>
        /// Starts the process with the given parameters and redirects output and error messages.
        /// </summary>
        /// <param name="exe">The executable/tool path.</param>
        /// <param name="args">The arguments/parameters.</param>
        private void StartProcess(String exe, String args)
        {
            // Reset before each start because Call waits on this flag after every launch.
            mProcessExited = false;
            mPSysToEx = new Process();

            // Handlers are attached before Start so no exit or output line can arrive unobserved.
            mPSysToEx.Exited += new System.EventHandler(p_Exited);
            mPSysToEx.OutputDataReceived +=new DataReceivedEventHandler(p_OutputDataReceived);
            mPSysToEx.ErrorDataReceived += new DataReceivedEventHandler(p_ErrorDataReceived);
            // Without this the Exited event is never raised and the wait loop in the callers spins
            // forever.
            mPSysToEx.EnableRaisingEvents = true;

            mPSysToEx.StartInfo.FileName = exe;
            mPSysToEx.StartInfo.Arguments = args;
            mPSysToEx.StartInfo.RedirectStandardOutput = true;
            mPSysToEx.StartInfo.RedirectStandardError = true;
            mPSysToEx.StartInfo.CreateNoWindow = true;
            // Redirecting stdout and stderr requires UseShellExecute to be false, otherwise Start
            // throws.
            mPSysToEx.StartInfo.UseShellExecute = false;
            mPSysToEx.Start();

            // Reading both streams asynchronously keeps the child from blocking on a full pipe
            // buffer.
            mPSysToEx.BeginOutputReadLine();
            mPSysToEx.BeginErrorReadLine();
        }

        /// <summary>
        /// Calls the tool to create all ECU Extracts.
        /// </summary>
        /// <param name="type">Matching BSW type of tool.</param>
        /// <param name="sysDescrs">Optional or RTE System Descriptions.</param>
        /// <param name="output">Tool output folder.</param>
        /// <param name="ecuExsToCreate">ECU Extracts to create.</param>
        /// <param name="outputFileName">File name to use in Artop when mapping the project (if supported).</param>
        /// <param name="logPath">File with the tools standard output reference messages.</param>
        /// <returns>Returns success if all Extracts have been created without Fatal Errors, Errors and (optional) without Warnings.</returns>
        public ReturnType Call(ECUType type, string[] sysDescrs, string output, string[] ecuExsToCreate, string outputFileName, string logPath)
        {
            ReturnType retVal = ReturnType.Success;

            ResetResults();

            // The tool is looked up under the common program files folder each time; an empty
            // result ends the call before anything runs.
            mToolPath = ToolFactory.FindToolExe(ToolFactory.CommonProgramFiles, Resources.SYSDESCR_TO_ECUEX);

            // Did we find the SysDescr-To-ECUEx tool?
            if (String.IsNullOrEmpty(mToolPath))
            {
                Logger.Instance.LogMessage(LogMessages.LOG_EXE_NOT_FOUND);
                return ReturnType.Error;
            }

            // collect all sysdescrs
            String sysDescrFiles = String.Empty;
            // Each file name is quoted so paths with spaces stay single arguments; an empty array
            // yields no input files at all.
            foreach (String fileName in sysDescrs)
            {
                sysDescrFiles += " \"" + fileName + "\" ";
            }

            // The tool runs once per extract; an empty ecuExsToCreate array returns Success
            // without starting the tool.
            foreach (String ecuEx in ecuExsToCreate)
            {
                // one call per ECU Extacts
                mArgs = 
                    "-o \""
                    +
                    output
                    +
                    "\" "
                    +
                    sysDescrFiles 
                    +
                    " -m "
                    +
                    ecuEx 
                    +
                    " -r -n -c -a \""
                    +
                    output
                    +
                    Path.DirectorySeparatorChar
                    +
                    outputFileName
                    +
                    "\""
                    +
                    " -l \""
                    +
                    logPath
                    +
                    "\"" ;

                // Any exception from starting the tool marks this extract as Error but the loop
                // still moves on to the next extract.
                try
                {
                    StartProcess(mToolPath, mArgs);

                    // Polls every 20 ms until p_Exited sets the flag; there is no timeout, so a
                    // hung tool blocks this thread.
                    while (!mProcessExited)
                    {
                        Thread.Sleep(20);
                    }
                    mPSysToEx.WaitForExit();

                    // Fatal errors and errors stop the remaining extracts; warnings only downgrade
                    // the result and the loop continues.
                    if (mFatalErrorsOccured)
                    {
                        retVal = ReturnType.FatalError;
                        break;
                    }
                    else if (mErrorsOccured)
                    {
                        retVal = ReturnType.Error;
                        break;
                    }
                    else if (mWarningsOccured)
                    {
                        retVal = ReturnType.Warning;
                    }
                }
                catch (Exception)
                {
                    retVal = ReturnType.Error;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Calls the tool and extracts inputClusters/ecuInstance into output folder.
        /// </summary>
        /// <param name="inputFiles">SysDescScompositions to extract from.</param>
        /// <param name="output">Tool output folder.</param>     
        /// <param name="outputFileName">File name to use in Artop when mapping the project (if supported).</param>
        /// <param name="inputClusters">Clusters to extract.</param>
        /// <param name="ecuInstance">ECU instance to extract.</param>
        /// <param name="orderExtractsForCall">If set to true input files and clusters will be sorted.</param>
        /// <returns>Returns success if all Extracts have been created without Fatal Errors, Errors and (optional) without Warnings.</returns>
        public ReturnType CallIdentityExtract(string[] inputFiles, string output, string outputFileName, string[] inputClusters, string ecuInstance, bool orderExtractsForCall)
        {
            ReturnType retVal = ReturnType.Success;

            ResetResults();

            // Unlike Call, this runs the tool once for all inputs and clusters together.
            mToolPath = ToolFactory.FindToolExe(ToolFactory.CommonProgramFiles, Resources.SYSDESCR_TO_ECUEX);

            // Did we find the ECUExtract tools?
            if (String.IsNullOrEmpty(mToolPath))
            {
                Logger.Instance.LogMessage(LogMessages.LOG_EXE_NOT_FOUND);
                return ReturnType.Error;
            }

            // Try to create temporary directory for the identity extract if required.
            if (!Directory.Exists(output))
            {
                try
                {
                    Directory.CreateDirectory(output);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage("Error during creation of temporary directory:" + ex.Message);
                    return ReturnType.Error;
                }
            }

            // Re-Order inputs / clusters if required.
            if (orderExtractsForCall)
            {
                // Sorting happens in place, so the caller's arrays are reordered as well.
                Array.Sort(inputFiles);
                Array.Sort(inputClusters);
            }

            // Collect all input files.
            String inputs = String.Empty;
            foreach (String fileName in inputFiles)
            {
                inputs += "\"" + fileName + "\" ";
            }

            // collect all cluster parameters starting with the ecu instance shortname
            String extractParams = " -m \"" + ecuInstance + " ";
            // Builds one quoted -m value such as "Ecu1 (ClusterA) (ClusterB) " with the ECU
            // instance short name first.
            foreach (String cluster in inputClusters)
            {
                extractParams += "(" + cluster + ") ";
            }
            extractParams += "\"";


            // setup the call with all required/optional parameters.
            mArgs =
                inputs
                +
                " -o \""
                +
                output
                +
                "\"  -a \""
                +
                output
                +
                Path.DirectorySeparatorChar
                +
                outputFileName
                +
                "\""
                +
                extractParams;

            try
            {
                StartProcess(mToolPath, mArgs);

                while (!mProcessExited)
                {
                    Thread.Sleep(20);
                }
                mPSysToEx.WaitForExit();

                // Same precedence as in Call: fatal error beats error, which beats warning.
                if (mFatalErrorsOccured)
                {
                    retVal = ReturnType.FatalError;
                }
                else if (mErrorsOccured)
                {
                    retVal = ReturnType.Error;
                }
                else if(mWarningsOccured)
                {
                    retVal = ReturnType.Warning;
                }
            }
            catch (Exception)
            {
                retVal = ReturnType.Error;
            }

            return retVal;
        }

        /// <summary>
        /// Called after a complete call. Does the logging regarding standard error/output messages and errors.
        /// </summary>
        public void LogSequence()
        {
            // Reports the values from the most recent call; mToolPath and mArgs are null if no
            // call got that far.
            Logger.Instance.LogMessage(Resources.USED_EXE + mToolPath);
            Logger.Instance.LogMessage(Resources.USED_ARGS + mArgs);
            Logger.Instance.LogMessage(Resources.LOG_EXIT_CODE + mExitCode); 
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
            Logger.Instance.LogMessage(Resources.LOG_OUT_MSG);

            // output all output messages
            foreach (String outMsg in mOutMsgs)
            {
                Logger.Instance.LogMessage(outMsg);
            }
             
            // output all error messages if there were some
            if (mErrMsgs.Count > 0)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
                Logger.Instance.LogMessage(Resources.LOG_ERR_MSG);

                // output all error messages
                foreach (String errMsg in mErrMsgs)
                {
                    Logger.Instance.LogMessage(errMsg);
                }
            }
        }

        /// <summary>
        /// This methods creates a log sequence after a complete call and returns it.
        /// </summary>
        /// <returns>Returns call and result in a list of strings.</returns>
        public List<String> GetLogSequence()
        {
            // Same content and order as LogSequence, returned instead of written to the logger.
            List<String> mLogSeq = new List<string>();

            mLogSeq.Add(Resources.USED_EXE + mToolPath);
            mLogSeq.Add(Resources.USED_ARGS + mArgs);
            mLogSeq.Add(Resources.LOG_EXIT_CODE + mExitCode);
            mLogSeq.Add(LogMessages.LOG_SEPARATOR_SHORT);
            mLogSeq.Add(Resources.LOG_OUT_MSG);

            // add all output messages
            foreach (String outMsg in mOutMsgs)
            {
                mLogSeq.Add(outMsg);
            }

            // add all error messages if there were some
            if (mErrMsgs.Count > 0)
            {
                mLogSeq.Add(LogMessages.LOG_SEPARATOR_SHORT);
                mLogSeq.Add(Resources.LOG_ERR_MSG);

                // add all error messages
                foreach (String errMsg in mErrMsgs)
                {
                    mLogSeq.Add(errMsg);
                }
            }

            return mLogSeq;
        }

        /// <summary>
        /// Generates a unique filename for the sysdescr based on the ecu instance.
        /// </summary>
        /// <param name="folder">The output folder.</param>
        /// <param name="file">The sysdescr path to extract from.</param>
        /// <param name="ecuInst">The ecu instance.</param>
        /// <returns>The composed filename.</returns>
        public static String GenerateFileName(String folder, String file, String ecuInst)
        {
            // For example folder "out", file "sys.arxml" and ecuInst "Ecu1" give
            // "out\sys_Ecu1.arxml" on Windows.
            return folder + Path.DirectorySeparatorChar +
                Path.GetFileNameWithoutExtension(file) +
                "_" +
                ecuInst +
                Path.GetExtension(file);
        }

        /// <summary>
        /// Event handler that gets called when data is received from stderr.
        /// </summary>
        /// <param name="sender">The process sender.</param>
        /// <param name="e">The event arguments containing the data.</param>
        private void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // A null Data marks the end of the stream and is skipped along with blank lines.
            lock (mOutMsgs)
            if (!String.IsNullOrEmpty(e.Data))
            {
                // Prefixes are matched case-insensitively after trimming, so " [ERROR] x" counts
                // as an error.
                string data = e.Data.Trim().ToLower();
                // Every stderr line goes to both lists, so stderr lines appear twice in the log
                // sequence.
                mOutMsgs.Add(e.Data);
                mErrMsgs.Add(e.Data);

                if (data.StartsWith("[fatal error]"))
                {
                    mFatalErrorsOccured = true;
                }
                else if (data.StartsWith("[error]"))
                {
                    mErrorsOccured = true;
                }
                else
                {
                    // something must have gone wrong if we have errors not starting with a specific prefix. => this is a fatal error.
                    mFatalErrorsOccured = true;
                }
            }
        }

        /// <summary>
        /// Event handler that gets called when data is received from stdout.
        /// </summary>
        /// <param name="sender">The process sender.</param>
        /// <param name="e">The event arguments containing the data.</param>
        private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            lock (mOutMsgs)
            if (!String.IsNullOrEmpty(e.Data))
            {
                string data = e.Data.Trim().ToLower();

                // Stdout lines with no known prefix are kept only as output messages and raise no
                // flag.
                if (data.StartsWith("[warning]"))
                {
                    mWarningsOccured = true;
                    mOutMsgs.Add(e.Data);
                }
                else if (data.StartsWith("[fatal error]"))
                {
                    mFatalErrorsOccured = true;
                    mOutMsgs.Add(e.Data);
                    mErrMsgs.Add(e.Data);
                }
                else if (data.StartsWith("[error]"))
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

        /// <summary>
        /// Event handler that gets called when process exits.
        /// </summary>
        /// <param name="sender">The process sender.</param>
        /// <param name="e">The event arguments.</param>
        private void p_Exited(object sender, System.EventArgs e)
        {
            // Runs on a thread-pool thread; the waiting caller only sees results once
            // mProcessExited is set below.
            mExitCode = mPSysToEx.ExitCode;

            // Error messages will not be written on standard error but on standard output.
            // If these are errors or fatal error will be determined by the exit code.
            if (0 != mExitCode)
            {
                // A non-zero exit code counts as an error even when no prefixed line was seen.
                mErrorsOccured = true;
            }

            // Set last so the waiting caller reads the exit code and flags already updated.
            mProcessExited = true;
        }
    }
}
