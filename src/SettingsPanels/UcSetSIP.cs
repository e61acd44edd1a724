/*
 * Lets the user choose a SIP, either from the installed SIPs listed by mSIPReader or as a manual
 * folder path, and then a platform, compiler and derivative that the chosen SIP supports. Choosing
 * a SIP in cmbPathReg, typing or dropping a path into txtPathUnreg, or switching the radio buttons
 * loads mActualSip, fills the cascading combo boxes from it and calls CheckSIP, which reports the
 * SIP type. Each user change is passed to listeners through the events declared below.
 * SetOperationMode and SetLockMode decide which controls stay editable and set mEnvIsFix and
 * mSipIsFix. DoCheck validates the final choice, including the generator tools next to the SIP.
 */
namespace DVProjectAssistant.SettingsPanels
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using DVProjectAssistant;
    using DVProjectAssistant.ExtTools;
    using DVProjectAssistant.Misc;

    public class UcSetSIP : UcSettingsPanel
    {
        /// <summary>
        /// Backing delegates for the events below; each stays null until a handler is added, and
        /// the matching On... method reads it.
        /// </summary>
        private StringSettingChangedHandler RegChangedEvent;
        private StringSettingChangedHandler UnregChangedEvent;
        private StringSettingChangedHandler ControllerChangedEvent;
        private StringSettingChangedHandler DerivativeChangedEvent;
        private StringSettingChangedHandler CompilerChangedEvent;
        private StringSettingChangedHandler SchemaChangedEvent;
        private SIPTypeChangedHandler SIPTypeChangedEvent;
        private BoolSettingChangedHandler ConsiderFBLChangedEvent;
        /// <summary>
        /// Supplies the installed SIP names and looks SIPs up by name or path; MergeSips replaces
        /// it with a new instance so the list is read again after a merge.
        /// </summary>
        private DVProjectAssistant.Misc.RegSIPSearcher mSIPReader;
        /// <summary>
        /// The SIP that the platform, compiler and derivative lists are filled from; it is null
        /// until a SIP is chosen or Path is set, and CheckSIP does nothing while it is null.
        /// </summary>
        private DVProjectAssistant.Misc.ISIP mActualSip;
        /// <summary>
        /// Folder that relative manual paths are resolved against; while it is null or empty,
        /// txt_TextChanged leaves a relative path unresolved, so the path is not treated as a SIP.
        /// </summary>
        private string mPrjFolder;
        /// <summary>
        /// Set in the Update modes; while true, a change of manual path neither clears the
        /// environment texts nor enables the environment combo boxes.
        /// </summary>
        private bool mEnvIsFix;
        private DVProjectAssistant.ExtTools.ToolSIPMerger mToolMerger;
        /// <summary>
        /// While true, combo changes still refill the dependent lists but raise no RegChanged,
        /// ControllerChanged, CompilerChanged or DerivativeChanged; the load handler sets it around
        /// restoring texts.
        /// </summary>
        private bool mIgnoreSIPUpdateEvents;
        /// <summary>
        /// Set by SetLockMode when bit 0x20 is present; it keeps the merge button disabled and
        /// stops the load handler from filling the installed list.
        /// </summary>
        private bool mSipIsFix;
        /// <summary>
        /// True once PreInit has filled cmbPathReg, so that neither a second PreInit nor the load
        /// handler adds the names again.
        /// </summary>
        private bool sipsPreInitialized;
        private IContainer components;
        private RadioButton radRegistered;
        private RadioButton radUnregistered;
        private ComboBox cmbPathReg;
        private TextBox txtPathUnreg;
        private ImageList imgsMisc;
        private Button btnUnregOpen;
        private Button btnSIPNew;
        private Panel panEnv;
        private ComboBox cmbDerivative;
        private Label lblDerivative;
        private ComboBox cmbCompiler;
        private Label lblCompiler;
        private ComboBox cmbPlatform;
        private Label lblPlatform;
        private Label lblRegistered;
        private Label lblUnregistered;
        private Label lblFBLSIP;
        private ContextMenuStrip ctxMenu;
        private ToolStripMenuItem ctxItemMakeAbs;
        private ToolStripMenuItem ctxItemMakeRel;
        private CheckBox ckbTelbevoSIP;

        /// <summary>
        /// InitializeComponent must run first because ResetToolTips and SetSizes read the controls
        /// it creates; the panel starts with no SIP, no project folder and no fixed environment.
        /// </summary>
        public UcSetSIP()
        {
            this.InitializeComponent();
            this.mSIPReader = new DVProjectAssistant.Misc.RegSIPSearcher();
            this.mToolMerger = new DVProjectAssistant.ExtTools.ToolSIPMerger();
            this.mActualSip = null;
            this.mPrjFolder = null;
            this.mEnvIsFix = false;
            this.mIgnoreSIPUpdateEvents = false;
            this.ResetToolTips();
            this.SetSizes();
        }

        /// <summary>
        /// Adds or removes a handler without a lock: the combined delegate is stored with
        /// CompareExchange only if the field still holds the delegate read before, and the loop
        /// retries when another thread changed it in between. Every event below uses the same
        /// pattern.
        /// </summary>
        public event StringSettingChangedHandler RegChanged
        {
            add
            {
                StringSettingChangedHandler regChangedEvent = this.RegChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = regChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Combine(handler2, value);
                    regChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.RegChangedEvent, handler3, handler2);
                }
                while ((object) regChangedEvent != (object) handler2);
            }
            remove
            {
                StringSettingChangedHandler regChangedEvent = this.RegChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = regChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Remove(handler2, value);
                    regChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.RegChangedEvent, handler3, handler2);
                }
                while ((object) regChangedEvent != (object) handler2);
            }
        }

        /// <summary>
        /// Raised with the manual path, passed through FormatSIPPath, when the text becomes empty
        /// or names a SIP folder, and when the manual option is chosen.
        /// </summary>
        public event StringSettingChangedHandler UnregChanged
        {
            add
            {
                StringSettingChangedHandler unregChangedEvent = this.UnregChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = unregChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Combine(handler2, value);
                    unregChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.UnregChangedEvent, handler3, handler2);
                }
                while ((object) unregChangedEvent != (object) handler2);
            }
            remove
            {
                StringSettingChangedHandler unregChangedEvent = this.UnregChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = unregChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Remove(handler2, value);
                    unregChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.UnregChangedEvent, handler3, handler2);
                }
                while ((object) unregChangedEvent != (object) handler2);
            }
        }

        /// <summary>
        /// Raised with the platform text when a platform is selected, unless mIgnoreSIPUpdateEvents
        /// is set.
        /// </summary>
        public event StringSettingChangedHandler ControllerChanged
        {
            add
            {
                StringSettingChangedHandler controllerChangedEvent = this.ControllerChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = controllerChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Combine(handler2, value);
                    controllerChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.ControllerChangedEvent, handler3, handler2);
                }
                while ((object) controllerChangedEvent != (object) handler2);
            }
            remove
            {
                StringSettingChangedHandler controllerChangedEvent = this.ControllerChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = controllerChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Remove(handler2, value);
                    controllerChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.ControllerChangedEvent, handler3, handler2);
                }
                while ((object) controllerChangedEvent != (object) handler2);
            }
        }

        public event StringSettingChangedHandler DerivativeChanged
        {
            add
            {
                StringSettingChangedHandler derivativeChangedEvent = this.DerivativeChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = derivativeChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Combine(handler2, value);
                    derivativeChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.DerivativeChangedEvent, handler3, handler2);
                }
                while ((object) derivativeChangedEvent != (object) handler2);
            }
            remove
            {
                StringSettingChangedHandler derivativeChangedEvent = this.DerivativeChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = derivativeChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Remove(handler2, value);
                    derivativeChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.DerivativeChangedEvent, handler3, handler2);
                }
                while ((object) derivativeChangedEvent != (object) handler2);
            }
        }

        public event StringSettingChangedHandler CompilerChanged
        {
            add
            {
                StringSettingChangedHandler compilerChangedEvent = this.CompilerChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = compilerChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Combine(handler2, value);
                    compilerChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.CompilerChangedEvent, handler3, handler2);
                }
                while ((object) compilerChangedEvent != (object) handler2);
            }
            remove
            {
                StringSettingChangedHandler compilerChangedEvent = this.CompilerChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = compilerChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Remove(handler2, value);
                    compilerChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.CompilerChangedEvent, handler3, handler2);
                }
                while ((object) compilerChangedEvent != (object) handler2);
            }
        }

        public event StringSettingChangedHandler SchemaChanged
        {
            add
            {
                StringSettingChangedHandler schemaChangedEvent = this.SchemaChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = schemaChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Combine(handler2, value);
                    schemaChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.SchemaChangedEvent, handler3, handler2);
                }
                while ((object) schemaChangedEvent != (object) handler2);
            }
            remove
            {
                StringSettingChangedHandler schemaChangedEvent = this.SchemaChangedEvent;
                StringSettingChangedHandler handler2;
                do
                {
                    handler2 = schemaChangedEvent;
                    StringSettingChangedHandler handler3 = (StringSettingChangedHandler) Delegate.Remove(handler2, value);
                    schemaChangedEvent = System.Threading.Interlocked.CompareExchange<StringSettingChangedHandler>(ref this.SchemaChangedEvent, handler3, handler2);
                }
                while ((object) schemaChangedEvent != (object) handler2);
            }
        }

        /// <summary>
        /// Raised by CheckSIP each time it runs with a SIP loaded, carrying FBL_Fr, FBL_Telbevo or
        /// Normal.
        /// </summary>
        public event SIPTypeChangedHandler SIPTypeChanged
        {
            add
            {
                SIPTypeChangedHandler sIPTypeChangedEvent = this.SIPTypeChangedEvent;
                SIPTypeChangedHandler handler2;
                do
                {
                    handler2 = sIPTypeChangedEvent;
                    SIPTypeChangedHandler handler3 = (SIPTypeChangedHandler) Delegate.Combine(handler2, value);
                    sIPTypeChangedEvent = System.Threading.Interlocked.CompareExchange<SIPTypeChangedHandler>(ref this.SIPTypeChangedEvent, handler3, handler2);
                }
                while ((object) sIPTypeChangedEvent != (object) handler2);
            }
            remove
            {
                SIPTypeChangedHandler sIPTypeChangedEvent = this.SIPTypeChangedEvent;
                SIPTypeChangedHandler handler2;
                do
                {
                    handler2 = sIPTypeChangedEvent;
                    SIPTypeChangedHandler handler3 = (SIPTypeChangedHandler) Delegate.Remove(handler2, value);
                    sIPTypeChangedEvent = System.Threading.Interlocked.CompareExchange<SIPTypeChangedHandler>(ref this.SIPTypeChangedEvent, handler3, handler2);
                }
                while ((object) sIPTypeChangedEvent != (object) handler2);
            }
        }

        /// <summary>
        /// Raised with true only while the FBL checkbox is both visible and checked, each time its
        /// checked state or its visibility changes.
        /// </summary>
        public event BoolSettingChangedHandler ConsiderFBLChanged
        {
            add
            {
                BoolSettingChangedHandler considerFBLChangedEvent = this.ConsiderFBLChangedEvent;
                BoolSettingChangedHandler handler2;
                do
                {
                    handler2 = considerFBLChangedEvent;
                    BoolSettingChangedHandler handler3 = (BoolSettingChangedHandler) Delegate.Combine(handler2, value);
                    considerFBLChangedEvent = System.Threading.Interlocked.CompareExchange<BoolSettingChangedHandler>(ref this.ConsiderFBLChangedEvent, handler3, handler2);
                }
                while ((object) considerFBLChangedEvent != (object) handler2);
            }
            remove
            {
                BoolSettingChangedHandler considerFBLChangedEvent = this.ConsiderFBLChangedEvent;
                BoolSettingChangedHandler handler2;
                do
                {
                    handler2 = considerFBLChangedEvent;
                    BoolSettingChangedHandler handler3 = (BoolSettingChangedHandler) Delegate.Remove(handler2, value);
                    considerFBLChangedEvent = System.Threading.Interlocked.CompareExchange<BoolSettingChangedHandler>(ref this.ConsiderFBLChangedEvent, handler3, handler2);
                }
                while ((object) considerFBLChangedEvent != (object) handler2);
            }
        }

        /// <summary>
        /// With the installed option chosen, the getter looks the SIP up by the combo text and
        /// returns its path, or null when no SIP has that name; otherwise it returns the manual
        /// text as typed, which may be relative.
        /// </summary>
        public string Path
        {
            get
            {
                if (this.radRegistered.Checked)
                {
                    DVProjectAssistant.Misc.ISIP sip = this.mSIPReader.GetSIP(this.cmbPathReg.Text);
                    if (sip != null)
                    {
                        return sip.Path;
                    }
                    return null;
                }
                return this.txtPathUnreg.Text;
            }
            // A rooted value that names an installed SIP selects the installed option and shows
            // its name, or the path when no name is found. Any other non-empty value goes into the
            // manual box as given, and an empty value leaves both options unchanged. Checking a
            // radio button or setting the combo text can fire their change handlers first.
            // mActualSip is then always rebuilt from the resolved path, and CheckSIP reports its
            // type.
            set
            {
                string path = DVProjectAssistant.Misc.Helper.ResolvePath(value);
                if (System.IO.Path.IsPathRooted(value) && this.mSIPReader.IsPathRegisteredSIP(path))
                {
                    string sIPNameByPath = this.mSIPReader.GetSIPNameByPath(path);
                    this.radRegistered.Checked = true;
                    // The installed list may still be empty before the panel loads, and the combo
                    // text can only select a matching item, so the names are loaded first.
                    if (this.cmbPathReg.Items.Count == 0)
                    {
                        this.PreInit();
                    }
                    this.cmbPathReg.Text = string.IsNullOrEmpty(sIPNameByPath) ? path : sIPNameByPath;
                }
                else if (!string.IsNullOrEmpty(value))
                {
                    this.radUnregistered.Checked = true;
                    this.txtPathUnreg.Text = value;
                }
                this.mActualSip = new DVProjectAssistant.Misc.SIP(string.Empty, path);
                this.CheckSIP();
            }
        }

        public string Compiler
        {
            get
            {
                return this.cmbCompiler.Text;
            }
            set
            {
                this.cmbCompiler.Text = value;
            }
        }

        public string Derivative
        {
            get
            {
                return this.cmbDerivative.Text;
            }
            set
            {
                this.cmbDerivative.Text = value;
            }
        }

        /// <summary>
        /// Controller is stored in the platform combo box.
        /// </summary>
        public string Controller
        {
            get
            {
                return this.cmbPlatform.Text;
            }
            set
            {
                this.cmbPlatform.Text = value;
            }
        }

        /// <summary>
        /// Recreates the reader if it is missing and returns its names as they are; callers in this
        /// class check that list for null.
        /// </summary>
        internal string[] Sips
        {
            get
            {
                if (this.mSIPReader == null)
                {
                    this.mSIPReader = new DVProjectAssistant.Misc.RegSIPSearcher();
                }
                return this.mSIPReader.SIPNames;
            }
        }

        /// <summary>
        /// Each On... method calls its delegate only when at least one handler is attached, and
        /// passes this panel as the sender.
        /// </summary>
        protected virtual void OnRegChanged(SettingChangedEventArgs<string> e)
        {
            if (this.RegChangedEvent != null)
            {
                this.RegChangedEvent(this, e);
            }
        }

        protected virtual void OnUnregChanged(SettingChangedEventArgs<string> e)
        {
            if (this.UnregChangedEvent != null)
            {
                this.UnregChangedEvent(this, e);
            }
        }

        protected virtual void OnControllerChanged(SettingChangedEventArgs<string> e)
        {
            if (this.ControllerChangedEvent != null)
            {
                this.ControllerChangedEvent(this, e);
            }
        }

        protected virtual void OnDerivativeChanged(SettingChangedEventArgs<string> e)
        {
            if (this.DerivativeChangedEvent != null)
            {
                this.DerivativeChangedEvent(this, e);
            }
        }

        protected virtual void OnCompilerChanged(SettingChangedEventArgs<string> e)
        {
            if (this.CompilerChangedEvent != null)
            {
                this.CompilerChangedEvent(this, e);
            }
        }

        protected virtual void OnSchemaChanged(SettingChangedEventArgs<string> e)
        {
            if (this.SchemaChangedEvent != null)
            {
                this.SchemaChangedEvent(this, e);
            }
        }

        protected virtual void OnSIPTypeChanged(SettingChangedEventArgs<SIPType> e)
        {
            if (this.SIPTypeChangedEvent != null)
            {
                this.SIPTypeChangedEvent(this, e);
            }
        }

        protected virtual void OnConsiderFBLChanged(SettingChangedEventArgs<bool> e)
        {
            if (this.ConsiderFBLChangedEvent != null)
            {
                this.ConsiderFBLChangedEvent(this, e);
            }
        }

        /// <summary>
        /// Acts only while all three environment combo boxes are enabled, and selects the sole
        /// entry of any list that has exactly one. The platform goes first because selecting it
        /// runs cmb_SelectedIndexChanged, which refills the compiler and derivative lists before
        /// they are counted here. For example, one platform with one compiler leads to both being
        /// selected in a single call.
        /// </summary>
        private void TryToSetValues()
        {
            if ((this.cmbPlatform.Enabled && this.cmbCompiler.Enabled) && this.cmbDerivative.Enabled)
            {
                if (this.cmbPlatform.Items.Count == 1)
                {
                    this.cmbPlatform.SelectedIndex = 0;
                }
                if (this.cmbCompiler.Items.Count == 1)
                {
                    this.cmbCompiler.SelectedIndex = 0;
                }
                if (this.cmbDerivative.Items.Count == 1)
                {
                    this.cmbDerivative.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// The checkbox is the lowest control, so the panel needs to be no taller than its bottom
        /// edge.
        /// </summary>
        private void SetSizes()
        {
            base.MaxHeight = this.ckbTelbevoSIP.Location.Y + this.ckbTelbevoSIP.Height;
        }

        /// <summary>
        /// Only in Create, Edit, CreateOutOfExisting, FlexRayFBL and
        /// CreateOutOfExisting_FlexRayFBL. True enables the installed list and disables the manual
        /// box and its browse button, and false does the reverse; the merge button follows only
        /// when the merge tool is available.
        /// </summary>
        private void EnableRegisterdSection(bool value)
        {
            if ((((base.OpMode == OperationMode.Create) || (base.OpMode == OperationMode.Edit)) || ((base.OpMode == OperationMode.CreateOutOfExisting) || (base.OpMode == OperationMode.FlexRayFBL))) || (base.OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL))
            {
                this.cmbPathReg.Enabled = value;
                if (this.mToolMerger.IsAvailable)
                {
                    this.btnSIPNew.Enabled = value;
                }
                this.txtPathUnreg.Enabled = !value;
                this.txtPathUnreg.ReadOnly = value;
                this.btnUnregOpen.Enabled = !value;
            }
        }

        private void EnablePlattformSection(bool value)
        {
            if (base.OpMode == OperationMode.Create)
            {
                this.cmbCompiler.Enabled = value;
                this.cmbPlatform.Enabled = value;
                this.cmbDerivative.Enabled = value;
            }
        }

        /// <summary>
        /// Colors the labels of the chosen section with the error or the default color.
        /// SetLongIdColor runs on every call, so marking any section also recolors the step
        /// heading; MarkWithError(false, Section.All) resets all of them.
        /// </summary>
        private void MarkWithError(bool value, Section sec)
        {
            Color defaultColor = value ? base.ErrorColor : base.DefaultColor;
            base.SetLongIdColor(defaultColor);
            switch (sec)
            {
                case Section.All:
                    this.lblRegistered.ForeColor = defaultColor;
                    this.lblUnregistered.ForeColor = defaultColor;
                    this.lblCompiler.ForeColor = defaultColor;
                    this.lblDerivative.ForeColor = defaultColor;
                    this.lblPlatform.ForeColor = defaultColor;
                    break;

                case Section.Registered:
                    this.lblRegistered.ForeColor = defaultColor;
                    break;

                case Section.Unregistered:
                    this.lblUnregistered.ForeColor = defaultColor;
                    break;

                case Section.Environment:
                    this.lblCompiler.ForeColor = defaultColor;
                    this.lblDerivative.ForeColor = defaultColor;
                    this.lblPlatform.ForeColor = defaultColor;
                    break;
            }
        }

        /// <summary>
        /// While the manual option is chosen, the text handler runs again so that a relative path
        /// is resolved against the new folder and the environment lists are rebuilt.
        /// </summary>
        public void SetProjectFolder(string path)
        {
            this.mPrjFolder = path;
            this.MarkWithError(false, Section.Unregistered);
            this.ResetToolTips();
            if (this.radUnregistered.Checked)
            {
                this.txt_TextChanged(this.txtPathUnreg, null);
            }
        }

        /// <summary>
        /// Puts back the default help texts; the constructor, SetProjectFolder and DoCheck call it.
        /// </summary>
        private void ResetToolTips()
        {
            base.ToolTip.SetToolTip(this.lblRegistered, Resources.TTIP_SIP_REGISTERED);
            base.ToolTip.SetToolTip(this.lblUnregistered, Resources.TTIP_SIP_UNREGISTERED);
            base.ToolTip.SetToolTip(this.btnSIPNew, Resources.TTIP_SIP_MERGER);
            base.ToolTip.SetToolTip(this.lblCompiler, Resources.TTIP_SIP_COMPILER);
            base.ToolTip.SetToolTip(this.lblPlatform, Resources.TTIP_SIP_PLATFORM);
            base.ToolTip.SetToolTip(this.lblDerivative, Resources.TTIP_SIP_DERIVATIVE);
            base.ToolTip.SetToolTip(base.btnStep, Resources.TTIP_SIP);
            base.ToolTip.SetToolTip(base.lblStepName, Resources.TTIP_SIP);
        }

        /// <summary>
        /// Shows the message on whichever option is active and marks it; when neither radio button
        /// is checked, nothing is shown.
        /// </summary>
        public void SetDEVCheckFailed(string message)
        {
            if (this.radRegistered.Checked)
            {
                base.SetError(this.lblRegistered, message);
                this.MarkWithError(true, Section.Registered);
            }
            else if (this.radUnregistered.Checked)
            {
                base.SetError(this.lblUnregistered, message);
                this.MarkWithError(true, Section.Unregistered);
            }
        }

        internal void SetConsiderSIPAsFBLChanged(bool value)
        {
            // When the value changes, the checkbox handler runs CheckSIP and raises
            // ConsiderFBLChanged.
            this.ckbTelbevoSIP.Checked = value;
        }

        /// <summary>
        /// Takes a snapshot of the installed names, runs the merge tool and, on success, reads the
        /// names again with a new reader. All combo boxes are cleared and the installed list
        /// refilled, and the first name missing from the snapshot is selected with the installed
        /// option. For example, names [A, B] before and [A, B, AB] after select AB. When no new
        /// name appears, the lists are still cleared and nothing is selected.
        /// </summary>
        public void MergeSips()
        {
            if (this.mToolMerger.IsAvailable)
            {
                if (this.mSIPReader == null)
                {
                    this.mSIPReader = new DVProjectAssistant.Misc.RegSIPSearcher();
                }
                string[] sIPNames = this.mSIPReader.SIPNames;
                System.Collections.Generic.List<string> list = new System.Collections.Generic.List<string>(sIPNames);
                if (this.mToolMerger.Call() == DVProjectAssistant.ExtTools.ReturnType.Success)
                {
                    this.mSIPReader = new DVProjectAssistant.Misc.RegSIPSearcher();
                    string[] newSIPNames = this.mSIPReader.SIPNames;
                    if (newSIPNames != null)
                    {
                        this.cmbPlatform.Items.Clear();
                        this.cmbCompiler.Items.Clear();
                        this.cmbDerivative.Items.Clear();
                        this.cmbPathReg.Items.Clear();
                        this.cmbPathReg.Items.AddRange(newSIPNames);
                    }
                    foreach (string str in newSIPNames)
                    {
                        if (!list.Contains(str))
                        {
                            this.cmbPathReg.Text = str;
                            this.radRegistered.Checked = true;
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The base class records the mode first, because the merge button check at the end reads
        /// base.OpMode.
        /// </summary>
        public override void SetOperationMode(OperationMode mode)
        {
            base.SetOperationMode(mode);
            // DropDown style lets the combo boxes show saved values that are not in their lists;
            // the environment is disabled and fixed so that later path changes cannot clear it.
            if ((mode == OperationMode.Update) || (mode == OperationMode.Update_FlexRayFBL))
            {
                this.cmbPathReg.DropDownStyle = ComboBoxStyle.DropDown;
                this.cmbCompiler.DropDownStyle = ComboBoxStyle.DropDown;
                this.cmbDerivative.DropDownStyle = ComboBoxStyle.DropDown;
                this.cmbPlatform.DropDownStyle = ComboBoxStyle.DropDown;
                this.cmbCompiler.Enabled = false;
                this.cmbDerivative.Enabled = false;
                this.cmbPlatform.Enabled = false;
                this.mEnvIsFix = true;
            }
            else if ((mode == OperationMode.Edit) || (mode == OperationMode.Edit_FlexRayFBL))
            {
                this.cmbPathReg.DropDownStyle = ComboBoxStyle.DropDown;
                this.cmbCompiler.DropDownStyle = ComboBoxStyle.DropDown;
                this.cmbDerivative.DropDownStyle = ComboBoxStyle.DropDown;
                this.cmbPlatform.DropDownStyle = ComboBoxStyle.DropDown;
                this.radRegistered.Enabled = true;
                this.radUnregistered.Enabled = true;
                if (this.radRegistered.Checked)
                {
                    this.cmbPathReg.Enabled = true;
                }
                this.cmbCompiler.Enabled = true;
                this.cmbDerivative.Enabled = true;
                this.cmbPlatform.Enabled = true;
                this.ckbTelbevoSIP.Enabled = true;
            }
            else if ((mode == OperationMode.CreateOutOfExisting) || (mode == OperationMode.FlexRayFBL) || (mode == OperationMode.CreateOutOfExisting_FlexRayFBL))
            {
                this.EnableRegisterdSection(this.radRegistered.Checked);
            }
            // The merge button is enabled only when the merge tool exists, the mode is Create,
            // Edit, CreateOutOfExisting, FlexRayFBL or CreateOutOfExisting_FlexRayFBL, and the SIP
            // is not locked.
            if (this.mToolMerger.IsAvailable && (((((base.OpMode == OperationMode.Create) || (base.OpMode == OperationMode.Edit)) || ((base.OpMode == OperationMode.CreateOutOfExisting) || (base.OpMode == OperationMode.FlexRayFBL))) || (base.OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)) && !this.mSipIsFix))
            {
                this.btnSIPNew.Enabled = true;
            }
            else
            {
                this.btnSIPNew.Enabled = false;
            }
        }

        public override void SetLockMode(int lockModes)
        {
            base.SetLockMode(lockModes);
            // Bit 0x20 locks the SIP choice: both options, the merge button and both path inputs
            // are disabled, and mSipIsFix is set for the later enable checks.
            if ((lockModes & 0x20) == 0x20)
            {
                this.radRegistered.Enabled = false;
                this.radUnregistered.Enabled = false;
                this.btnSIPNew.Enabled = false;
                this.cmbPathReg.Enabled = false;
                this.txtPathUnreg.Enabled = false;
                this.mSipIsFix = true;
            }
        }

        public override void PreInit()
        {
            base.PreInit();
            // The flag is set only after a non-null list was added, so a later call can retry when
            // the reader found nothing.
            if ((this.mSIPReader != null) && !this.sipsPreInitialized)
            {
                string[] sIPNames = this.mSIPReader.SIPNames;
                if (sIPNames != null)
                {
                    this.cmbPathReg.Items.AddRange(sIPNames);
                    this.sipsPreInitialized = true;
                }
            }
        }

        public override void SetFirstEditable()
        {
            this.cmbPathReg.Focus();
        }

        /// <summary>
        /// Every change clears the environment lists and the FBL label, and clears their texts
        /// unless the environment is fixed. A relative text is resolved against the project folder.
        /// A rooted existing folder that is a SIP, or a SIP root, loads that SIP. Exceptions are
        /// swallowed. UnregChanged is raised only for an empty text or a found SIP, so a path typed
        /// one character at a time raises nothing until it names a SIP.
        /// </summary>
        private void txt_TextChanged(object sender, EventArgs e)
        {
            if (sender.Equals(this.txtPathUnreg))
            {
                bool flag = false;
                this.cmbPlatform.Items.Clear();
                this.cmbCompiler.Items.Clear();
                this.cmbDerivative.Items.Clear();
                this.lblFBLSIP.Visible = false;
                if (!this.mEnvIsFix)
                {
                    this.cmbPlatform.Text = string.Empty;
                    this.cmbCompiler.Text = string.Empty;
                    this.cmbDerivative.Text = string.Empty;
                }
                if (!string.IsNullOrEmpty(this.txtPathUnreg.Text))
                {
                    try
                    {
                        string resolvedpath = this.txtPathUnreg.Text;
                        if (!System.IO.Path.IsPathRooted(resolvedpath) && !string.IsNullOrEmpty(this.mPrjFolder))
                        {
                            resolvedpath = DVProjectAssistant.Misc.Helper.ResolvePath(this.mPrjFolder, resolvedpath);
                        }
                        if (System.IO.Path.IsPathRooted(resolvedpath) && Directory.Exists(resolvedpath))
                        {
                            if (DVProjectAssistant.Misc.SIP.IsDirSIP(resolvedpath))
                            {
                                this.SetSIP(resolvedpath);
                                flag = true;
                            }
                            else if (DVProjectAssistant.Misc.SIP.IsDirSIPRoot(resolvedpath))
                            {
                                this.SetSIP(DVProjectAssistant.Misc.SIP.GetDirSIPRoot(resolvedpath));
                                flag = true;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
                if (string.IsNullOrEmpty(this.txtPathUnreg.Text) || flag)
                {
                    // The event carries the text as typed, through FormatSIPPath, and not the path
                    // resolved against the project folder.
                    this.OnUnregChanged(new SettingChangedEventArgs<string>(this.FormatSIPPath(this.txtPathUnreg.Text)));
                }
            }
        }

        /// <summary>
        /// A SIP root is replaced by the folder GetDirSIPRoot returns; any other path comes back
        /// unchanged.
        /// </summary>
        private string FormatSIPPath(string sipPath)
        {
            string path = sipPath;
            if (DVProjectAssistant.Misc.SIP.IsDirSIPRoot(sipPath))
            {
                path = DVProjectAssistant.Misc.SIP.GetDirSIPRoot(sipPath);
            }
            return path;
        }

        /// <summary>
        /// The callers have already cleared the platform list, so AddRange leaves only this SIP's
        /// platforms. The combo boxes are enabled before TryToSetValues because it acts only on
        /// enabled boxes; CheckSIP then reports the type.
        /// </summary>
        private void SetSIP(string path)
        {
            if (!this.mEnvIsFix)
            {
                this.cmbCompiler.Enabled = true;
                this.cmbDerivative.Enabled = true;
                this.cmbPlatform.Enabled = true;
            }
            this.mActualSip = new DVProjectAssistant.Misc.SIP(string.Empty, path);
            this.cmbPlatform.Items.AddRange(this.mActualSip.GetSupportedPlatforms());
            this.TryToSetValues();
            this.CheckSIP();
        }

        private void cmb_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing a SIP in Create, Edit, CreateOutOfExisting, FlexRayFBL,
            // CreateOutOfExisting_FlexRayFBL or Edit_FlexRayFBL resets the environment and loads
            // the platforms of the named SIP. In other modes, such as Update, only the tooltip is
            // updated and TryToSetValues runs.
            if (sender.Equals(this.cmbPathReg))
            {
                if (((base.OpMode == OperationMode.Create) || (base.OpMode == OperationMode.Edit)) || (((base.OpMode == OperationMode.CreateOutOfExisting) || (base.OpMode == OperationMode.FlexRayFBL)) || (((base.OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL) || (base.OpMode == OperationMode.Edit_FlexRayFBL)))))
                {
                    this.cmbCompiler.Enabled = true;
                    this.cmbDerivative.Enabled = true;
                    this.cmbPlatform.Enabled = true;
                    this.cmbPlatform.Items.Clear();
                    this.cmbCompiler.Items.Clear();
                    this.cmbDerivative.Items.Clear();
                    this.cmbPlatform.Text = string.Empty;
                    this.cmbCompiler.Text = string.Empty;
                    this.cmbDerivative.Text = string.Empty;
                    if (!string.IsNullOrEmpty(this.cmbPathReg.Text))
                    {
                        this.mActualSip = this.mSIPReader.GetSIPByName(this.cmbPathReg.Text);
                        if (this.mActualSip != null)
                        {
                            this.cmbPlatform.Items.AddRange(this.mActualSip.GetSupportedPlatforms());
                            if (!this.mIgnoreSIPUpdateEvents)
                            {
                                this.OnRegChanged(new SettingChangedEventArgs<string>(this.mActualSip.Path));
                            }
                            this.CheckSIP();
                        }
                    }
                }
                // The tooltip shows the full SIP name, which may be wider than the combo box.
                if (!string.IsNullOrEmpty(this.cmbPathReg.Text))
                {
                    base.ToolTip.SetToolTip(this.cmbPathReg, this.cmbPathReg.Text);
                }
                else
                {
                    base.ToolTip.SetToolTip(this.cmbPathReg, string.Empty);
                }
                this.TryToSetValues();
            }
            else if (sender.Equals(this.cmbPlatform))
            {
                this.cmbCompiler.Items.Clear();
                this.cmbDerivative.Items.Clear();
                this.cmbCompiler.Text = string.Empty;
                this.cmbDerivative.Text = string.Empty;
                this.cmbCompiler.Items.AddRange(this.mActualSip.GetSupportedCompilersByPlatform(this.cmbPlatform.Text));
                this.cmbDerivative.Items.AddRange(this.mActualSip.GetSupportedDerivativesByPlatform(this.cmbPlatform.Text));
                if (!this.mIgnoreSIPUpdateEvents)
                {
                    this.OnControllerChanged(new SettingChangedEventArgs<string>(this.cmbPlatform.Text));
                }
            }
            else if (sender.Equals(this.cmbCompiler))
            {
                if (!this.mIgnoreSIPUpdateEvents)
                {
                    this.OnCompilerChanged(new SettingChangedEventArgs<string>(this.cmbCompiler.Text));
                }
            }
            else if (sender.Equals(this.cmbDerivative) && !this.mIgnoreSIPUpdateEvents)
            {
                this.OnDerivativeChanged(new SettingChangedEventArgs<string>(this.cmbDerivative.Text));
            }
        }

        /// <summary>
        /// Derives the package type from the current package and shows or hides the FBL controls.
        /// An FBL package always reports FBL_Fr. A Telbevo package reports FBL_Telbevo only when
        /// it contains the FBL extractor and the box is checked. Every other package reports
        /// Normal. When no package is set, nothing is reported.
        /// </summary>
        private void CheckSIP()
        {
            if (this.mActualSip != null)
            {
                if (this.mActualSip.IsFBLSIP)
                {
                    this.ckbTelbevoSIP.Visible = false;
                    this.lblFBLSIP.Visible = true;
                    this.OnSIPTypeChanged(new SettingChangedEventArgs<SIPType>(SIPType.FBL_Fr));
                }
                else if (this.mActualSip.IsTelbevoSIP)
                {
                    // Changing the checkbox visibility fires its VisibleChanged handler, so
                    // ConsiderFBLChanged is raised again with the new visible-and-checked value.
                    this.ckbTelbevoSIP.Visible = this.mActualSip.IsTelbevoSIP && this.mActualSip.ContainsFBLExtractor;
                    this.lblFBLSIP.Visible = ((this.mActualSip.IsTelbevoSIP && this.mActualSip.ContainsFBLExtractor) && this.ckbTelbevoSIP.Checked) ? true : false;
                    this.OnSIPTypeChanged(new SettingChangedEventArgs<SIPType>((this.mActualSip.IsTelbevoSIP && this.mActualSip.ContainsFBLExtractor) && this.ckbTelbevoSIP.Checked ? SIPType.FBL_Telbevo : SIPType.Normal));
                }
                else
                {
                    this.ckbTelbevoSIP.Visible = false;
                    this.lblFBLSIP.Visible = false;
                    this.OnSIPTypeChanged(new SettingChangedEventArgs<SIPType>(SIPType.Normal));
                }
            }
        }

        /// <summary>
        /// Only radRegistered has this handler attached, but both radio buttons sit in the same
        /// container, so checking either one toggles radRegistered and runs this handler. The
        /// installed branch reloads the selected SIP and sends an empty string when Path finds
        /// none; the manual branch re-reads the text box.
        /// </summary>
        private void rad_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radRegistered.Checked)
            {
                this.EnableRegisterdSection(true);
                this.cmb_SelectedIndexChanged(this.cmbPathReg, null);
                this.OnRegChanged(new SettingChangedEventArgs<string>(this.Path ?? string.Empty));
            }
            else if (this.radUnregistered.Checked)
            {
                this.EnableRegisterdSection(false);
                this.txt_TextChanged(this.txtPathUnreg, null);
                this.OnUnregChanged(new SettingChangedEventArgs<string>(this.FormatSIPPath(this.txtPathUnreg.Text)));
            }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            // The folder dialog starts at the current manual text when there is one; accepting a
            // folder sets the text, which runs txt_TextChanged.
            if (sender.Equals(this.btnUnregOpen))
            {
                FolderBrowserDialog dialog = new FolderBrowserDialog {
                    ShowNewFolderButton = false
                };
                if (!string.IsNullOrEmpty(this.txtPathUnreg.Text))
                {
                    dialog.SelectedPath = this.txtPathUnreg.Text;
                }
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this.txtPathUnreg.Text = dialog.SelectedPath;
                }
            }
        }

        private void UcSetSIP_Load(object sender, EventArgs e)
        {
            // The names are added only when the SIP is not locked and PreInit has not already
            // added them.
            string[] sIPNames = this.mSIPReader.SIPNames;
            if (sIPNames != null)
            {
                if (!this.mSipIsFix && !this.sipsPreInitialized)
                {
                    this.cmbPathReg.Items.AddRange(sIPNames);
                }
                // SetOperationMode switched Edit mode to DropDown style. Switching back to
                // DropDownList can drop text that is not an item, so each text is saved first and
                // written back after each style change. Change events are muted meanwhile so that
                // the restore is not reported as a user change.
                if (base.OpMode == OperationMode.Edit)
                {
                    this.mIgnoreSIPUpdateEvents = true;
                    string text = this.cmbPathReg.Text;
                    string str2 = this.cmbPlatform.Text;
                    string str3 = this.cmbCompiler.Text;
                    string str4 = this.cmbDerivative.Text;
                    this.cmbPathReg.DropDownStyle = ComboBoxStyle.DropDownList;
                    this.cmbPathReg.Text = text;
                    this.cmbPlatform.DropDownStyle = ComboBoxStyle.DropDownList;
                    this.cmbPlatform.Text = str2;
                    this.cmbCompiler.DropDownStyle = ComboBoxStyle.DropDownList;
                    this.cmbCompiler.Text = str3;
                    this.cmbDerivative.DropDownStyle = ComboBoxStyle.DropDownList;
                    this.cmbDerivative.Text = str4;
                    this.mIgnoreSIPUpdateEvents = false;
                }
            }
            // Same rule for the merge button as at the end of SetOperationMode, applied again once
            // the control has loaded.
            if (this.mToolMerger.IsAvailable && (((((base.OpMode == OperationMode.Create) || (base.OpMode == OperationMode.Edit)) || ((base.OpMode == OperationMode.CreateOutOfExisting) || (base.OpMode == OperationMode.FlexRayFBL))) || (base.OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)) && !this.mSipIsFix))
            {
                this.btnSIPNew.Enabled = true;
            }
            else
            {
                this.btnSIPNew.Enabled = false;
            }
        }

        /// <summary>
        /// Splits the environment panel into two columns. With the designer width 502 and the
        /// platform box at x 74, the width is 251 - 74 - 6 = 171. The derivative label moves to x
        /// 251 and its combo box to 8 pixels after the label.
        /// </summary>
        private void panEnv_SizeChanged(object sender, EventArgs e)
        {
            int num = ((this.panEnv.Width / 2) - this.cmbPlatform.Location.X) - 6;
            this.cmbPlatform.Width = num;
            this.lblDerivative.Location = new Point(this.panEnv.Width / 2, this.lblDerivative.Location.Y);
            this.cmbDerivative.Location = new Point((this.lblDerivative.Location.X + this.lblDerivative.Width) + 8, this.cmbDerivative.Location.Y);
            this.cmbDerivative.Width = num;
            this.cmbCompiler.Width = num;
        }

        private void btnSIPNew_Click(object sender, EventArgs e)
        {
            this.MergeSips();
        }

        private void ctxMenu_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Both items only rewrite the manual text, which then runs txt_TextChanged; a
            // conversion that throws leaves the text as it was.
            if (!string.IsNullOrEmpty(this.txtPathUnreg.Text))
            {
                if (e.ClickedItem.Equals(this.ctxItemMakeAbs))
                {
                    try
                    {
                        string str = DVProjectAssistant.Misc.Helper.ResolvePath(this.txtPathUnreg.Text);
                        this.txtPathUnreg.Text = str;
                    }
                    catch
                    {
                    }
                }
                else if (e.ClickedItem.Equals(this.ctxItemMakeRel))
                {
                    try
                    {
                        string str2 = DVProjectAssistant.Misc.Helper.MakePathRelative(this.txtPathUnreg.Text);
                        this.txtPathUnreg.Text = str2;
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void txtPathUnreg_DragEnter(object sender, DragEventArgs e)
        {
            // A copy effect is offered only when the dragged data yields a directory; otherwise
            // the effect is left as it is.
            DirectoryInfo pathOutOfDragEventArgs = DVProjectAssistant.Misc.Helper.GetPathOutOfDragEventArgs(e);
            if (pathOutOfDragEventArgs != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
        }

        private void txtPathUnreg_DragDrop(object sender, DragEventArgs e)
        {
            // The dropped folder's full path replaces the manual text and runs txt_TextChanged.
            DirectoryInfo pathOutOfDragEventArgs = DVProjectAssistant.Misc.Helper.GetPathOutOfDragEventArgs(e);
            if (pathOutOfDragEventArgs != null)
            {
                this.txtPathUnreg.Text = pathOutOfDragEventArgs.FullName;
            }
        }

        private void ckbTelbevoSIP_CheckedChanged(object sender, EventArgs e)
        {
            // CheckSIP runs first so that SIPTypeChanged already reflects the new checkbox state
            // before ConsiderFBLChanged is raised.
            this.CheckSIP();
            this.OnConsiderFBLChanged(new SettingChangedEventArgs<bool>(this.ckbTelbevoSIP.Visible && this.ckbTelbevoSIP.Checked));
        }

        private void ckbTelbevoSIP_VisibleChanged(object sender, EventArgs e)
        {
            // Hiding the checkbox makes the reported value false even while it stays checked.
            this.OnConsiderFBLChanged(new SettingChangedEventArgs<bool>(this.ckbTelbevoSIP.Visible && this.ckbTelbevoSIP.Checked));
        }

        /// <summary>
        /// Clears earlier marks, then checks the active option and stops at the first failure,
        /// showing its message and marking that section. An installed SIP must resolve by name,
        /// pass CheckFolder, and have initial and update generator tools in its parent folder that
        /// are available and at least their minimum versions. Version errors include the current
        /// and the needed version. Exceptions thrown during the tool checks are swallowed, and the
        /// check goes on to the environment. Finally, platform, compiler and derivative must all be
        /// non-empty.
        /// </summary>
        protected override bool DoCheck()
        {
            this.MarkWithError(false, Section.All);
            this.ResetToolTips();
            if (this.radRegistered.Checked)
            {
                if (string.IsNullOrEmpty(this.cmbPathReg.Text))
                {
                    base.SetError(this.lblRegistered, Resources.TTIP_ERROR_SIP_REG_NO_SELECT);
                    this.MarkWithError(true, Section.Registered);
                    return false;
                }
                if (this.mSIPReader != null)
                {
                    DVProjectAssistant.Misc.ISIP byPath = null;
                    if ((base.OpMode == OperationMode.Edit) || (base.OpMode == OperationMode.Update))
                    {
                        byPath = this.mSIPReader.GetSIPByName(this.cmbPathReg.Text);
                    }
                    else
                    {
                        byPath = this.mSIPReader.GetSIPByName(this.cmbPathReg.Text);
                    }
                    if (byPath == null)
                    {
                        base.SetError(this.lblRegistered, Resources.TTIP_ERROR_ERROR_READING_SIP);
                        this.MarkWithError(true, Section.Registered);
                        return false;
                    }
                    if (!DVProjectAssistant.Misc.Checks.CheckFolder(byPath.Path))
                    {
                        base.SetError(this.lblRegistered, DVProjectAssistant.Misc.Checks.GetLastErrorMessages());
                        this.MarkWithError(true, Section.Registered);
                        return false;
                    }
                    try
                    {
                        ToolInitialGen gen = new ToolInitialGen(Directory.GetParent(byPath.Path).FullName);
                        if (!gen.IsAvailable)
                        {
                            base.SetError(this.lblRegistered, Resources.TTIP_ERROR_INITIAL_NOT_AVAILABLE);
                            this.MarkWithError(true, Section.Registered);
                            return false;
                        }
                        if (!gen.ReqMinVersion)
                        {
                            this.SetError(this.lblRegistered, Resources.TTIP_ERROR_INITIAL_TOO_OLD + "(Current: " + gen.ToolVersion + ", Needed: " + gen.MinVersion + ")");
                            this.MarkWithError(true, Section.Registered);
                            return false;
                        }
                        ToolUpdateGen gen2 = new ToolUpdateGen(Directory.GetParent(byPath.Path).FullName);
                        if (!gen2.IsAvailable)
                        {
                            base.SetError(this.lblRegistered, Resources.TTIP_ERROR_UPDATE_NOT_AVAILABLE);
                            this.MarkWithError(true, Section.Registered);
                            return false;
                        }
                        if (!gen2.ReqMinVersion)
                        {
                            this.SetError(this.lblRegistered, Resources.TTIP_ERROR_UPDATE_TOO_OLD + "(Current: " + gen2.ToolVersion + ", Needed: " + gen2.MinVersion + ")");
                            this.MarkWithError(true, Section.Registered);
                            return false;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            if (this.radUnregistered.Checked)
            {
                // CheckFolder gets the text as typed; the project folder is combined in only for
                // the generator tool lookup below.
                if (!DVProjectAssistant.Misc.Checks.CheckFolder(this.txtPathUnreg.Text))
                {
                    base.SetError(this.lblUnregistered, DVProjectAssistant.Misc.Checks.GetLastErrorMessages());
                    this.MarkWithError(true, Section.Unregistered);
                    return false;
                }
                try
                {
                    string path = this.txtPathUnreg.Text;
                    if (!System.IO.Path.IsPathRooted(path))
                    {
                        path = System.IO.Path.Combine(this.mPrjFolder, path);
                    }
                    // The tool folder is the parent of a SIP folder, or the Generators subfolder
                    // of a SIP root; any other folder fails with either the CFG5 message or the
                    // generic no-SIP message.
                    if (DVProjectAssistant.Misc.SIP.IsDirSIP(path))
                    {
                        path = Directory.GetParent(path).FullName;
                    }
                    else if (DVProjectAssistant.Misc.SIP.IsDirSIPRoot(path))
                    {
                        path = System.IO.Path.Combine(path, "Generators");
                    }
                    else
                    {
                        if (this.isCFG5Sip(path))
                        {
                            base.SetError(this.lblUnregistered, Resources.TTIP_ERROR_SIP_NOT_SUPPORTED_CFG5);
                            this.MarkWithError(true, Section.Unregistered);
                            return false;
                        }
                        base.SetError(this.lblUnregistered, Resources.TTIP_ERROR_SIP_NO_SIP_PATH);
                        this.MarkWithError(true, Section.Unregistered);
                        return false;
                    }
                    ToolInitialGen gen3 = new ToolInitialGen(path);
                    if (!gen3.IsAvailable)
                    {
                        base.SetError(this.lblUnregistered, Resources.TTIP_ERROR_INITIAL_NOT_AVAILABLE);
                        this.MarkWithError(true, Section.Unregistered);
                        return false;
                    }
                    if (!gen3.ReqMinVersion)
                    {
                        this.SetError(this.lblUnregistered, Resources.TTIP_ERROR_INITIAL_TOO_OLD + "(Current: " + gen3.ToolVersion + ", Needed: " + gen3.MinVersion + ")");
                        this.MarkWithError(true, Section.Unregistered);
                        return false;
                    }
                    ToolUpdateGen gen4 = new ToolUpdateGen(path);
                    if (!gen4.IsAvailable)
                    {
                        base.SetError(this.lblUnregistered, Resources.TTIP_ERROR_UPDATE_NOT_AVAILABLE);
                        this.MarkWithError(true, Section.Unregistered);
                        return false;
                    }
                    if (!gen4.ReqMinVersion)
                    {
                        this.SetError(this.lblUnregistered, Resources.TTIP_ERROR_UPDATE_TOO_OLD + "(Current: " + gen4.ToolVersion + ", Needed: " + gen4.MinVersion + ")");
                        this.MarkWithError(true, Section.Unregistered);
                        return false;
                    }
                }
                catch
                {
                }
            }
            // This check is also reached by an installed SIP when no reader exists, and after a
            // swallowed exception.
            if ((string.IsNullOrEmpty(this.cmbPlatform.Text) || string.IsNullOrEmpty(this.cmbCompiler.Text)) || string.IsNullOrEmpty(this.cmbDerivative.Text))
            {
                this.MarkWithError(true, Section.Environment);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when a Generators/Components folder is found and the SIP built from it
        /// reports IsCFG5SIP. That folder is looked for under the given path. Failing that, the
        /// path itself is accepted when its last two folder names are generators and components,
        /// compared without case. For example, C:\S checks C:\S\Generators\Components first.
        /// </summary>
        private bool isCFG5Sip(string sipPath)
        {
            bool flag = false;
            DVProjectAssistant.Misc.SIP sip;
            if (!System.IO.Path.IsPathRooted(sipPath))
            {
                sipPath = System.IO.Path.Combine(this.mPrjFolder, sipPath);
            }
            string str = null;
            string path = sipPath + System.IO.Path.DirectorySeparatorChar + "Generators" + System.IO.Path.DirectorySeparatorChar + "Components";
            if (Directory.Exists(path))
            {
                str = path;
            }
            else
            {
                DirectoryInfo info = new DirectoryInfo(sipPath);
                if (info.Name.ToLower().Equals("components") && info.Parent.Name.ToLower().Equals("generators"))
                {
                    str = info.FullName;
                }
            }
            if (str != null)
            {
                sip = new DVProjectAssistant.Misc.SIP("", str);
                return sip.IsCFG5SIP;
            }
            return flag;
        }

        /// <summary>
        /// The components container owns the context menu and the image list created in
        /// InitializeComponent.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// radRegistered is checked before its handler is attached, so building the control fires
        /// no change event. The manual box, the browse button and the three environment combo boxes
        /// start disabled. Each SetChildIndex(..., 0) call brings a control to the front, so the
        /// last one moved, btnStep, ends up frontmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(UcSetSIP));
            this.radRegistered = new RadioButton();
            this.radUnregistered = new RadioButton();
            this.cmbPathReg = new ComboBox();
            this.txtPathUnreg = new TextBox();
            this.ctxMenu = new ContextMenuStrip(this.components);
            this.ctxItemMakeAbs = new ToolStripMenuItem();
            this.ctxItemMakeRel = new ToolStripMenuItem();
            this.imgsMisc = new ImageList(this.components);
            this.btnUnregOpen = new Button();
            this.btnSIPNew = new Button();
            this.panEnv = new Panel();
            this.cmbDerivative = new ComboBox();
            this.lblDerivative = new Label();
            this.cmbCompiler = new ComboBox();
            this.lblCompiler = new Label();
            this.cmbPlatform = new ComboBox();
            this.lblPlatform = new Label();
            this.lblRegistered = new Label();
            this.lblUnregistered = new Label();
            this.lblFBLSIP = new Label();
            this.ckbTelbevoSIP = new CheckBox();
            this.ctxMenu.SuspendLayout();
            this.panEnv.SuspendLayout();
            base.SuspendLayout();
            base.lblStepName.Size = new Size(262, 0x11);
            base.lblStepName.Text = "Software Integration Package (SIP)";
            base.btnStep.FlatAppearance.BorderColor = Color.White;
            base.btnStep.FlatAppearance.BorderSize = 0;
            base.btnStep.FlatAppearance.MouseDownBackColor = Color.Transparent;
            base.btnStep.FlatAppearance.MouseOverBackColor = Color.Transparent;
            base.btnStep.Image = (Image) manager.GetObject("btnStep.Image");
            base.btnStep.ImageIndex = -1;
            this.radRegistered.AutoSize = true;
            this.radRegistered.Checked = true;
            this.radRegistered.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.radRegistered.Location = new Point(0x1d, 0x2a);
            this.radRegistered.Name = "radRegistered";
            this.radRegistered.Size = new Size(0x4d, 0x11);
            this.radRegistered.TabIndex = 4;
            this.radRegistered.TabStop = true;
            this.radRegistered.Text = "Installed:";
            this.radRegistered.UseVisualStyleBackColor = true;
            this.radRegistered.CheckedChanged += new EventHandler(this.rad_CheckedChanged);
            this.radUnregistered.AutoSize = true;
            this.radUnregistered.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.radUnregistered.Location = new Point(0x1d, 0x62);
            this.radUnregistered.Name = "radUnregistered";
            this.radUnregistered.Size = new Size(100, 0x11);
            this.radUnregistered.TabIndex = 5;
            this.radUnregistered.Text = "Manual Path:";
            this.radUnregistered.UseVisualStyleBackColor = true;
            this.cmbPathReg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbPathReg.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPathReg.FormattingEnabled = true;
            this.cmbPathReg.Location = new Point(0x88, 0x29);
            this.cmbPathReg.Name = "cmbPathReg";
            this.cmbPathReg.Size = new Size(0x18b, 0x15);
            this.cmbPathReg.Sorted = true;
            this.cmbPathReg.TabIndex = 6;
            this.cmbPathReg.SelectedIndexChanged += new EventHandler(this.cmb_SelectedIndexChanged);
            this.txtPathUnreg.AllowDrop = true;
            this.txtPathUnreg.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.txtPathUnreg.ContextMenuStrip = this.ctxMenu;
            this.txtPathUnreg.Enabled = false;
            this.txtPathUnreg.Location = new Point(0x88, 0x61);
            this.txtPathUnreg.Name = "txtPathUnreg";
            this.txtPathUnreg.Size = new Size(0x167, 20);
            this.txtPathUnreg.TabIndex = 7;
            this.txtPathUnreg.TextChanged += new EventHandler(this.txt_TextChanged);
            this.txtPathUnreg.DragDrop += new DragEventHandler(this.txtPathUnreg_DragDrop);
            this.txtPathUnreg.DragEnter += new DragEventHandler(this.txtPathUnreg_DragEnter);
            this.ctxMenu.Items.AddRange(new ToolStripItem[] { this.ctxItemMakeAbs, this.ctxItemMakeRel });
            this.ctxMenu.Name = "ctxMenu";
            this.ctxMenu.Size = new Size(0xeb, 70);
            this.ctxMenu.ItemClicked += new ToolStripItemClickedEventHandler(this.ctxMenu_ItemClicked);
            this.ctxItemMakeAbs.Name = "ctxItemMakeAbs";
            this.ctxItemMakeAbs.Size = new Size(0xea, 0x16);
            this.ctxItemMakeAbs.Text = "Make absolute";
            this.ctxItemMakeRel.Name = "ctxItemMakeRel";
            this.ctxItemMakeRel.Size = new Size(0xea, 0x16);
            this.ctxItemMakeRel.Text = "Make relative to Project Folder";
            this.imgsMisc.ImageStream = (ImageListStreamer) manager.GetObject("imgsMisc.ImageStream");
            this.imgsMisc.TransparentColor = Color.Black;
            this.imgsMisc.Images.SetKeyName(0, "open.png");
            this.btnUnregOpen.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnUnregOpen.BackColor = SystemColors.Control;
            this.btnUnregOpen.Enabled = false;
            this.btnUnregOpen.ImageIndex = 0;
            this.btnUnregOpen.ImageList = this.imgsMisc;
            this.btnUnregOpen.Location = new Point(0x1f5, 0x5f);
            this.btnUnregOpen.Name = "btnUnregOpen";
            this.btnUnregOpen.Size = new Size(30, 0x17);
            this.btnUnregOpen.TabIndex = 10;
            this.btnUnregOpen.UseVisualStyleBackColor = true;
            this.btnUnregOpen.Click += new EventHandler(this.btn_Click);
            this.btnSIPNew.BackColor = SystemColors.Control;
            this.btnSIPNew.Location = new Point(0x1d, 0x44);
            this.btnSIPNew.Name = "btnSIPNew";
            this.btnSIPNew.Size = new Size(0x5f, 0x17);
            this.btnSIPNew.TabIndex = 11;
            this.btnSIPNew.Text = "Merge SIPs";
            this.btnSIPNew.UseVisualStyleBackColor = true;
            this.btnSIPNew.Click += new EventHandler(this.btnSIPNew_Click);
            this.panEnv.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.panEnv.BackColor = SystemColors.ControlDark;
            this.panEnv.Controls.Add(this.cmbDerivative);
            this.panEnv.Controls.Add(this.lblDerivative);
            this.panEnv.Controls.Add(this.cmbCompiler);
            this.panEnv.Controls.Add(this.lblCompiler);
            this.panEnv.Controls.Add(this.cmbPlatform);
            this.panEnv.Controls.Add(this.lblPlatform);
            this.panEnv.Location = new Point(0x1d, 0x7b);
            this.panEnv.Name = "panEnv";
            this.panEnv.Size = new Size(0x1f6, 0x40);
            this.panEnv.TabIndex = 12;
            this.panEnv.SizeChanged += new EventHandler(this.panEnv_SizeChanged);
            this.cmbDerivative.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbDerivative.Enabled = false;
            this.cmbDerivative.FormattingEnabled = true;
            this.cmbDerivative.Location = new Point(0x146, 0x24);
            this.cmbDerivative.Name = "cmbDerivative";
            this.cmbDerivative.Size = new Size(0xab, 0x15);
            this.cmbDerivative.TabIndex = 5;
            this.cmbDerivative.SelectedIndexChanged += new EventHandler(this.cmb_SelectedIndexChanged);
            this.lblDerivative.AutoSize = true;
            this.lblDerivative.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblDerivative.Location = new Point(0xfb, 0x27);
            this.lblDerivative.Name = "lblDerivative";
            this.lblDerivative.Size = new Size(0x45, 13);
            this.lblDerivative.TabIndex = 4;
            this.lblDerivative.Text = "Derivative:";
            this.cmbCompiler.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbCompiler.Enabled = false;
            this.cmbCompiler.FormattingEnabled = true;
            this.cmbCompiler.Location = new Point(0x4a, 0x24);
            this.cmbCompiler.Name = "cmbCompiler";
            this.cmbCompiler.Size = new Size(0xab, 0x15);
            this.cmbCompiler.TabIndex = 3;
            this.cmbCompiler.SelectedIndexChanged += new EventHandler(this.cmb_SelectedIndexChanged);
            this.lblCompiler.AutoSize = true;
            this.lblCompiler.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblCompiler.Location = new Point(3, 0x27);
            this.lblCompiler.Name = "lblCompiler";
            this.lblCompiler.Size = new Size(0x3b, 13);
            this.lblCompiler.TabIndex = 2;
            this.lblCompiler.Text = "Compiler:";
            this.cmbPlatform.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbPlatform.Enabled = false;
            this.cmbPlatform.FormattingEnabled = true;
            this.cmbPlatform.Location = new Point(0x4a, 9);
            this.cmbPlatform.Name = "cmbPlatform";
            this.cmbPlatform.Size = new Size(0xab, 0x15);
            this.cmbPlatform.TabIndex = 1;
            this.cmbPlatform.SelectedIndexChanged += new EventHandler(this.cmb_SelectedIndexChanged);
            this.lblPlatform.AutoSize = true;
            this.lblPlatform.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblPlatform.Location = new Point(3, 12);
            this.lblPlatform.Name = "lblPlatform";
            this.lblPlatform.Size = new Size(0x39, 13);
            this.lblPlatform.TabIndex = 0;
            this.lblPlatform.Text = "Platform:";
            this.lblRegistered.AutoSize = true;
            this.lblRegistered.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblRegistered.Location = new Point(0x2d, 0x2c);
            this.lblRegistered.Name = "lblRegistered";
            this.lblRegistered.Size = new Size(0x3b, 13);
            this.lblRegistered.TabIndex = 13;
            this.lblRegistered.Text = "Installed:";
            this.lblUnregistered.AutoSize = true;
            this.lblUnregistered.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblUnregistered.Location = new Point(0x2d, 100);
            this.lblUnregistered.Name = "lblUnregistered";
            this.lblUnregistered.Size = new Size(0x52, 13);
            this.lblUnregistered.TabIndex = 14;
            this.lblUnregistered.Text = "Manual Path:";
            this.lblFBLSIP.AutoSize = true;
            this.lblFBLSIP.Location = new Point(0x85, 0x44);
            this.lblFBLSIP.Name = "lblFBLSIP";
            this.lblFBLSIP.Size = new Size(0x17b, 13);
            this.lblFBLSIP.TabIndex = 15;
            this.lblFBLSIP.Text = "The selected SIP is a FBL SIP and cannot be used to configure an application.";
            this.lblFBLSIP.Visible = false;
            this.ckbTelbevoSIP.AutoSize = true;
            this.ckbTelbevoSIP.Location = new Point(0x1d, 0xc1);
            this.ckbTelbevoSIP.Name = "ckbTelbevoSIP";
            this.ckbTelbevoSIP.Size = new Size(0x79, 0x11);
            this.ckbTelbevoSIP.TabIndex = 0x10;
            this.ckbTelbevoSIP.Text = "Use SIP as FBL SIP";
            this.ckbTelbevoSIP.UseVisualStyleBackColor = true;
            this.ckbTelbevoSIP.Visible = false;
            this.ckbTelbevoSIP.CheckedChanged += new EventHandler(this.ckbTelbevoSIP_CheckedChanged);
            this.ckbTelbevoSIP.VisibleChanged += new EventHandler(this.ckbTelbevoSIP_VisibleChanged);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            base.Controls.Add(this.lblUnregistered);
            base.Controls.Add(this.lblRegistered);
            base.Controls.Add(this.ckbTelbevoSIP);
            base.Controls.Add(this.lblFBLSIP);
            base.Controls.Add(this.panEnv);
            base.Controls.Add(this.btnSIPNew);
            base.Controls.Add(this.btnUnregOpen);
            base.Controls.Add(this.txtPathUnreg);
            base.Controls.Add(this.cmbPathReg);
            base.Controls.Add(this.radUnregistered);
            base.Controls.Add(this.radRegistered);
            base.Name = "UcSetSIP";
            base.Size = new Size(0x216, 0xda);
            base.StepLongId = "Software Integration Package (SIP)";
            base.StepShortId = 4;
            base.Load += new EventHandler(this.UcSetSIP_Load);
            base.Controls.SetChildIndex(this.radRegistered, 0);
            base.Controls.SetChildIndex(this.radUnregistered, 0);
            base.Controls.SetChildIndex(this.cmbPathReg, 0);
            base.Controls.SetChildIndex(this.txtPathUnreg, 0);
            base.Controls.SetChildIndex(this.btnUnregOpen, 0);
            base.Controls.SetChildIndex(this.btnSIPNew, 0);
            base.Controls.SetChildIndex(this.panEnv, 0);
            base.Controls.SetChildIndex(this.lblFBLSIP, 0);
            base.Controls.SetChildIndex(this.ckbTelbevoSIP, 0);
            base.Controls.SetChildIndex(this.lblRegistered, 0);
            base.Controls.SetChildIndex(this.lblUnregistered, 0);
            base.Controls.SetChildIndex(base.lblStepName, 0);
            base.Controls.SetChildIndex(base.btnStep, 0);
            this.ctxMenu.ResumeLayout(false);
            this.panEnv.ResumeLayout(false);
            this.panEnv.PerformLayout();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        /// <summary>
        /// Selects the labels that MarkWithError colors; All covers the labels of the three other
        /// sections.
        /// </summary>
        private enum Section
        {
            All,
            Registered,
            Unregistered,
            Environment
        }
    }
}
