/*
 * Wraps an external command-line tool that is searched for under a root folder. The constructor
 * searches the folder tree for the executable and records its file version and whether it meets a
 * minimum of 1.11.0. Call builds a command line from the positional args array for the chosen ECU
 * type and adds flags based on project settings and the tool's version. It then starts the process
 * with redirected streams and polls until it exits, while the stream handlers sort each line by
 * its prefix into message lists and result flags. LogSequence reports the last run, and
 * SetFrTpPairs only affects a later MultipleConfig call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading;
using System.Resources;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Klasse zum Aufruf des Initial-Tools mit den jeweils notwendigen Parametern.
    /// </summary>
    class ToolInitial : IToolCall
    {
        #region Members
        /// <summary>
        /// Minimum version 1.11.0, checked in Initialize against the executable's file version;
        /// since a build part is never negative, any 1.11.x passes.
        /// </summary>
        private const int mMinMajor = 1;
        private const int mMinMinor = 11;
        private const int mMinBuild = 0;

        private string mPath;
        /// <summary>
        /// Set by p_Exited on an event thread and polled by Call; reset to false before every
        /// start.
        /// </summary>
        private bool mProcessExited;
        /// <summary>
        /// Holds the fatal and error lines only. Both lists are guarded by locking mOutMsgs, and
        /// every line in this list is also in mOutMsgs.
        /// </summary>
        private List<string> mErrMsgs;
        private List<string> mOutMsgs;
        /// <summary>
        /// Process of the most recent run; p_Exited reads its exit code through this field.
        /// </summary>
        private Process mPInit;
        private bool mWarningsOccured;
        private bool mFatalErrorsOccured;
        private bool mErrorsOccured;
        /// <summary>
        /// Exit code of the last run, or 0 before any run; LogSequence reports it.
        /// </summary>
        private int mExitCode;
        /// <summary>
        /// First set by Initialize to the first file the recursive search finds, then replaced on
        /// each Call by ToolFactory.FindToolExe.
        /// </summary>
        private string mToolPath;
        /// <summary>
        /// Command line of the last Call. The None case does not touch it, so it keeps the previous
        /// value, which is null on a fresh instance.
        /// </summary>
        private string mArgs;
        private ECUType mECUType;
        private string mPathToExe;
        /// <summary>
        /// Extra argument strings appended verbatim, without added quoting, to the MultipleConfig
        /// command line.
        /// </summary>
        private List<string> mFrTpPairs;
        private bool mIsAvailable;
        private bool mReqMinVersion;
        private string mToolVersion;
        #endregion

        #region Constructors
        /// <summary>
        /// All state is reset and then Initialize runs, so IsAvailable, ReqMinVersion and
        /// ToolVersion are fixed once the constructor returns.
        /// </summary>
        public ToolInitial( string path )
        {
            mPath = path;
            mProcessExited = false;
            mWarningsOccured = false;
            mFatalErrorsOccured = false;
            mErrorsOccured = false;
            mExitCode = 0;
            mIsAvailable = false;
            mReqMinVersion = false;
            mErrMsgs = new List<string>();
            mOutMsgs = new List<string>();
            mToolPath = null;
            mArgs = null;
            mECUType = ECUType.None;
            mPInit = null;
            mFrTpPairs = new List<string>();
            Initialize();
        }
        #endregion

        #region Public

        //////////////////////////////////////////////////////////////////////////
        ////  File version of the tool
        //////////////////////////////////////////////////////////////////////////
        public string ToolVersion 
        { 
            get { return mToolVersion; } 
        }

        //////////////////////////////////////////////////////////////////////////
        ////  Does the delivered Tool Version match our minimal requirements?
        //////////////////////////////////////////////////////////////////////////
        public bool ReqMinVersion
        {
            get { return mReqMinVersion; }
        }
                
        //////////////////////////////////////////////////////////////////////////
        ////  Is Initial tool available in given path?
        //////////////////////////////////////////////////////////////////////////
        public bool IsAvailable
        {
            get { return mIsAvailable; }
        }

        //////////////////////////////////////////////////////////////////////////
        ////  Path to exe
        //////////////////////////////////////////////////////////////////////////
        public string PathToExe
        {
            get 
            {
                // Lazily cached. If the lookup returns null or empty, the search is repeated on
                // every access.
                if ( string.IsNullOrEmpty( mPathToExe ) )
                {
                    mPathToExe = ToolFactory.FindToolExe( mPath, Resources.INITIAL_EXE );
                }
                return mPathToExe;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        ////  Is there an exe
        //////////////////////////////////////////////////////////////////////////
        public bool Exists
        {
            get 
            {
                // Both checks are needed: the lookup can return nothing, or a path that no longer
                // exists on disk.
                return !string.IsNullOrEmpty( PathToExe ) && System.IO.File.Exists( PathToExe );
            }
        }

        //////////////////////////////////////////////////////////////////////////
        ////  Is FatalErrors supported by tool
        //////////////////////////////////////////////////////////////////////////
        public bool SupportsFatalErrors
        {
            get
            {
                bool result = false;
                if ( !string.IsNullOrEmpty( mToolVersion ) )
                {
                    try
                    {
                        Version version = new Version( mToolVersion );
                        if ( version.Major > 2 )
                        {
                            result = true;
                        }
                        else if ( version.Major == 2 && version.Minor >= 3 )
                        {
                            result = true;
                        }
                    }
                    catch
                    {
                        //// just to catch wrong version formats
                    }
                }
                return result;
            }
        }

        //////////////////////////////////////////////////////////////////////////
        ////  Is CFG5 supported by tool
        //////////////////////////////////////////////////////////////////////////
        public bool SupportsCfg5
        {
            get
            {
                bool result = false;
                if ( !string.IsNullOrEmpty( mToolVersion ) )
                {
                    try
                    {
                        Version version = new Version( mToolVersion );
                        if ( version.Major > 2 )
                        {
                            result = true;
                        }
                        else if ( version.Major == 2 && version.Minor >= 5 )
                        {
                            result = true;
                        }
                    }
                    catch
                    {
                        //// just to catch wrong version formats
                    }
                }
                return result;
            }
        }

        #endregion

        #region Private
        //////////////////////////////////////////////////////////////////////////
        ////  Starts the Initial process
        //////////////////////////////////////////////////////////////////////////
        private void StartProcess( string exe, string args )
        {
            // A new Process is created on each run, and the handlers are attached before Start so
            // no event is missed.
            mPInit = new Process();
            mPInit.Exited += new EventHandler( p_Exited );
            mPInit.OutputDataReceived += new DataReceivedEventHandler( p_OutputDataReceived );
            mPInit.ErrorDataReceived += new DataReceivedEventHandler( p_ErrorDataReceived );
            // Exited is raised only when EnableRaisingEvents is true; Call's wait loop depends on
            // that event.
            mPInit.EnableRaisingEvents = true;
            mPInit.StartInfo.FileName = exe;
            mPInit.StartInfo.Arguments = args;
            mPInit.StartInfo.RedirectStandardOutput = true;
            mPInit.StartInfo.RedirectStandardError = true;
            mPInit.StartInfo.CreateNoWindow = true;
            // Redirection of standard output and error requires UseShellExecute to be false.
            mPInit.StartInfo.UseShellExecute = false;
            mPInit.Start();
            // Asynchronous reading must begin after Start; from then on each line arrives through
            // the DataReceived handlers on other threads.
            mPInit.BeginOutputReadLine();
            mPInit.BeginErrorReadLine();
        }

        //////////////////////////////////////////////////////////////////////////
        ////  Check if initial tool is available in toolpath (recursive search, because exe may be in subfolder)
        //////////////////////////////////////////////////////////////////////////
        private void Initialize()
        {
            try
            {
                // If the folder is missing or the search throws, for example on a folder that
                // cannot be read, the empty catch leaves IsAvailable false and ToolVersion null.
                if ( Directory.Exists( mPath ) )
                {
                    string[] files = Directory.GetFiles( mPath, Resources.INITIAL_EXE, SearchOption.AllDirectories );
                    if ( files != null && files.Length > 0 )
                    {
                        // When several copies exist below the folder, the first path in the
                        // returned array is used.
                        mToolPath = files[ 0 ];
                        mIsAvailable = true;
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo( mToolPath );
                        // Worked cases: 2.0.0 passes on the first branch, 1.12.0 on the second,
                        // 1.11.3 on the third, and 1.10.9 fails all three.
                        if ( fvi.FileMajorPart > mMinMajor )
                        {
                            mReqMinVersion = true;
                        }
                        else if ( fvi.FileMajorPart == mMinMajor && fvi.FileMinorPart > mMinMinor )
                        {
                            mReqMinVersion = true;
                        }
                        else if ( fvi.FileMajorPart == mMinMajor && fvi.FileMinorPart == mMinMinor && fvi.FileBuildPart >= mMinBuild )
                        {
                            mReqMinVersion = true;
                        }
                        // Raw version string kept for ToolVersion; SupportsFatalErrors and
                        // SupportsCfg5 parse it.
                        mToolVersion = fvi.FileVersion;
                    }
                }
            }
            catch
            {
            }
        }

        //////////////////////////////////////////////////////////////////////////
        ////  ErrorDataReceived, executed on process thread
        //////////////////////////////////////////////////////////////////////////
        private void p_ErrorDataReceived( object sender, DataReceivedEventArgs e )
        {
            // Every non-empty line on standard error goes into both lists.
            if ( !string.IsNullOrEmpty( e.Data ) )
            {
                // Trimmed, lower-cased copy used only for prefix tests; the original text is what
                // gets stored.
                string line = e.Data.Trim().ToLower();
                lock ( mOutMsgs )
                {
                    mOutMsgs.Add( e.Data );
                    mErrMsgs.Add( e.Data );
                }
                // On standard error only an "[error]" prefix yields a plain error. Any other line,
                // including one with no prefix, is counted as fatal.
                if ( line.StartsWith( "[fatal error]" ) )
                {
                    mFatalErrorsOccured = true;
                }
                else if ( line.StartsWith( "[error]" ) )
                {
                    mErrorsOccured = true;
                }
                else 
                {
                    mFatalErrorsOccured = true;
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        ////  OutputDataReceived, executed on process thread
        //////////////////////////////////////////////////////////////////////////
        private void p_OutputDataReceived( object sender, DataReceivedEventArgs e )
        {
            // Standard output lines are sorted by prefix. Only fatal and error lines also go to
            // mErrMsgs, while warnings and plain lines go only to mOutMsgs.
            if ( !string.IsNullOrEmpty( e.Data ) )
            {
                string line = e.Data.Trim().ToLower();
                lock ( mOutMsgs )
                {
                    if ( line.StartsWith( "[warning]" ) )
                    {
                        mWarningsOccured = true;
                        mOutMsgs.Add( e.Data );
                    }
                    else if ( line.StartsWith( "[fatal error]" ) )
                    {
                        mFatalErrorsOccured = true;
                        mOutMsgs.Add( e.Data );
                        mErrMsgs.Add( e.Data );
                    }
                    else if ( line.StartsWith( "[error]" ) )
                    {
                        mErrorsOccured = true;
                        mOutMsgs.Add( e.Data );
                        mErrMsgs.Add( e.Data );
                    }
                    else 
                    {
                        mOutMsgs.Add( e.Data );
                    }
                }
            }
        }

        //////////////////////////////////////////////////////////////////////////
        ////  Process Exited
        //////////////////////////////////////////////////////////////////////////
        private void p_Exited( object sender, EventArgs e )
        {
            // The exit code is stored before mProcessExited is set, so Call sees it once its wait
            // ends. A non-zero code counts as an error even when no "[error]" line was printed.
            mExitCode = mPInit.ExitCode;
            if ( mExitCode != 0 )
            {
                mErrorsOccured = true;
            }
            mProcessExited = true;
        }

        #endregion

        #region IToolCall Members

        /// <summary>
        /// Reads args by position: [0] follows INITIAL_PARAM_PRJNAME, [1] INITIAL_PARAM_LOGFILE,
        /// [2] INITIAL_PARAM_MECU, [3] INITIAL_PARAM_OUTFOLDER and [4] INITIAL_PARAM_IMC. Each case
        /// indexes only the positions it uses. The result stays Success unless an error, fatal
        /// error, warning, missing input or exception changes it.
        /// </summary>
        public ReturnType Call( ECUType type, string[] ecuexs, params string[] args )
        {
            ReturnType rt = ReturnType.Success;
            // The executable is resolved again on every call, replacing the path found by
            // Initialize.
            mToolPath = ToolFactory.FindToolExe( mPath, Resources.INITIAL_EXE );
            mECUType = type;
            
            switch ( type )
            {
                case ECUType.Single:
                    {
                        string dbc = string.Empty;
                        string frtp = string.Empty;
                        // Each input is sorted with Helper.IsFrTpFile, and the last input of each
                        // kind wins. Example: for {"a.dbc", "b.xml"} with only b.xml judged FrTp,
                        // dbc is "a.dbc" and frtp is "b.xml".
                        foreach ( string ex in ecuexs )
                        {
                            if ( !Helper.IsFrTpFile( ex, ecuexs.Length ) )
                            {
                                dbc = ex;
                            }
                            else
                            {
                                frtp = ex;
                            }
                        }
                        // An empty input array marks the result Error, and the base arguments are
                        // not built for it.
                        if ( ecuexs.Length > 0 )
                        {
                            mArgs = Resources.INITIAL_PARAM_PRJNAME + " \"" + args[ 0 ] + "\" "
                                + Resources.INITIAL_PARAM_OUTFOLDER + " \"" + args[ 3 ] + "\" "
                                + Resources.INITIAL_PARAM_LOGFILE + " \"" + args[ 1 ] + "\"";
                        }
                        else
                        {
                            rt = ReturnType.Error;
                        }
                        if ( !string.IsNullOrEmpty( frtp ) )
                        {
                            // Square brackets group the database with its FrTp file, giving for
                            // the example above: [ "a.dbc" "b.xml" ].
                            mArgs += " [\"" + dbc + "\"" + " \"" + frtp + "\"]";
                        }
                        else
                        {
                            mArgs += " \"" + dbc + "\"";
                        }
                    }
                    break;
                case ECUType.Multiple:
                    {
                        // Multiple mode takes no project name. It passes args[2] after
                        // INITIAL_PARAM_MECU and ends with the merge switch.
                        mArgs = Resources.INITIAL_PARAM_LOGFILE + " \"" + args[ 1 ] + "\" "
                            + Resources.INITIAL_PARAM_OUTFOLDER + " \"" + args[ 3 ] + "\" "
                            + Resources.INITIAL_PARAM_MECU + " \"" + args[ 2 ] + "\" " + Resources.INITIAL_PARAM_MERGE;
                    }
                    break;
                case ECUType.MultipleConfig:
                    {
                        mArgs = Resources.INITIAL_PARAM_PRJNAME + " \"" + args[ 0 ] + "\" "
                            + Resources.INITIAL_PARAM_LOGFILE + " \"" + args[ 1 ] + "\" "
                            + Resources.INITIAL_PARAM_OUTFOLDER + " \"" + args[ 3 ] + "\" "
                            + Resources.INITIAL_PARAM_IMC + " \"" + args[ 4 ] + "\" "
                            + Resources.INITIAL_PARAM_MERGE;
                        // Each stored pair is appended after a single space, in list order.
                        StringBuilder sb = new StringBuilder( mArgs );
                        foreach ( string frtppair in mFrTpPairs )
                        {
                            sb.Append( " " );
                            sb.Append( frtppair );
                        }
                        mArgs = sb.ToString();
                    }
                    break;
                case ECUType.None:
                    break;
            }

            // Both a tool path and arguments are required; if either is missing, the exe-not-found
            // message is logged and Error is returned.
            if ( !string.IsNullOrEmpty( mToolPath ) && !string.IsNullOrEmpty( mArgs ) )
            {
                try
                {
                    IDataModel model = Project.Instance;
                    // Adds a legacy AUTOSAR switch only when the project's legacy version string
                    // equals one of the two constants; any other value adds nothing.
                    if ( !string.IsNullOrEmpty ( model.Input.LegacyASRVersion ) && model.Input.LegacyASRVersion.Equals ( ToolDBC2SysDescr.ASR_3_2_1 ) )
                    {
                           mArgs += " -a 3.2.1";
                    }
                    else if ( !string.IsNullOrEmpty( model.Input.LegacyASRVersion ) && model.Input.LegacyASRVersion.Equals( ToolDBC2SysDescr.ASR_3_2_2 ) )
                    {
                        mArgs += " -a 3.2.2";
                    }

                    // Requires both the project check and a tool version of at least 2.5.
                    if ( Helper.IsCfg5() && SupportsCfg5 )
                    {
                        mArgs += " -cfg5";
                    }

                    // The -fbl switch needs three things: the FBL_Fr package type, a package that
                    // reports IsEvlelixSIP, and a tool file version of at least 2.14, read here
                    // directly from the executable.
                    if ( model.Environment.SIPType == SIPType.FBL_Fr )
                    {
                        SIP sip = new SIP( "", model.Folders.SIPFullPath );
                        if ( sip.IsEvlelixSIP )
                        {
                            FileVersionInfo fv = FileVersionInfo.GetVersionInfo( mToolPath );
                            if (    fv.FileMajorPart > 2
                                 || ( fv.FileMajorPart == 2 && fv.FileMinorPart >= 14 ) )
                            {
                                mArgs += " -fbl";
                            }
                        }
                    }

                    // Flags and lists are cleared before StartProcess, because the handlers begin
                    // writing as soon as the process starts and would otherwise mix in lines from
                    // the previous run.
                    mProcessExited = false;
                    mWarningsOccured = false;
                    mFatalErrorsOccured = false;
                    mErrorsOccured = false;
                    mErrMsgs.Clear();
                    mOutMsgs.Clear();
                    StartProcess( mToolPath, mArgs );

                    // Busy-waits in 20 ms steps until the Exited event fires, with no timeout: a
                    // tool that never ends blocks this thread for good. Output events may still
                    // arrive after Exited, so WaitForExit then drains the redirected streams.
                    while ( !mProcessExited )
                    {
                        Thread.Sleep( 20 );
                    }
                    mPInit.WaitForExit();

                    // Precedence is fatal error, then error, then warning.
                    if ( mFatalErrorsOccured )
                    {
                        rt = ReturnType.FatalError;
                    }
                    else if ( mErrorsOccured )
                    {
                        rt = ReturnType.Error;
                    }
                    else if ( mWarningsOccured )
                    {
                        rt = ReturnType.Warning;
                    }
                }
                catch ( Exception ex )
                {
                    // Exceptions from project access or from starting the process are logged and
                    // reported as Error instead of being thrown to the caller.
                    Helper.LogException( ex );
                    rt = ReturnType.Error;
                }
            }
            else
            {
                Logger.Instance.LogMessage( LogMessages.LOG_EXE_NOT_FOUND );
                rt = ReturnType.Error;
            }
            return rt;
        }

        /// <summary>
        /// Reports the state left by the last Call. Before any Call, the path comes from
        /// Initialize, the arguments are null and the exit code is 0.
        /// </summary>
        public void LogSequence()
        {
            Logger.Instance.LogMessage( Resources.USED_EXE + mToolPath );
            Logger.Instance.LogMessage( Resources.USED_ECU_TYPE + mECUType );
            Logger.Instance.LogMessage( Resources.USED_ARGS + mArgs );
            Logger.Instance.LogMessage( Resources.LOG_EXIT_CODE + mExitCode );
            Logger.Instance.LogMessage( LogMessages.LOG_SEPARATOR_SHORT );
            Logger.Instance.LogMessage( Resources.LOG_OUT_MSG );
            // mOutMsgs contains every captured line, so error lines appear here and again in the
            // error section below.
            foreach ( string line in mOutMsgs )
            {
                Logger.Instance.LogMessage( line );
            }
            // The error section is written only when at least one error or fatal line was
            // captured.
            if ( mErrMsgs.Count > 0 )
            {
                Logger.Instance.LogMessage( LogMessages.LOG_SEPARATOR_SHORT );
                Logger.Instance.LogMessage( Resources.LOG_ERR_MSG );
                foreach ( string line in mErrMsgs )
                {
                    Logger.Instance.LogMessage( line );
                }
            }
        }

        /// <summary>
        /// Stores the caller's list reference rather than a copy, so later changes to that list
        /// show up in the next MultipleConfig Call.
        /// </summary>
        internal void SetFrTpPairs( List<string> frtpPairs )
        {
            mFrTpPairs = frtpPairs;
        }
        #endregion
    }
}
