/*
 * Runs an external system description processor on the file passed as ecuEx and turns its outcome
 * into Success, Warning or Error. The constructor finds the executable by searching below the
 * parent of the SIP folder. Call first saves a timestamped copy of the input. It then starts the
 * process with both streams redirected and polls until the exit handler sets a flag. Lines
 * gathered by the asynchronous handlers set the warning and error flags, and a nonzero exit code
 * also counts as an error. LogSequence reports the last run, so it belongs after Call.
 */
using System;
using System.Collections.Generic;

using DVProjectAssistant.Misc;
using System.IO;
using System.Diagnostics;

namespace DVProjectAssistant.ExtTools
{
    class ToolSystemDescrProcessor
    {


       #region Fields

       /// <summary>
       /// Set by the Exited handler on another thread and polled by Call; it is reset at the start
       /// of each run.
       /// </summary>
       private bool mProcessExited;

       /// <summary>
       /// Holds only error lines. mOutMsgs gets every line from both streams in arrival order, so
       /// errors appear in both lists.
       /// </summary>
       private List<string> mErrMsgs;        
       private List<string> mOutMsgs;
       private Process mPSysDescProc;
       private bool mWarningsOccured;
       private bool mErrorsOccured;
       private int mExitCode;

       private string mToolPath;
       private string mArgs;
       private string mSIPPath;  
       private string mExeName;
            
       #endregion

	   #region Constructor & Init
       
       public ToolSystemDescrProcessor(string sipPath)
            : this(sipPath, Resources.SYS_DESC_PROCESSOR)
        {
        }

        /// <summary>
        /// A tool of the same calling convention under another executable name.
        /// </summary>
        protected ToolSystemDescrProcessor(string sipPath, string exeName)
        {
            mSIPPath = sipPath;
            mExeName = exeName;
            mProcessExited = false;

            mWarningsOccured = false;
            mErrorsOccured = false;
            mExitCode = 0;

            mErrMsgs = new List<string>();
            mOutMsgs = new List<string>();

            mToolPath = null;
            mArgs = null;
            mPSysDescProc = null;
                       
            // The search runs once, here. Exists reflects only its result, and it never changes
            // afterwards.
            SetPathExe();
        }

	   #endregion

        #region Properties
       
        public bool Exists
        {
            get { return (mToolPath != null &&  mToolPath != String.Empty); }
        }        
        
        #endregion
        #region EventHandling    
        
        /// <summary>
        ///  Starts the system description processor process
        /// </summary>
        /// <param name="exe">Path of the exe</param>
        /// <param name="args">Command line arguments</param>
        private void StartProcess(string exe, string args)
        {
            mPSysDescProc = new Process();

            // Handlers are attached before Start so no event is missed; Exited fires only because
            // EnableRaisingEvents is set.
            mPSysDescProc.Exited += new EventHandler(p_Exited);
            mPSysDescProc.OutputDataReceived += new DataReceivedEventHandler(p_OutputDataReceived);
            mPSysDescProc.ErrorDataReceived += new DataReceivedEventHandler(p_ErrorDataReceived);

            mPSysDescProc.EnableRaisingEvents = true;
            mPSysDescProc.StartInfo.FileName = exe;
            mPSysDescProc.StartInfo.Arguments = args;
            // Redirection requires UseShellExecute to be false.
            mPSysDescProc.StartInfo.RedirectStandardOutput = true;
            mPSysDescProc.StartInfo.RedirectStandardError = true;
            mPSysDescProc.StartInfo.CreateNoWindow = true;
            mPSysDescProc.StartInfo.UseShellExecute = false;

            //start the process and begin read the output to receive the event handeles
            mPSysDescProc.Start();
            
            // Starts asynchronous line reads that raise one DataReceived event per line. A final
            // event with null Data marks the end of the stream, and the handlers skip it.
            mPSysDescProc.BeginOutputReadLine();
            mPSysDescProc.BeginErrorReadLine();
        }

        #endregion

        #region Methods

        internal ReturnType Call(string ecuEx)
        {            
            if (!Exists)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_EXE_NOT_FOUND);
                return ReturnType.Error;
            }

            ReturnType returnType = ReturnType.Success;
            
            // Quoted so that a path with spaces stays one argument.
            mArgs = "\"" + ecuEx + "\"";

            // Runs outside the try, so anything the copy throws reaches the caller instead of
            // becoming Error.
            CreateCopyOfEcuEx(ecuEx);

            try
            {
                // Resets the state so a reused instance carries no flags or messages from an
                // earlier run.
                mProcessExited = false;              
                mWarningsOccured = false;
                mErrorsOccured = false;
                mExitCode = 0;
                mErrMsgs.Clear();
                mOutMsgs.Clear();

                StartProcess(mToolPath, mArgs);

                // Call blocks for as long as the tool runs.
                while (!mProcessExited)
                {
                    //wait until the process is terminated
                    System.Threading.Thread.Sleep(20);
                }                

                // Wait until the asynchronous output handlers have received the last lines.
                mPSysDescProc.WaitForExit();

                //take care about the exit code
                if (mErrorsOccured)
                {
                    returnType = ReturnType.Error;
                }
                else if (mWarningsOccured)
                {
                    // Reached only when there are no errors, so a run with both errors and
                    // warnings yields Error.
                    returnType = ReturnType.Warning;
                }    

            }
            catch
            {
                // A failure to launch the executable, or any other exception here, yields Error.
                returnType = ReturnType.Error;
            }              
          
            return returnType;
        }

        private void CreateCopyOfEcuEx(string ecuEx)
        {            
            string destBackup = GetUniqueDestPath(ecuEx);
            Helper.CopyFile(ecuEx, destBackup);
        }

        private string GetUniqueDestPath(string ecuEx)
        {
            // For example, input.xml becomes input.xml_original_ followed by the stamp from
            // Helper.
            return ecuEx + "_original_" + Helper.GetTimeStamp();
        }

        public void LogSequence()
        {        
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT_PRE);
            // Before any Call, mArgs is null, and the concatenation logs just the label.
            Logger.Instance.LogMessage(Resources.USED_EXE + mToolPath);
            Logger.Instance.LogMessage(Resources.USED_ARGS + mArgs);
            Logger.Instance.LogMessage(Resources.LOG_EXIT_CODE + mExitCode);
            
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
            Logger.Instance.LogMessage(Resources.LOG_OUT_MSG);
            foreach (string msg in mOutMsgs)
            {
                Logger.Instance.LogMessage(msg);
            } 

            //only log error message when they exists
            if (mErrMsgs.Count > 0)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
                Logger.Instance.LogMessage(Resources.LOG_ERR_MSG);
                foreach (string msg in mErrMsgs)
                {
                    Logger.Instance.LogMessage(msg);
                }
            }            
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
            Logger.Instance.LogMessage(Environment.NewLine);
        }

        #endregion

        #region PrivateMethods

        private void SetPathExe()
        {
            //try to find the exeutable in the underlying structure
            try
            {
                if (!String.IsNullOrEmpty(mSIPPath))
                {
                    // A relative SIP path is resolved through Helper before the search.
                    if (!Path.IsPathRooted(mSIPPath))
                    {
                        mSIPPath = Helper.ResolvePath(mSIPPath);
                    }

                    DirectoryInfo dirInfo = new DirectoryInfo(mSIPPath);

                    // Searches the SIP folder's parent and everything below it, so tools in
                    // sibling folders are found; the first match wins. A drive root has no parent,
                    // so the search throws into the empty catch and Exists stays false.
                    FileInfo[] paths = dirInfo.Parent.GetFiles(mExeName, SearchOption.AllDirectories);

                    if (paths.Length > 0)
                    {
                        mToolPath = paths[0].FullName;
                    }
                }
            }
            catch
            {
            }         
        }

        private void p_ErrorDataReceived(object sender, DataReceivedEventArgs e)
        {
            // Both handlers lock mOutMsgs, so lines from the two streams never add to the lists at
            // the same time; mErrMsgs is guarded by the same lock.
            lock (mOutMsgs)
            if (!String.IsNullOrEmpty(e.Data))
            {
                mOutMsgs.Add(e.Data);
                mErrMsgs.Add(e.Data);
                mErrorsOccured = true;
            }            
        }

        private void p_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            lock (mOutMsgs)
            if (!String.IsNullOrEmpty(e.Data))
            {
                // Prefix matching ignores case and leading blanks, so "  [Warning] x" counts as a
                // warning, while the untrimmed text is stored.
                string datalower = e.Data.Trim().ToLower();

                if (datalower.StartsWith("[warning]"))
                {
                    // Warning lines go only to the output list.
                    mWarningsOccured = true;
                    mOutMsgs.Add(e.Data);
                    return;
                }
                if (datalower.StartsWith("[error]"))
                {
                    mOutMsgs.Add(e.Data);
                    mErrorsOccured = true;
                    mErrMsgs.Add(e.Data);
                    return;
                }

                mOutMsgs.Add(e.Data                    
                    );
            }
        }

        private void p_Exited(object sender, EventArgs e)
        {
            // The handler runs after the process has ended, so ExitCode is available.
            mExitCode = mPSysDescProc.ExitCode;

            // A nonzero exit code is an error even when the output showed none.
            if (mExitCode != 0)
            {
                mErrorsOccured = true;
            }
            
            // Set after the exit code and error flag are stored, since Call stops polling on this
            // flag.
            mProcessExited = true;
        }

        #endregion
    }
}
