/*
 * Holds the whole project configuration as one shared object that is created on first use, split
 * into sections of related settings. Project owns one object per section, builds all of them in
 * its private constructor, and ResetProject swaps in a fresh set. Many section setters store a
 * value only when it differs from the current one and then raise a typed change event that carries
 * the new value, so listeners react only to real edits. Some properties store without any event,
 * and the write-only LastEntry properties raise an event without storing anything. Every event
 * goes through an On method that skips the call when nobody has subscribed.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace DVProjectAssistant
{
    namespace DataModel
    {
        /// <summary>
        /// Can only be constructed inside this class, so callers reach the data through the static
        /// Instance property. The eight section objects are the state, and each section raises its
        /// own change events.
        /// </summary>
        public class Project : IDataModel
        {
            /// <summary>
            /// Stays null until Instance is first read. ResetProject overwrites it, so a reference
            /// a caller took earlier keeps pointing at the old object and its old sections.
            /// </summary>
            private static Project instance;

            /// <summary>
            /// The constructor fills each section field, so the getters return a usable object
            /// unless a caller later assigns null or another implementation through a setter.
            /// </summary>
            private ISecGeneral mGeneral;
            private ISecEnvironment mEnv;
            private ISecFolders mFolders;
            private ISecTools mTools;
            private ISecInput mInput;
            private ISecAdditional mAdditional;
            private ISecReferences mReferences;
            private ISecCfg5ProjectFileEntries mCfg5ProjectFileEntries;

            /// <summary>
            /// Has no initializer and no event, so it reads null until assigned. It is independent
            /// of SecGeneral.Version; setting one leaves the other unchanged.
            /// </summary>
            private string mVersion;

            /// <summary>
            /// Builds each section from its field initializers alone. For example, References
            /// starts with CreateNew true, Additional with CreateDaVinciWorkspace true, and Input
            /// with empty arrays rather than null.
            /// </summary>
            private Project()
            {
                this.mGeneral = new SecGeneral();
                this.mEnv = new SecEnvironment();
                this.mFolders = new SecFolders();
                this.mTools = new SecTools();
                this.mInput = new SecInput();
                this.mAdditional = new SecAdditional();
                this.mReferences = new SecReferences();
                this.mCfg5ProjectFileEntries = new SecCfg5ProjectFileEntries();
            }

            /// <summary>
            /// The section setters replace the whole object. Handlers attached to the previous
            /// section object stay on that object, and this class does not move them to the
            /// replacement.
            /// </summary>
            public ISecGeneral General
            {
                get { return this.mGeneral; }
                set { this.mGeneral = value; }
            }

            public ISecEnvironment Environment
            {
                get { return this.mEnv; }
                set { this.mEnv = value; }
            }

            public ISecFolders Folders
            {
                get { return this.mFolders; }
                set { this.mFolders = value; }
            }

            public ISecTools Tools
            {
                get { return this.mTools; }
                set { this.mTools = value; }
            }

            public ISecInput Input
            {
                get { return this.mInput; }
                set { this.mInput = value; }
            }

            public ISecAdditional Additional
            {
                get { return this.mAdditional; }
                set { this.mAdditional = value; }
            }

            public ISecReferences References
            {
                get { return this.mReferences; }
                set { this.mReferences = value; }
            }

            /// <summary>
            /// Typed as IDataModel, so callers see only the interface members. The first read
            /// creates the object; for example, two reads in a row with no reset in between return
            /// the same object.
            /// </summary>
            public static IDataModel Instance
            {
                get
                {
                    // The null test is what makes creation lazy. After ResetProject, the field is
                    // already non-null again, so the next read returns the fresh object directly.
                    if (instance == null)
                    {
                        instance = new Project();
                    }

                    return instance;
                }
            }

            public ISecCfg5ProjectFileEntries Cfg5ProjectFileEntries
            {
                get { return this.mCfg5ProjectFileEntries; }
                set { this.mCfg5ProjectFileEntries = value; }
            }

            /// <summary>
            /// A plain stored string with no comparison and no event. Assigning null is accepted
            /// here, unlike the guarded section setters.
            /// </summary>
            public string Version
            {
                get { return this.mVersion; }
                set { this.mVersion = value; }
            }

            /// <summary>
            /// Replaces the shared object with a new one whose sections all hold their initial
            /// values. Subscriptions made on the old sections do not carry over, so listeners must
            /// attach again to the sections of the new Instance.
            /// </summary>
            public static void ResetProject()
            {
                instance = new Project();
            }

            #region "Settings"

            #region General Settings

            /// <summary>
            /// Holds four text settings. Each setter ignores null and unchanged values, and raises
            /// the matching event only after the field has been updated.
            /// </summary>
            public class SecGeneral : ISecGeneral
            {
                private string mName;
                private string mVersion;
                private string mAuthor;
                private string mDescription;

                /// <summary>
                /// Each of these four events gets the section as sender and a
                /// SettingChangedEventArgs holding the new string.
                /// </summary>
                public event StringSettingChangedHandler NameChanged;

                public event StringSettingChangedHandler AuthorChanged;

                public event StringSettingChangedHandler VersionChanged;

                public event StringSettingChangedHandler DescriptionChanged;

                /// <summary>
                /// Setter example: the current value is "A". Assigning "A" changes nothing and
                /// raises nothing. Assigning "a" stores it and raises NameChanged, because string
                /// Equals is case-sensitive. Assigning null is ignored, so Name cannot be set back
                /// to null once it holds text.
                /// </summary>
                public string Name
                {

                    get { return this.mName; }

                    set
                    {
                        // The null check comes first, so value.Equals is never called on null. The
                        // empty string is accepted and counts as a change when the current value
                        // differs from it.
                        if ((value != null) && !value.Equals(this.mName))
                        {
                            this.mName = value;

                            // The args are built after the assignment, so a handler that reads
                            // Name back sees the same new value that the args carry.
                            this.OnNameChanged(new SettingChangedEventArgs<string>(this.mName));
                        }
                    }

                }

                /// <summary>
                /// Follows the same store-then-raise rule as Name, but only for this section.
                /// Project.Version is a separate field with no event.
                /// </summary>
                public string Version
                {

                    get { return this.mVersion; }

                    set
                    {
                        if ((value != null) && !value.Equals(this.mVersion))
                        {
                            this.mVersion = value;

                            this.OnVersionChanged(new SettingChangedEventArgs<string>(this.mVersion));
                        }
                    }

                }

                public string Author
                {

                    get { return this.mAuthor; }

                    set
                    {
                        if ((value != null) && !value.Equals(this.mAuthor))
                        {
                            this.mAuthor = value;

                            this.OnAuthorChanged(new SettingChangedEventArgs<string>(this.mAuthor));
                        }
                    }

                }

                public string Description
                {

                    get { return this.mDescription; }

                    set
                    {
                        if ((value != null) && !value.Equals(this.mDescription))
                        {
                            this.mDescription = value;

                            this.OnDescriptionChanged(new SettingChangedEventArgs<string>(this.mDescription));
                        }
                    }

                }

                /// <summary>
                /// Virtual, so a derived section can add behaviour before or after notifying
                /// listeners. The null check skips the call when no handler is attached. Handlers
                /// run synchronously in the order they subscribed.
                /// </summary>
                protected virtual void OnNameChanged(SettingChangedEventArgs<string> e)
                {

                    if (NameChanged != null)
                    {
                        this.NameChanged(this, e);
                    }

                }

                protected virtual void OnAuthorChanged(SettingChangedEventArgs<string> e)
                {

                    if (AuthorChanged != null)
                    {
                        AuthorChanged(this, e);
                    }

                }

                protected virtual void OnVersionChanged(SettingChangedEventArgs<string> e)
                {

                    if (VersionChanged != null)
                    {
                        VersionChanged(this, e);
                    }

                }

                protected virtual void OnDescriptionChanged(SettingChangedEventArgs<string> e)
                {

                    if (DescriptionChanged != null)
                    {
                        DescriptionChanged(this, e);
                    }

                }
            }

            #endregion

            #region Environment Settings

            /// <summary>
            /// Holds the target platform settings. Controller, Derivative, Compiler and
            /// ConsiderSIPAsFBL raise events on a real change, while SIPType is stored silently.
            /// </summary>
            public class SecEnvironment : ISecEnvironment
            {
                private string mController;
                private string mDerivative;
                private string mCompiler;
                /// <summary>
                /// Has no change event. Listeners that depend on it must read it again after other
                /// notifications rather than wait for a signal.
                /// </summary>
                private SIPType mSIPType;
                private bool mConsiderSIPAsFBL;

                public event StringSettingChangedHandler ControllerChanged;

                public event StringSettingChangedHandler CompilerChanged;

                public event StringSettingChangedHandler DerivativeChanged;

                /// <summary>
                /// Uses the bool handler type, so subscribers receive a SettingChangedEventArgs
                /// holding a bool rather than a string.
                /// </summary>
                public event BoolSettingChangedHandler ConsiderSIPAsFBLChanged;

                public string Controller
                {
                    get { return this.mController; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mController))
                        {
                            this.mController = value;

                            this.OnControllerChanged(new SettingChangedEventArgs<string>(this.mController));
                        }
                    }
                }

                public string Derivative
                {
                    get { return this.mDerivative; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mDerivative))
                        {
                            this.mDerivative = value;

                            this.OnDerivativeChanged(new SettingChangedEventArgs<string>(this.mDerivative));
                        }
                    }
                }

                public string Compiler
                {
                    get { return this.mCompiler; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mCompiler))
                        {
                            this.mCompiler = value;

                            this.OnCompilerChanged(new SettingChangedEventArgs<string>(this.mCompiler));
                        }
                    }
                }

                /// <summary>
                /// Stores every assigned value without comparing it to the current one and without
                /// raising anything. It starts at the enum's default value.
                /// </summary>
                public SIPType SIPType
                {
                    get { return this.mSIPType; }
                    set
                    {
                        this.mSIPType = value;
                    }
                }

                /// <summary>
                /// Bool example: the value starts false. Assigning true stores it and raises
                /// ConsiderSIPAsFBLChanged with true. Assigning true again does nothing, and
                /// assigning false raises again with false.
                /// </summary>
                public bool ConsiderSIPAsFBL
                {
                    get { return this.mConsiderSIPAsFBL; }
                    set
                    {
                        if (!value.Equals(this.mConsiderSIPAsFBL))
                        {
                            this.mConsiderSIPAsFBL = value;

                            this.OnConsiderSIPAsFBLChanged(new SettingChangedEventArgs<bool>(this.mConsiderSIPAsFBL));
                        }
                    }
                }

                protected virtual void OnControllerChanged(SettingChangedEventArgs<string> e)
                {
                    if (ControllerChanged != null)
                    {
                        ControllerChanged(this, e);
                    }
                }

                protected virtual void OnCompilerChanged(SettingChangedEventArgs<string> e)
                {
                    if (CompilerChanged != null)
                    {
                        CompilerChanged(this, e);
                    }
                }

                protected virtual void OnDerivativeChanged(SettingChangedEventArgs<string> e)
                {
                    if (DerivativeChanged != null)
                    {
                        DerivativeChanged(this, e);
                    }
                }

                /// <summary>
                /// Like the other raisers it passes this section as sender, so one handler can
                /// serve several sections and still tell them apart.
                /// </summary>
                protected virtual void OnConsiderSIPAsFBLChanged(SettingChangedEventArgs<bool> e)
                {
                    if (ConsiderSIPAsFBLChanged != null)
                    {
                        ConsiderSIPAsFBLChanged(this, e);
                    }
                }
            }

            #endregion

            #region Folder Settings

            /// <summary>
            /// Holds folder paths for the project. Each path setter raises its own event on a real
            /// change. A change to SIP also sets the SIPUpdated flag, and SIPFullPath derives a
            /// normalised SIP directory from SIP on every read.
            /// </summary>
            public class SecFolders : ISecFolders
            {
                private string mECUC;
                private string mGenData;
                private string mSource;
                private string mSrvComps;
                private string mLogs;
                private string mSIP;
                private string mStartMenuFolder;

                /// <summary>
                /// These two, like mStartMenuFolder, are plain values without events. Setting
                /// GenData neither clears the invalid flag nor records an initial value; callers
                /// manage both themselves.
                /// </summary>
                private bool mGenDataInvalid;
                private string mGenDataInitial;
                /// <summary>
                /// Becomes true through OnSIPChanged after a SIP change, or through the SIPUpdated
                /// setter. Nothing in this class sets it back to false.
                /// </summary>
                private bool mSIPUpdate;

                public event StringSettingChangedHandler ECUCChanged;

                public event StringSettingChangedHandler GenDataChanged;

                public event StringSettingChangedHandler SourceChanged;

                public event StringSettingChangedHandler SrvCompsChanged;

                public event StringSettingChangedHandler LogsChanged;

                public event StringSettingChangedHandler SIPChanged;

                /// <summary>
                /// Raised only when SIPUpdated actually flips. Two SIP changes in a row with no
                /// reset in between therefore produce one SIPUpdatedChanged event but two
                /// SIPChanged events.
                /// </summary>
                public event BoolSettingChangedHandler SIPUpdatedChanged;

                public string ECUC
                {
                    get { return this.mECUC; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mECUC))
                        {
                            this.mECUC = value;

                            this.OnECUCChanged(new SettingChangedEventArgs<string>(this.mECUC));
                        }
                    }
                }

                /// <summary>
                /// Same guarded pattern as the other paths. Assigning the same string again raises
                /// nothing, and null is ignored.
                /// </summary>
                public string GenData
                {
                    get { return this.mGenData; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mGenData))
                        {
                            this.mGenData = value;

                            this.OnGenDataChanged(new SettingChangedEventArgs<string>(this.mGenData));
                        }
                    }
                }

                /// <summary>
                /// A plain flag with no event and no link to GenData in this class; whatever sets
                /// it must also clear it.
                /// </summary>
                public bool GenDataInvalid
                {
                    get { return this.mGenDataInvalid; }
                    set { this.mGenDataInvalid = value; }
                }

                public string GenDataInitial
                {
                    get { return this.mGenDataInitial; }
                    set { this.mGenDataInitial = value; }
                }

                public string Source
                {
                    get { return this.mSource; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mSource))
                        {
                            this.mSource = value;

                            this.OnSourceChanged(new SettingChangedEventArgs<string>(this.mSource));
                        }
                    }
                }

                public string SrvComps
                {
                    get { return this.mSrvComps; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mSrvComps))
                        {
                            this.mSrvComps = value;

                            this.OnSrvCompsChanged(new SettingChangedEventArgs<string>(this.mSrvComps));
                        }
                    }
                }

                public string Logs
                {
                    get { return this.mLogs; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mLogs))
                        {
                            this.mLogs = value;

                            this.OnLogsChanged(new SettingChangedEventArgs<string>(this.mLogs));
                        }
                    }
                }

                /// <summary>
                /// A real change starts a chain: the field is stored, SIPChanged handlers run, and
                /// then SIPUpdated is set to true, which may raise SIPUpdatedChanged.
                /// </summary>
                public string SIP
                {
                    get { return this.mSIP; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mSIP))
                        {
                            this.mSIP = value;

                            this.OnSIPChanged(new SettingChangedEventArgs<string>(this.mSIP));
                        }
                    }
                }

                /// <summary>
                /// A plain value without an event. The getter reads the field without the this
                /// prefix, but it returns the same field as the setter writes.
                /// </summary>
                public string StartMenuFolder
                {
                    get { return mStartMenuFolder; }
                    set { this.mStartMenuFolder = value; }
                }

                /// <summary>
                /// Example: the value is false and SIP changes while it has subscribers.
                /// OnSIPChanged sets this to true, which raises SIPUpdatedChanged with true. Later
                /// SIP changes leave it true and raise nothing here until a caller assigns false.
                /// </summary>
                public bool SIPUpdated
                {
                    get { return this.mSIPUpdate; }
                    set
                    {
                        if (!value.Equals(this.mSIPUpdate))
                        {
                            this.mSIPUpdate = value;

                            this.OnSIPUpdateChanged(new SettingChangedEventArgs<bool>(this.mSIPUpdate));
                        }
                    }
                }

                /// <summary>
                /// Computed on every read and never cached, so it always reflects the current SIP
                /// value and the current result of the helper calls.
                /// </summary>
                public string SIPFullPath
                {
                    get
                    {
                        // The first step resolves the raw SIP setting. If it yields null or the
                        // empty string, that result is returned as it is, without the later steps.
                        string sipPath = Misc.Helper.ResolvePath(this.SIP);

                        if (!string.IsNullOrEmpty(sipPath))
                        {
                            // The result of the first resolution is passed through ResolvePath a
                            // second time before the root check runs on it.
                            sipPath = Misc.Helper.ResolvePath(sipPath);

                            // The resolved path points to SIP/1.x/... We need to manipulate it and shift one level up
                            if (Misc.SIP.IsDirSIPRoot(sipPath))
                            {
                                // Runs only when IsDirSIPRoot accepts the resolved path. Otherwise
                                // the getter returns the twice-resolved path unchanged.
                                sipPath = Misc.SIP.GetDirSIPRoot(sipPath);
                            }
                        }

                        return sipPath;
                    }
                }

                protected virtual void OnECUCChanged(SettingChangedEventArgs<string> e)
                {
                    if (ECUCChanged != null)
                    {
                        ECUCChanged(this, e);
                    }
                }

                protected virtual void OnGenDataChanged(SettingChangedEventArgs<string> e)
                {
                    if (GenDataChanged != null)
                    {
                        GenDataChanged(this, e);
                    }
                }

                protected virtual void OnSourceChanged(SettingChangedEventArgs<string> e)
                {
                    if (SourceChanged != null)
                    {
                        SourceChanged(this, e);
                    }
                }

                protected virtual void OnSrvCompsChanged(SettingChangedEventArgs<string> e)
                {
                    if (SrvCompsChanged != null)
                    {
                        SrvCompsChanged(this, e);
                    }
                }

                protected virtual void OnLogsChanged(SettingChangedEventArgs<string> e)
                {
                    if (LogsChanged != null)
                    {
                        LogsChanged(this, e);
                    }
                }

                /// <summary>
                /// The order matters: SIPChanged handlers run first, and the flag is set only after
                /// they return. The flag is set inside the subscriber check, so with no SIPChanged
                /// handler attached, a SIP change leaves SIPUpdated as it was.
                /// </summary>
                protected virtual void OnSIPChanged(SettingChangedEventArgs<string> e)
                {
                    if (SIPChanged != null)
                    {
                        SIPChanged(this, e);

                        // Goes through the property setter rather than the field, so
                        // SIPUpdatedChanged fires when the flag flips from false to true. If a
                        // SIPChanged handler already set it to true, this assignment raises
                        // nothing.
                        this.SIPUpdated = true;
                    }
                }

                protected virtual void OnSIPUpdateChanged(SettingChangedEventArgs<bool> e)
                {
                    if (SIPUpdatedChanged != null)
                    {
                        SIPUpdatedChanged(this, e);
                    }
                }
            }

            #endregion

            /// <summary>
            /// Holds three tool path strings and an updated flag. Each path setter uses the same
            /// guarded rule of ignoring null and unchanged values and raising on a change.
            /// </summary>
            public class SecTools : ISecTools
            {
                private string mDEV;
                private string mCFG;
                private string mGENy;
                /// <summary>
                /// Changed only through ToolUpdated. Unlike SIP in SecFolders, none of the path
                /// setters in this class set it.
                /// </summary>
                private bool mToolUpdate;

                public event StringSettingChangedHandler DEVChanged;

                public event StringSettingChangedHandler CFGChanged;

                public event StringSettingChangedHandler GENyChanged;

                public event BoolSettingChangedHandler ToolUpdatedChanged;

                /// <summary>
                /// Example: DEV holds "x". Assigning "x" does nothing, assigning null does nothing,
                /// and assigning "y" stores it and raises DEVChanged with "y".
                /// </summary>
                public string DEV
                {
                    get { return this.mDEV; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mDEV))
                        {
                            this.mDEV = value;

                            this.OnDEVChanged(new SettingChangedEventArgs<string>(this.mDEV));
                        }
                    }
                }

                public string CFG
                {
                    get { return this.mCFG; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mCFG))
                        {
                            this.mCFG = value;

                            this.OnCFGChanged(new SettingChangedEventArgs<string>(this.mCFG));
                        }
                    }
                }

                public string GENy
                {
                    get { return this.mGENy; }
                    set
                    {
                        if ((value != null) && !value.Equals(this.mGENy))
                        {
                            this.mGENy = value;

                            this.OnGENyChanged(new SettingChangedEventArgs<string>(this.mGENy));
                        }
                    }
                }

                /// <summary>
                /// Raises ToolUpdatedChanged only when the value flips. Setting it to true twice
                /// gives one event.
                /// </summary>
                public bool ToolUpdated
                {
                    get { return this.mToolUpdate; }
                    set
                    {
                        if (!value.Equals(this.mToolUpdate))
                        {
                            this.mToolUpdate = value;

                            this.OnToolUpdatedChanged(new SettingChangedEventArgs<bool>(this.mToolUpdate));
                        }
                    }
                }

                protected virtual void OnDEVChanged(SettingChangedEventArgs<string> e)
                {
                    if (DEVChanged != null)
                    {
                        DEVChanged(this, e);
                    }
                }

                protected virtual void OnCFGChanged(SettingChangedEventArgs<string> e)
                {
                    if (CFGChanged != null)
                    {
                        CFGChanged(this, e);
                    }
                }

                protected virtual void OnGENyChanged(SettingChangedEventArgs<string> e)
                {
                    if (GENyChanged != null)
                    {
                        GENyChanged(this, e);
                    }
                }

                protected virtual void OnToolUpdatedChanged(SettingChangedEventArgs<bool> e)
                {
                    if (ToolUpdatedChanged != null)
                    {
                        ToolUpdatedChanged(this, e);
                    }
                }
            }

            #region Input Settings

            /// <summary>
            /// Holds the input files and ECU choices. The array settings start empty. Three groups
            /// behave differently: guarded setters raise only on a change, some setters raise on
            /// every assignment, and plain properties raise nothing. LockEvents silences only the
            /// SysDescs event.
            /// </summary>
            public class SecInput : ISecInput
            {
                /// <summary>
                /// The array fields start as empty arrays, so a getter returns a zero-length array
                /// rather than null until a setter without a null check assigns null.
                /// </summary>
                private string[] mECUEXs = new string[0];
                private string mMecu;
                private EcuType mEcuTypeValue;
                private bool mCreateNew;
                private string mMasterFile;
                private string[] mSysDescs = new string[0];
                private string[] mECUEXsToCreate = new string[0];
                private string[] mDBCs = new string[0];
                private string[] mFIBEXs = new string[0];
                private string mTemporaryDirectory;
                private string[] mLDFs = new string[0];
                private string mMergedSystemDescription;
                private string mMergedEcuExtract;
                private string mGeneratedExtractsFrTp;
                private string[] mGeneratedExtracts = new string[0];
                private string[] mDisplayFiles = new string[0];
                private string mTempSysDesc;
                private string mTempEcuEx;
                private string[] mExisingEcucFiles = new string[0];
                private string mExistingEcucPrjName;
                private string[] mExisingSystemFiles = new string[0];
                private string mExistingEcuExtractFile;
                private string mImc;
                /// <summary>
                /// A plain array without an event. Its setter accepts null, and after that the
                /// getter returns null.
                /// </summary>
                private string[] mAlreadyCopiedFiles = new string[0];
                private bool mCreateNewImc;
                private string[] mVSDEs = new string[0];

                /// <summary>
                /// A plain flag, false until assigned, with no event.
                /// </summary>
                private bool mEmptyInput;
                /// <summary>
                /// Created once and never replaced. The property exposes only a getter, so callers
                /// change its entries directly, and no event reports those changes.
                /// </summary>
                private System.Collections.Generic.Dictionary<string, string> mConvertedFilesMap = new System.Collections.Generic.Dictionary<string, string>();
                private string mLegacyASRVersion;

                /// <summary>
                /// The initial value comes from the application's resources rather than a literal.
                /// A later assignment of that same resource string is treated as no change.
                /// </summary>
                private string mPackageImport = Properties.Resources.ASR_PKG_IMPORT_VAL_DEFAULT_PKG;

                private string mExistingDpaFile;
                private bool mLegacyAssignmentLoaded;
                /// <summary>
                /// Checked only by the SysDescs setter. The other setters raise events whether or
                /// not it is set.
                /// </summary>
                private bool mLockEvents;

                public event StringListSettingChangedHandler ECUEXsChanged;

                public event StringSettingChangedHandler MecuChanged;

                public event EcuTypeChangedHandler EcuTypeValueChanged;

                public event BoolSettingChangedHandler CreateNewChanged;

                public event StringSettingChangedHandler MasterFileChanged;

                public event StringListSettingChangedHandler SysDescsChanged;

                public event StringListSettingChangedHandler ECUEXsToCreateChanged;

                public event StringListSettingChangedHandler DBCsChanged;

                public event StringListSettingChangedHandler FIBEXsChanged;

                public event StringListSettingChangedHandler LDFsChanged;

                public event StringListSettingChangedHandler DisplayFilesChanged;

                public event StringSettingChangedHandler TempSysDescChanged;

                public event StringSettingChangedHandler TempEUCEXChanged;

                public event StringListSettingChangedHandler ExistingEcucFilesChanged;

                public event StringSettingChangedHandler ExistingEcucPrjNameChanged;

                public event StringListSettingChangedHandler ExistingSystemFilesChanged;

                public event StringSettingChangedHandler ExistingEcuExtractFileChanged;

                public event StringSettingChangedHandler ImcChanged;

                public event BoolSettingChangedHandler CreateNewImcChanged;

                public event StringListSettingChangedHandler LastEntryDisplayInputFilesChanged;

                public event StringSettingChangedHandler LastEntryEcuInstanceChanged;

                public event EcuTypeChangedHandler LastEntryEcuTypeChanged;

                public event StringSettingChangedHandler LastEntryMecuChanged;

                public event StringSettingChangedHandler LastEntryImcChanged;

                public event StringSettingChangedHandler ExistingDpaFileChanged;

                public event StringListSettingChangedHandler VSDEsChanged;

                public event StringSettingChangedHandler PackageImportModeChanged;

                public event BoolSettingChangedHandler LegacyAssignmentLoadedChanged;

                /// <summary>
                /// Returns the same dictionary object on every read, so changes made through one
                /// reference are visible through all others.
                /// </summary>
                public System.Collections.Generic.Dictionary<string, string> ConvertedFilesMap
                {
                    get { return this.mConvertedFilesMap; }
                }

                /// <summary>
                /// A plain value with no comparison and no event. It is null until assigned.
                /// </summary>
                public string LegacyASRVersion
                {
                    get
                    {
                        return this.mLegacyASRVersion;
                    }
                    set
                    {
                        this.mLegacyASRVersion = value;
                    }
                }

                /// <summary>
                /// Ignores null. Otherwise it stores the new array and raises ECUEXsChanged with
                /// the same array object.
                /// </summary>
                public string[] ECUEXs
                {
                    get { return mECUEXs; }
                    set
                    {
                        // Equals on arrays compares references, not contents. A new array with the
                        // same file names still raises the event, while changing the stored array
                        // in place and assigning it back raises nothing.
                        if (value != null && !value.Equals(mECUEXs))
                        {
                            this.mECUEXs = value;

                            this.OnECUEXsChanged(new SettingChangedEventArgs<string[]>(this.mECUEXs));
                        }
                    }
                }

                public string Mecu
                {
                    get { return mMecu; }
                    set
                    {
                        if (value != null && !value.Equals(this.mMecu))
                        {
                            this.mMecu = value;

                            this.OnMecuChanged(new SettingChangedEventArgs<string>(this.mMecu));
                        }
                    }
                }

                /// <summary>
                /// Compares enum values with !=, so assigning the current type again raises
                /// nothing, and any different value, including the default, raises
                /// EcuTypeValueChanged.
                /// </summary>
                public EcuType EcuTypeValue
                {
                    get { return mEcuTypeValue; }
                    set
                    {
                        if (value != mEcuTypeValue)
                        {
                            this.mEcuTypeValue = value;

                            this.OnEcuTypeValueChanged(new SettingChangedEventArgs<EcuType>(this.mEcuTypeValue));
                        }
                    }
                }

                public bool CreateNew
                {
                    get { return mCreateNew; }
                    set
                    {
                        if (value != mCreateNew)
                        {
                            this.mCreateNew = value;

                            this.OnCreateNewChanged(new SettingChangedEventArgs<bool>(mCreateNew));
                        }
                    }
                }

                public string MasterFile
                {
                    get { return this.mMasterFile; }
                    set
                    {
                        if (value != null && !value.Equals(this.mMasterFile))
                        {
                            this.mMasterFile = value;

                            this.OnMasterFileChanged(new SettingChangedEventArgs<string>(this.mMasterFile));
                        }
                    }
                }

                /// <summary>
                /// A plain flag with no event. Setting it back to false does not replay SysDescs
                /// changes made while it was true.
                /// </summary>
                public bool LockEvents
                {
                    get { return mLockEvents; }
                    set { this.mLockEvents = value; }
                }

                /// <summary>
                /// The null and reference checks run first, and the new array is stored even while
                /// events are locked. Only the notification is skipped.
                /// </summary>
                public string[] SysDescs
                {
                    get { return this.mSysDescs; }
                    set
                    {
                        if (value != null && !value.Equals(mSysDescs))
                        {
                            this.mSysDescs = value;

                            // With LockEvents true, a SysDescs change is silent. Listeners that
                            // depend on this list must read it again after the lock is released.
                            if (!this.LockEvents)
                            {
                                this.OnSysDescsChanged(new SettingChangedEventArgs<string[]>(this.mSysDescs));
                            }
                        }
                    }
                }

                public string[] ECUEXsToCreate
                {
                    get { return this.mECUEXsToCreate; }
                    set
                    {
                        if (value != null && !value.Equals(this.mECUEXsToCreate))
                        {
                            this.mECUEXsToCreate = value;

                            this.OnECUEXsToCreateChanged(new SettingChangedEventArgs<string[]>(this.mECUEXsToCreate));
                        }
                    }
                }

                public string[] DBCs
                {
                    get { return this.mDBCs; }
                    set
                    {
                        if (value != null && !value.Equals(this.mDBCs))
                        {
                            this.mDBCs = value;

                            this.OnDBCsChanged(new SettingChangedEventArgs<string[]>(this.mDBCs));
                        }
                    }
                }

                public string[] FIBEXs
                {
                    get { return this.mFIBEXs; }
                    set
                    {
                        if (value != null && !value.Equals(this.mFIBEXs))
                        {
                            this.mFIBEXs = value;

                            this.OnFIBEXsChanged(new SettingChangedEventArgs<string[]>(this.mFIBEXs));
                        }
                    }
                }

                /// <summary>
                /// A plain path without a check or an event. It is null until assigned.
                /// </summary>
                public string TemporaryDirectory
                {
                    get { return this.mTemporaryDirectory; }
                    set { this.mTemporaryDirectory = value; }
                }

                public string[] LDFs
                {
                    get { return this.mLDFs; }
                    set
                    {
                        if (value != null && !value.Equals(this.mLDFs))
                        {
                            this.mLDFs = value;

                            this.OnLDFsChanged(new SettingChangedEventArgs<string[]>(this.mLDFs));
                        }
                    }
                }

                public string[] VSDEs
                {
                    get { return this.mVSDEs; }
                    set
                    {
                        if (value != null && !value.Equals(this.mVSDEs))
                        {
                            this.mVSDEs = value;

                            this.OnVSDEsChanged(new SettingChangedEventArgs<string[]>(this.mVSDEs));
                        }
                    }
                }

                /// <summary>
                /// A plain array with no guard, so null can be stored here. Its getter then returns
                /// null instead of the initial empty array.
                /// </summary>
                public string[] GeneratedExtracts
                {
                    get { return this.mGeneratedExtracts; }
                    set { this.mGeneratedExtracts = value; }
                }

                public string MergedSystemDescription
                {
                    get { return this.mMergedSystemDescription; }
                    set { this.mMergedSystemDescription = value; }
                }

                public string MergedEcuExtract
                {
                    get { return this.mMergedEcuExtract; }
                    set { this.mMergedEcuExtract = value; }
                }

                public string GeneratedExtractsFrTp
                {
                    get { return this.mGeneratedExtractsFrTp; }
                    set { this.mGeneratedExtractsFrTp = value; }
                }

                /// <summary>
                /// Has no null or equality check. Every assignment, including the same array again
                /// or null, stores the value and raises DisplayFilesChanged.
                /// </summary>
                public string[] DisplayFiles
                {
                    get { return this.mDisplayFiles; }
                    set
                    {
                        this.mDisplayFiles = value;

                        this.OnDisplayFilesChanged(new SettingChangedEventArgs<string[]>(this.mDisplayFiles));
                    }
                }

                /// <summary>
                /// Raises on every assignment, even when the value is unchanged or null, unlike the
                /// guarded string setters above.
                /// </summary>
                public string TempSysDesc
                {
                    get { return this.mTempSysDesc; }
                    set
                    {
                        this.mTempSysDesc = value;

                        this.OnTempSysDescChanged(new SettingChangedEventArgs<string>(this.mTempSysDesc));
                    }
                }

                public string TempECUEX
                {
                    get { return this.mTempEcuEx; }
                    set
                    {
                        this.mTempEcuEx = value;

                        this.OnTempECUEXChanged(new SettingChangedEventArgs<string>(this.mTempEcuEx));
                    }
                }

                /// <summary>
                /// Stores and raises unconditionally, like DisplayFiles. Handlers can therefore
                /// receive null or a repeat of the current array.
                /// </summary>
                public string[] ExistingEcucFiles
                {
                    get { return mExisingEcucFiles; }
                    set
                    {
                        mExisingEcucFiles = value;

                        this.OnExistingEcucFilesChanged(new SettingChangedEventArgs<string[]>(this.mExisingEcucFiles));
                    }
                }

                public string ExistingEcucPrjName
                {
                    get { return mExistingEcucPrjName; }
                    set
                    {
                        this.mExistingEcucPrjName = value;

                        this.OnExistingEcucPrjNameChanged(new SettingChangedEventArgs<string>(this.mExistingEcucPrjName));
                    }
                }

                public string[] ExistingSystemFiles
                {
                    get { return this.mExisingSystemFiles; }
                    set
                    {
                        this.mExisingSystemFiles = value;

                        this.OnExistingSystemFilesChanged(new SettingChangedEventArgs<string[]>(this.mExisingSystemFiles));
                    }
                }

                public string ExistingEcuExtractFile
                {
                    get { return this.mExistingEcuExtractFile; }
                    set
                    {
                        this.mExistingEcuExtractFile = value;

                        this.OnExistingEcuExtractFileChanged(new SettingChangedEventArgs<string>(this.mExistingEcuExtractFile));
                    }
                }

                public string ExistingDpaFile
                {
                    get { return this.mExistingDpaFile; }
                    set
                    {
                        this.mExistingDpaFile = value;

                        this.OnExistingDpaFileChanged(new SettingChangedEventArgs<string>(this.mExistingDpaFile));
                    }
                }

                /// <summary>
                /// A plain array without an event. It starts empty and accepts null.
                /// </summary>
                public string[] AlreadyCopiedFiles
                {
                    get { return this.mAlreadyCopiedFiles; }
                    set { this.mAlreadyCopiedFiles = value; }
                }

                /// <summary>
                /// Guarded like Mecu: null and equal strings are ignored. The raiser is private, so
                /// derived classes cannot override how ImcChanged is raised.
                /// </summary>
                public string Imc
                {
                    get { return this.mImc; }
                    set
                    {
                        if (value != null && !value.Equals(this.mImc))
                        {
                            this.mImc = value;

                            this.OnImcChanged(new SettingChangedEventArgs<string>(this.mImc));
                        }
                    }
                }

                /// <summary>
                /// Compares bools directly and raises CreateNewImcChanged only on a flip, starting
                /// from false.
                /// </summary>
                public bool CreateNewImc
                {
                    get { return mCreateNewImc; }
                    set
                    {
                        if (value != mCreateNewImc)
                        {
                            this.mCreateNewImc = value;

                            this.OnCreateNewImcChanged(new SettingChangedEventArgs<bool>(mCreateNewImc));
                        }
                    }
                }

                /// <summary>
                /// Write-only with no backing field. Each assignment only forwards the value, which
                /// may be null or a repeat, to LastEntryDisplayInputFilesChanged, so the property
                /// works as a notification and stores nothing.
                /// </summary>
                public string[] LastEntryDisplayInputFiles
                {
                    set
                    {
                        this.OnLastEntryDisplayInputFilesChanged(new SettingChangedEventArgs<string[]>(value));
                    }
                }

                public string LastEntryEcuInstance
                {
                    set
                    {
                        this.OnLastEntryEcuInstanceChanged(new SettingChangedEventArgs<string>(value));
                    }
                }

                public EcuType LastEntryEcuType
                {
                    set
                    {
                        this.OnLastEntryEcuTypeValueChanged(new SettingChangedEventArgs<EcuType>(value));
                    }
                }

                public string LastEntryMecu
                {
                    set
                    {
                        this.OnLastEntryMecuChanged(new SettingChangedEventArgs<string>(value));
                    }
                }

                public string LastEntryImc
                {
                    set
                    {
                        this.OnLastEntryImcChanged(new SettingChangedEventArgs<string>(value));
                    }
                }

                /// <summary>
                /// A plain flag without an event, false until set.
                /// </summary>
                public bool EmptyInput
                {
                    get { return mEmptyInput; }
                    set { mEmptyInput = value; }
                }

                /// <summary>
                /// Ignores null and the current value. A real change stores the string and raises
                /// PackageImportModeChanged.
                /// </summary>
                public string PackageImportMode
                {
                    get { return this.mPackageImport; }
                    set
                    {
                        if (value != null && !value.Equals(this.mPackageImport))
                        {
                            this.mPackageImport = value;

                            // Passes value rather than the field, but the field was assigned just
                            // before, so both refer to the same string.
                            this.OnPackageImportModeChanged(new SettingChangedEventArgs<string>(value));
                        }
                    }
                }

                /// <summary>
                /// Raises LegacyAssignmentLoadedChanged only when the flag flips, with the new
                /// value in the args.
                /// </summary>
                public bool LegacyAssignmentLoaded
                {
                    get { return mLegacyAssignmentLoaded; }
                    set
                    {
                        if (!value.Equals(this.mLegacyAssignmentLoaded))
                        {
                            this.mLegacyAssignmentLoaded = value;

                            this.OnLegacyAssignmentLoadedChanged(new SettingChangedEventArgs<bool>(value));
                        }
                    }
                }

                protected virtual void OnECUEXsChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (ECUEXsChanged != null)
                    {
                        ECUEXsChanged(this, e);
                    }
                }

                protected virtual void OnMecuChanged(SettingChangedEventArgs<string> e)
                {
                    if (MecuChanged != null)
                    {
                        MecuChanged(this, e);
                    }
                }

                protected virtual void OnEcuTypeValueChanged(SettingChangedEventArgs<EcuType> e)
                {
                    if (EcuTypeValueChanged != null)
                    {
                        EcuTypeValueChanged(this, e);
                    }
                }

                protected virtual void OnCreateNewChanged(SettingChangedEventArgs<bool> e)
                {
                    if (CreateNewChanged != null)
                    {
                        CreateNewChanged(this, e);
                    }
                }

                protected virtual void OnMasterFileChanged(SettingChangedEventArgs<string> e)
                {
                    if (MasterFileChanged != null)
                    {
                        MasterFileChanged(this, e);
                    }
                }

                protected virtual void OnSysDescsChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (SysDescsChanged != null)
                    {
                        SysDescsChanged(this, e);
                    }
                }

                protected virtual void OnECUEXsToCreateChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (ECUEXsToCreateChanged != null)
                    {
                        ECUEXsToCreateChanged(this, e);
                    }
                }

                protected virtual void OnDBCsChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (DBCsChanged != null)
                    {
                        DBCsChanged(this, e);
                    }
                }

                protected virtual void OnFIBEXsChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (FIBEXsChanged != null)
                    {
                        FIBEXsChanged(this, e);
                    }
                }

                protected virtual void OnLDFsChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (LDFsChanged != null)
                    {
                        LDFsChanged(this, e);
                    }
                }

                protected virtual void OnVSDEsChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (VSDEsChanged != null)
                    {
                        VSDEsChanged(this, e);
                    }
                }

                protected virtual void OnDisplayFilesChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (DisplayFilesChanged != null)
                    {
                        DisplayFilesChanged(this, e);
                    }
                }

                protected virtual void OnTempSysDescChanged(SettingChangedEventArgs<string> e)
                {
                    if (TempSysDescChanged != null)
                    {
                        TempSysDescChanged(this, e);
                    }
                }

                /// <summary>
                /// Raises the event named TempEUCEXChanged, which is the one that listeners to
                /// TempECUEX must subscribe to.
                /// </summary>
                protected virtual void OnTempECUEXChanged(SettingChangedEventArgs<string> e)
                {
                    if (TempEUCEXChanged != null)
                    {
                        TempEUCEXChanged(this, e);
                    }
                }

                protected virtual void OnExistingEcucFilesChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (ExistingEcucFilesChanged != null)
                    {
                        ExistingEcucFilesChanged(this, e);
                    }
                }

                protected virtual void OnExistingEcucPrjNameChanged(SettingChangedEventArgs<string> e)
                {
                    if (ExistingEcucPrjNameChanged != null)
                    {
                        ExistingEcucPrjNameChanged(this, e);
                    }
                }

                protected virtual void OnExistingSystemFilesChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (ExistingSystemFilesChanged != null)
                    {
                        ExistingSystemFilesChanged(this, e);
                    }
                }

                protected virtual void OnExistingEcuExtractFileChanged(SettingChangedEventArgs<string> e)
                {
                    if (ExistingEcuExtractFileChanged != null)
                    {
                        ExistingEcuExtractFileChanged(this, e);
                    }
                }

                protected virtual void OnExistingDpaFileChanged(SettingChangedEventArgs<string> e)
                {
                    if (ExistingDpaFileChanged != null)
                    {
                        ExistingDpaFileChanged(this, e);
                    }
                }

                /// <summary>
                /// Private and non-virtual, unlike most raisers here, so a derived section cannot
                /// intercept the Imc notification.
                /// </summary>
                private void OnImcChanged(SettingChangedEventArgs<string> e)
                {
                    if (ImcChanged != null)
                    {
                        ImcChanged(this, e);
                    }
                }

                private void OnCreateNewImcChanged(SettingChangedEventArgs<bool> e)
                {
                    if (CreateNewImcChanged != null)
                    {
                        CreateNewImcChanged(this, e);
                    }
                }

                protected virtual void OnLastEntryDisplayInputFilesChanged(SettingChangedEventArgs<string[]> e)
                {
                    if (LastEntryDisplayInputFilesChanged != null)
                    {
                        LastEntryDisplayInputFilesChanged(this, e);
                    }
                }

                /// <summary>
                /// Also private, so the LastEntryEcuInstance notification cannot be overridden in a
                /// derived class.
                /// </summary>
                private void OnLastEntryEcuInstanceChanged(SettingChangedEventArgs<string> e)
                {
                    if (LastEntryEcuInstanceChanged != null)
                    {
                        LastEntryEcuInstanceChanged(this, e);
                    }
                }

                protected virtual void OnLastEntryEcuTypeValueChanged(SettingChangedEventArgs<EcuType> e)
                {
                    if (LastEntryEcuTypeChanged != null)
                    {
                        LastEntryEcuTypeChanged(this, e);
                    }
                }

                protected virtual void OnLastEntryMecuChanged(SettingChangedEventArgs<string> e)
                {
                    if (LastEntryMecuChanged != null)
                    {
                        LastEntryMecuChanged(this, e);
                    }
                }

                protected virtual void OnLastEntryImcChanged(SettingChangedEventArgs<string> e)
                {
                    if (LastEntryImcChanged != null)
                    {
                        LastEntryImcChanged(this, e);
                    }
                }

                protected virtual void OnPackageImportModeChanged(SettingChangedEventArgs<string> e)
                {
                    if (PackageImportModeChanged != null)
                    {
                        PackageImportModeChanged(this, e);
                    }
                }

                protected virtual void OnLegacyAssignmentLoadedChanged(SettingChangedEventArgs<bool> e)
                {
                    if (LegacyAssignmentLoadedChanged != null)
                    {
                        LegacyAssignmentLoadedChanged(this, e);
                    }
                }
            }

            #endregion

            #region Additional Settings

            /// <summary>
            /// Holds project creation options. Some setters raise an event on a real change, while
            /// SplitterMaster, SplittedFileMap, AppOpMode and OrderExtractsForGeneratingIdentities
            /// are plain values.
            /// </summary>
            public class SecAdditional : ISecAdditional
            {
                private bool mCreateStartmenuEntries;
                private bool mCreateDBCForFBL;
                private string mProjectFolder;
                private bool mCreateSplittedConfig;
                private string mSplitterMaster;
                /// <summary>
                /// Has no initializer, so SplittedFileMap returns null until a map is assigned.
                /// Callers must check for null before reading entries.
                /// </summary>
                private System.Collections.Generic.Dictionary<string, string[]> mSplittedFileMap;
                /// <summary>
                /// Starts true, so the first assignment of true raises nothing, and the first
                /// assignment of false raises CreateDvWsChanged.
                /// </summary>
                private bool mCreateDvWs = true;
                private bool mDaVinciWorkspaceExists;
                private OperationMode mAppOpMode;
                private bool mOrderExtractsForGeneratingIdentities;

                public event BoolSettingChangedHandler CreateStartmenuEntriesChanged;

                public event StringSettingChangedHandler ProjectFolderChanged;

                public event BoolSettingChangedHandler CreateDBCForFBLChanged;

                public event BoolSettingChangedHandler IsSplittedConfigChanged;

                public event BoolSettingChangedHandler CreateDvWsChanged;

                public event BoolSettingChangedHandler DaVinciWorkspaceExistsChanged;

                /// <summary>
                /// Ignores null and unchanged paths. A real change raises ProjectFolderChanged with
                /// the new path.
                /// </summary>
                public string ProjectFolder
                {
                    get { return mProjectFolder; }
                    set
                    {
                        if (value != null && !value.Equals(this.mProjectFolder))
                        {
                            this.mProjectFolder = value;

                            this.OnProjectFolderChanged(new SettingChangedEventArgs<string>(this.mProjectFolder));
                        }
                    }
                }

                public bool CreateStartmenuEntries
                {

                    get { return this.mCreateStartmenuEntries; }

                    set
                    {
                        if (!value.Equals(this.mCreateStartmenuEntries))
                        {
                            this.mCreateStartmenuEntries = value;

                            this.OnCreateStartmenuEntriesChanged(new SettingChangedEventArgs<bool>(this.mCreateStartmenuEntries));
                        }
                    }
                }

                public bool CreateDBCForFBL
                {
                    get { return this.mCreateDBCForFBL; }

                    set
                    {
                        if (!value.Equals(this.mCreateDBCForFBL))
                        {
                            this.mCreateDBCForFBL = value;

                            this.OnCreateDBCForFBLChanged(new SettingChangedEventArgs<bool>(this.mCreateDBCForFBL));
                        }
                    }
                }

                /// <summary>
                /// Backed by mCreateSplittedConfig. A flip goes through
                /// OnCreateSplittedConfigChanged, which raises IsSplittedConfigChanged.
                /// </summary>
                public bool IsSplittedConfig
                {
                    get { return this.mCreateSplittedConfig; }

                    set
                    {
                        if (!value.Equals(this.mCreateSplittedConfig))
                        {
                            this.mCreateSplittedConfig = value;

                            this.OnCreateSplittedConfigChanged(new SettingChangedEventArgs<bool>(this.mCreateSplittedConfig));
                        }
                    }
                }

                /// <summary>
                /// A plain value with no event; nothing here links it to IsSplittedConfig.
                /// </summary>
                public string SplitterMaster
                {
                    get { return this.mSplitterMaster; }
                    set { this.mSplitterMaster = value; }
                }

                /// <summary>
                /// Stores the given dictionary itself, so changes a caller makes to it afterwards
                /// show up here without an event.
                /// </summary>
                public System.Collections.Generic.Dictionary<string, string[]> SplittedFileMap
                {
                    get { return mSplittedFileMap; }
                    set { this.mSplittedFileMap = value; }
                }

                /// <summary>
                /// Example: it starts true. Assigning false stores it and raises CreateDvWsChanged
                /// with false. Assigning false again raises nothing.
                /// </summary>
                public bool CreateDaVinciWorkspace
                {
                    get { return mCreateDvWs; }
                    set
                    {
                        if (!value.Equals(mCreateDvWs))
                        {
                            this.mCreateDvWs = value;

                            this.OnCreateDaVinciWorkspaceChanged(new SettingChangedEventArgs<bool>(this.mCreateDvWs));
                        }
                    }
                }

                /// <summary>
                /// Independent of CreateDaVinciWorkspace; this class never sets one from the other.
                /// It starts false.
                /// </summary>
                public bool DaVinciWorkspaceExists
                {
                    get { return mDaVinciWorkspaceExists; }
                    set
                    {
                        if (!value.Equals(this.mDaVinciWorkspaceExists))
                        {
                            this.mDaVinciWorkspaceExists = value;

                            this.OnDaVinciWorkspaceExistsChanged(new SettingChangedEventArgs<bool>(this.mDaVinciWorkspaceExists));
                        }
                    }
                }

                /// <summary>
                /// A plain enum value, starting at the enum's default value, with no event.
                /// </summary>
                public OperationMode AppOpMode
                {
                    get { return mAppOpMode; }
                    set { mAppOpMode = value; }
                }

                public bool OrderExtractsForGeneratingIdentities
                {
                    get { return mOrderExtractsForGeneratingIdentities; }
                    set { mOrderExtractsForGeneratingIdentities = value; }
                }

                protected virtual void OnCreateStartmenuEntriesChanged(SettingChangedEventArgs<bool> e)
                {

                    if (CreateStartmenuEntriesChanged != null)
                    {
                        CreateStartmenuEntriesChanged(this, e);
                    }
                }

                protected virtual void OnCreateDBCForFBLChanged(SettingChangedEventArgs<bool> e)
                {

                    if (CreateDBCForFBLChanged != null)
                    {
                        CreateDBCForFBLChanged(this, e);
                    }

                }

                protected virtual void OnProjectFolderChanged(SettingChangedEventArgs<string> e)
                {

                    if (ProjectFolderChanged != null)
                    {
                        ProjectFolderChanged(this, e);
                    }

                }

                protected virtual void OnCreateSplittedConfigChanged(SettingChangedEventArgs<bool> e)
                {

                    if (IsSplittedConfigChanged != null)
                    {
                        IsSplittedConfigChanged(this, e);
                    }

                }

                /// <summary>
                /// Raises the event named CreateDvWsChanged, not one named after the property, so
                /// subscribers attach there.
                /// </summary>
                protected virtual void OnCreateDaVinciWorkspaceChanged(SettingChangedEventArgs<bool> e)
                {
                    if (CreateDvWsChanged != null)
                    {
                        CreateDvWsChanged(this, e);
                    }
                }

                protected virtual void OnDaVinciWorkspaceExistsChanged(SettingChangedEventArgs<bool> e)
                {
                    if (DaVinciWorkspaceExistsChanged != null)
                    {
                        DaVinciWorkspaceExistsChanged(this, e);
                    }
                }


            }

            #endregion Additional Settings

            /// <summary>
            /// Holds the workspace reference settings. DvWs and CreateNew raise events on a real
            /// change, and LastEntryDvWs only forwards a value to its listeners.
            /// </summary>
            public class SecReferences : ISecReferences
            {
                private string mDvWs;
                /// <summary>
                /// Starts true, so the section begins in create-new mode, and assigning true first
                /// raises nothing.
                /// </summary>
                private bool mCreateNew = true;
                private bool mDvWsInvalid;
                private string mDPAFileWsExtension;
                /// <summary>
                /// This flag, like DvWsInvalid and DPAFileWsExtension, is plain and has no event.
                /// </summary>
                private bool mDvWsIsPreSet;

                public event StringSettingChangedHandler DvWsChanged;

                public event BoolSettingChangedHandler CreateNewChanged;

                public event StringSettingChangedHandler LastEntryDvWsChanged;

                /// <summary>
                /// Ignores null and the current value. A real change stores the path and raises
                /// DvWsChanged.
                /// </summary>
                public string DvWs
                {
                    get { return this.mDvWs; }

                    set
                    {
                        if (value != null && !value.Equals(this.mDvWs))
                        {
                            this.mDvWs = value;

                            this.OnDvWsChanged(new SettingChangedEventArgs<string>(this.mDvWs));
                        }
                    }
                }

                /// <summary>
                /// Example: it starts true. Assigning false raises CreateNewChanged with false, and
                /// assigning true afterwards raises it again with true.
                /// </summary>
                public bool CreateNew
                {
                    get { return this.mCreateNew; }

                    set
                    {
                        if (!value.Equals(this.mCreateNew))
                        {
                            this.mCreateNew = value;

                            this.OnCreateNewChanged(new SettingChangedEventArgs<bool>(this.mCreateNew));
                        }
                    }
                }

                /// <summary>
                /// A plain flag; setting DvWs does not reset it.
                /// </summary>
                public bool DvWsInvalid
                {
                    get { return this.mDvWsInvalid; }
                    set { this.mDvWsInvalid = value; }
                }

                public string DPAFileWsExtension
                {
                    get { return this.mDPAFileWsExtension; }
                    set { this.mDPAFileWsExtension = value; }
                }

                public bool DvWsIsPreSet
                {
                    get { return this.mDvWsIsPreSet; }
                    set { this.mDvWsIsPreSet = value; }
                }

                /// <summary>
                /// Write-only and stores nothing. Every assignment, including null or a repeat,
                /// raises LastEntryDvWsChanged with the assigned value.
                /// </summary>
                public string LastEntryDvWs
                {
                    set
                    {
                        this.OnLastEntryDvWsChanged(new SettingChangedEventArgs<string>(value));
                    }
                }

                protected virtual void OnDvWsChanged(SettingChangedEventArgs<string> e)
                {
                    if (DvWsChanged != null)
                    {
                        DvWsChanged(this, e);
                    }
                }

                protected virtual void OnCreateNewChanged(SettingChangedEventArgs<bool> e)
                {
                    if (CreateNewChanged != null)
                    {
                        CreateNewChanged(this, e);
                    }
                }

                protected virtual void OnLastEntryDvWsChanged(SettingChangedEventArgs<string> e)
                {
                    if (LastEntryDvWsChanged != null)
                    {
                        LastEntryDvWsChanged(this, e);
                    }
                }
            }


            /// <summary>
            /// Holds XML nodes with no events and no checks, so readers see whatever nodes were
            /// last assigned.
            /// </summary>
            public class SecCfg5ProjectFileEntries : ISecCfg5ProjectFileEntries
            {
                /// <summary>
                /// Starts as an empty array, so code iterating it before any assignment sees zero
                /// nodes rather than null.
                /// </summary>
                private XmlNode[] mReferencesSubNodes = new XmlNode[0];
                /// <summary>
                /// Has no initializer, so ToolSettings reads null until a node is assigned.
                /// </summary>
                private XmlNode mToolSettings;


                /// <summary>
                /// The setter stores the given array itself and accepts null, after which the
                /// getter returns null instead of an empty array.
                /// </summary>
                public XmlNode[] ReferencesSubNodes
                {
                    get { return this.mReferencesSubNodes; }
                    set { this.mReferencesSubNodes = value; }
                }

                public XmlNode ToolSettings
                {
                    get { return this.mToolSettings; }
                    set { this.mToolSettings = value; }
                }
            }
            #endregion
        }
    }
}
