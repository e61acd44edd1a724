/*
 * Keeps the values of the last project entry as per-user application settings so that a later run
 * can read them back. LastEntry derives from ApplicationSettingsBase, and each property reads and
 * writes the base indexer under a key equal to its own name. The base class loads stored values on
 * first access and writes them only when Save is called. Default exposes one synchronized
 * instance. Every string setting defaults to an empty string, CreateStartmenuEntries defaults to
 * true, and InputDisplayFiles has no default.
 */
namespace DVProjectAssistant.Misc.LastEntry
{
    /// <summary>
    /// The class is internal and sealed, so only this assembly reaches these settings, and it does
    /// so through Default.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "10.0.0.0")]
    internal sealed class LastEntry : global::System.Configuration.ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the new instance so that access from several threads is serialized.
        /// The static initializer runs once, so every caller of Default shares this object and its
        /// unsaved changes.
        /// </summary>
        private static LastEntry defaultInstance = ((LastEntry)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new LastEntry())));
        public static LastEntry Default
        {
            get
            {
                // Changes made through the returned instance stay in memory until Save is called
                // on it.
                return defaultInstance;
            }
        }
        /// <summary>
        /// User scope stores the value per user, and it can be changed at run time. A value never
        /// stored reads as the empty-string default.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProjectName
        {
            get
            {
                // The indexer key must match the property name exactly; an unknown key throws
                // SettingsPropertyNotFoundException at run time.
                return ((string)(this["ProjectName"]));
            }
            set
            {
                // Assigning changes only the in-memory value and raises SettingChanging, which a
                // handler can cancel. Nothing reaches storage until Save.
                this["ProjectName"] = value;
            }
        }
        /// <summary>
        /// The property name doubles as the stored key, so renaming the property leaves previously
        /// saved values unread.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProjectAuthor
        {
            get
            {
                return ((string)(this["ProjectAuthor"]));
            }
            set
            {
                this["ProjectAuthor"] = value;
            }
        }
        /// <summary>
        /// The attribute order differs from the neighbouring properties but has no effect; the same
        /// user scope and empty default apply.
        /// </summary>
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProjectDescription
        {
            get
            {
                // A null assigned through the setter comes back as null, because the reference
                // cast accepts it; only the empty default is guaranteed before the first
                // assignment.
                return ((string)(this["ProjectDescription"]));
            }
            set
            {
                this["ProjectDescription"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProjectVersion
        {
            get
            {
                return ((string)(this["ProjectVersion"]));
            }
            set
            {
                this["ProjectVersion"] = value;
            }
        }
        /// <summary>
        /// Stored as plain text; nothing in this class checks that the value names an existing
        /// folder.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ProjectFolder
        {
            get
            {
                return ((string)(this["ProjectFolder"]));
            }
            set
            {
                this["ProjectFolder"] = value;
            }
        }
        /// <summary>
        /// The SIP settings below are four independent strings. None is validated or tied to
        /// another here, so each is set and read on its own.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SIPFolder
        {
            get
            {
                return ((string)(this["SIPFolder"]));
            }
            set
            {
                this["SIPFolder"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SIPCompiler
        {
            get
            {
                return ((string)(this["SIPCompiler"]));
            }
            set
            {
                this["SIPCompiler"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SIPDerivative
        {
            get
            {
                return ((string)(this["SIPDerivative"]));
            }
            set
            {
                this["SIPDerivative"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string SIPPlatform
        {
            get
            {
                return ((string)(this["SIPPlatform"]));
            }
            set
            {
                this["SIPPlatform"] = value;
            }
        }
        /// <summary>
        /// Like the other Folder settings, the value is opaque text to this class; readers see the
        /// empty default until a value is assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FolderECUC
        {
            get
            {
                return ((string)(this["FolderECUC"]));
            }
            set
            {
                this["FolderECUC"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FolderGenData
        {
            get
            {
                return ((string)(this["FolderGenData"]));
            }
            set
            {
                this["FolderGenData"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FolderLogs
        {
            get
            {
                return ((string)(this["FolderLogs"]));
            }
            set
            {
                this["FolderLogs"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FolderSource
        {
            get
            {
                return ((string)(this["FolderSource"]));
            }
            set
            {
                this["FolderSource"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string FolderSrvComps
        {
            get
            {
                return ((string)(this["FolderSrvComps"]));
            }
            set
            {
                this["FolderSrvComps"] = value;
            }
        }
        /// <summary>
        /// ToolCfg and ToolGeny follow the same pattern: user-scoped strings whose indexer key
        /// equals the property name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ToolCfg
        {
            get
            {
                return ((string)(this["ToolCfg"]));
            }
            set
            {
                this["ToolCfg"] = value;
            }
        }
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ToolGeny
        {
            get
            {
                return ((string)(this["ToolGeny"]));
            }
            set
            {
                this["ToolGeny"] = value;
            }
        }
        /// <summary>
        /// A value assigned here but never saved is lost when the process ends.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RefDvWs
        {
            get
            {
                return ((string)(this["RefDvWs"]));
            }
            set
            {
                this["RefDvWs"] = value;
            }
        }
        /// <summary>
        /// There is no DefaultSettingValueAttribute here, so until a collection is assigned the
        /// getter returns null. Check for null before enumerating or adding to it.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        public global::System.Collections.Specialized.StringCollection InputDisplayFiles
        {
            get
            {
                // The cast accepts null, so an unset value passes through as null instead of
                // throwing.
                return ((global::System.Collections.Specialized.StringCollection)(this["InputDisplayFiles"]));
            }
            set
            {
                // Assigning a collection through the setter raises the change events; adding to or
                // removing from a collection obtained from the getter does not.
                this["InputDisplayFiles"] = value;
            }
        }
        /// <summary>
        /// The default text "True" is converted to the bool true when no stored value exists.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool CreateStartmenuEntries
        {
            get
            {
                // This is an unboxing cast, so a null stored value would throw here; the default
                // keeps an unset value from being null.
                return ((bool)(this["CreateStartmenuEntries"]));
            }
            set
            {
                this["CreateStartmenuEntries"] = value;
            }
        }
        /// <summary>
        /// For this and the other string settings, an empty string is the unset state, so comparing
        /// against it detects a value never assigned.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string ApplicationVersion
        {
            get
            {
                return ((string)(this["ApplicationVersion"]));
            }
            set
            {
                this["ApplicationVersion"] = value;
            }
        }
        /// <summary>
        /// Held as free-form text; the class does not limit its values, so their meaning lies with
        /// the code that reads them.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InputDisplayFilesMode
        {
            get
            {
                return ((string)(this["InputDisplayFilesMode"]));
            }
            set
            {
                this["InputDisplayFilesMode"] = value;
            }
        }
        /// <summary>
        /// Same user scope and empty default as the other Input settings; the key equals the
        /// property name.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InputMecuFile
        {
            get
            {
                return ((string)(this["InputMecuFile"]));
            }
            set
            {
                this["InputMecuFile"] = value;
            }
        }
        /// <summary>
        /// Independent of InputMecuFile; setting one does not clear or change the other.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InputImcFile
        {
            get
            {
                return ((string)(this["InputImcFile"]));
            }
            set
            {
                this["InputImcFile"] = value;
            }
        }
        /// <summary>
        /// Stored separately from the Input file settings, so it can hold a value even when those
        /// are empty.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string InputEcuInstance
        {
            get
            {
                return ((string)(this["InputEcuInstance"]));
            }
            set
            {
                // Like every setter here, this assignment stays in memory until Save is called on
                // the instance.
                this["InputEcuInstance"] = value;
            }
        }
    }
}
