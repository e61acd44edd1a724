/*
 * Turns a parsed Arguments object into flags and path strings by testing which keys exist in its
 * Parameters dictionary, then checks that the chosen combination is allowed. Everything is decided
 * in the constructor: it reads each key once, calls PerformChecks, and the properties only return
 * the stored results. Empty arguments skip both steps, so IsEmpty is the only flag set,
 * ContainsError stays false and every path stays null.
 */
namespace DVProjectAssistant.Misc
{
    public class ArgumentsInterpreter
    {
        #region Private Fields

        private bool mHelpRequest;
        private bool mIsEmpty;
        /// <summary>
        /// Written only by PerformChecks, which may assign it several times; the last assignment
        /// reached decides the result.
        /// </summary>
        private bool mContainsError;
        
        private bool mNewPrj;
        private bool mUpdatePrj;
        private bool mEditPrj;
        private bool mRegCOM;
        private bool mUnregCOM;
        private bool mLaunchMiniApp;

        private string mPathPrjFolder;
        private string mPathDEV;
        private string mPathCFGPro;
        private string mPathGENy;
        private string mPathDEVWs;
        private string mPathPrjFile;
        private string mPathSip;
        private bool mSupportRequest;

        #endregion // Private Fields

        #region Constructor

        public ArgumentsInterpreter(Arguments args)
        {
            if (!args.IsEmpty)
            {
                mHelpRequest = args.Parameters.ContainsKey("?");

                // Switch keys are tested for presence only, so a switch such as n counts as given
                // whatever value is stored under it.
                mNewPrj = args.Parameters.ContainsKey("n");
                mUpdatePrj = args.Parameters.ContainsKey("u");
                mEditPrj = args.Parameters.ContainsKey("e");
                mRegCOM = args.Parameters.ContainsKey("register");
                mUnregCOM = args.Parameters.ContainsKey("unregister");
                mLaunchMiniApp = args.Parameters.ContainsKey("a");

                // An absent key yields null; a key stored with an empty string keeps that empty
                // string, which PerformChecks treats the same as absent through IsNullOrEmpty.
                mPathPrjFolder = args.Parameters.ContainsKey("f") ? args.Parameters["f"] : null;
                mPathDEV = args.Parameters.ContainsKey("d") ? args.Parameters["d"] : null;
                mPathCFGPro = args.Parameters.ContainsKey("c") ? args.Parameters["c"] : null;
                mPathGENy = args.Parameters.ContainsKey("g") ? args.Parameters["g"] : null;
                mPathDEVWs = args.Parameters.ContainsKey("w") ? args.Parameters["w"] : null;

                mPathPrjFile = args.Parameters.ContainsKey("p") ? args.Parameters["p"] : null;
                mPathSip = args.Parameters.ContainsKey("s") ? args.Parameters["s"] : null;
                mSupportRequest = args.Parameters.ContainsKey("i");

                // Ok, got all our params, let's do a sanity check
                PerformChecks();
            }
            else
            {
                // Set only on this path; a non-empty Arguments leaves it false even when none of
                // the known keys is present.
                mIsEmpty = true;
            }
        }

        #endregion // Constructor

        #region Public Properties

        public bool HelpRequest
        {
            get { return mHelpRequest; }
        }

        public bool IsEmpty
        {
            get { return mIsEmpty; }
        }

        public bool ContainsError
        {
            get { return mContainsError; }
        }
        
        public bool NewProject
        {
            get { return mNewPrj; }
        }

        public bool UpdateProject
        {
            get { return mUpdatePrj; }
        }

        public bool EditProject
        {
            get { return mEditPrj; }
        }

        public bool RegisterCOM
        {
            get { return mRegCOM; }
        }

        public bool UnregisterCOM
        {
            get { return mUnregCOM; }
        }

        public bool LaunchMiniApp
        {
            get { return mLaunchMiniApp; }
        }

        public string PathProjectFolder
        {
            get { return mPathPrjFolder; }
        }

        public string PathDEV
        {
            get { return mPathDEV; }
        }

        public string PathCFGPro
        {
            get { return mPathCFGPro; }
        }

        public string PathGENy
        {
            get { return mPathGENy; }
        }

        public string PathDEVWs
        {
            get { return mPathDEVWs; }
        }

        public string PathProjectFile
        {
            get { return mPathPrjFile; }
        }

        public string PathSIP
        {
            get { return mPathSip; }
        }

        public bool SupportRequest
        {
            get { return mSupportRequest; }
        }
        
        #endregion // Public Properties

        #region Private Methods

        /// <summary>
        /// With none of n, u and e given, no rule applies, so switches such as register, unregister
        /// or a alone never set ContainsError.
        /// </summary>
        private void PerformChecks()
        {
            // -n, -u and -e are exclusive
            if ((mNewPrj && mUpdatePrj)
                || (mNewPrj && mEditPrj)
                || (mEditPrj && mUpdatePrj))
            {
                // Any two of the three set an error, and so do all three, since that case also
                // contains each pair.
                mContainsError = true;
            }
            else
            {
                // Only a project file path conflicts with n; the folder and tool paths are allowed
                // alongside it.
                if (mNewPrj)
                {
                    // -n and -p
                    if (!string.IsNullOrEmpty(mPathPrjFile))
                    {
                        mContainsError = true;
                    }
                }
                else if (mUpdatePrj || mEditPrj)
                {
                    // -u or -e and no -p
                    mContainsError = string.IsNullOrEmpty(mPathPrjFile);

                    // This overwrites the value just assigned, which is always false whenever this
                    // block runs; for example -u -p x.prj ends with ContainsError true only if
                    // x.prj does not exist on disk.
                    if (!string.IsNullOrEmpty(mPathPrjFile))
                    {
                        // -u and path to project doesn't exist
                        mContainsError = !System.IO.File.Exists(mPathPrjFile);
                    }

                    // -u or -e together with -f -d -c -g -w
                    if (!string.IsNullOrEmpty(mPathPrjFolder)
                        && !string.IsNullOrEmpty(mPathDEV)
                        && !string.IsNullOrEmpty(mPathCFGPro)
                        && !string.IsNullOrEmpty(mPathGENy)
                        && !string.IsNullOrEmpty(mPathDEVWs))
                    {
                        // Runs last, so it can only add an error, never clear one; the error needs
                        // all five paths together, and passing four of them leaves the earlier
                        // result unchanged.
                        mContainsError = true;
                    }
                }
            }
        }

        #endregion // Private Methods
    }
}
