/*
 * Settings panel step that collects a project's input files and reports them to listeners as
 * setting-change events. The user picks one of three approaches with radio buttons: single ECU,
 * multiple ECU or multiple config. Each approach has its own InputFileHandler and user-added file
 * list, and the single and multiple approaches also keep a backup of the list box contents.
 * Adding, removing, replacing or moving entries in lstExtr goes through the active handler and
 * ends in UpdateProject, which broadcasts the current file sets. The multiple approaches also need
 * a definition file, opened from XML or created through dialogs, whose path sits in txtDefFile.
 * The CreateOutOfExisting modes hide the radios and route everything through a separate
 * existing-project handler instead, and DoCheck validates the whole step.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml;
using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Forms.MultiConfig;
using DVProjectAssistant.Forms.MultiConfig.LegacyModel;
using DVProjectAssistant.Forms.MultiConfig.Model;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.SettingsPanels
{
    /// <summary>
    /// Keeps three parallel sets of state, one per approach, and picks among them by which radio
    /// button is checked, so any code that reads the active handler or user list must run after the
    /// radios show the intended approach.
    /// </summary>
    public class UcSetInputFiles : UcSettingsPanel, ICheck
    {
        #region PRIVATE_CONTROLS

        /// <summary>
        /// Container for designer components such as imgsMisc and ctxItemActions; Dispose releases
        /// it.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private RadioButton radSingle;
        private RadioButton radMulti;
        /// <summary>
        /// Central list of input file paths for the active approach; most operations edit or
        /// rebuild it and then call UpdateProject so listeners see the new state.
        /// </summary>
        private ListBox lstExtr;
        private Button btnExtrAdd;
        private Button btnExtrRem;
        /// <summary>
        /// Holds the definition file path for both multiple approaches; Mecu and Imc read and write
        /// this same box, and txt_TextChanged decides which event a change raises.
        /// </summary>
        private TextBox txtDefFile;
        private Label lblDefFile;
        private ImageList imgsMisc;
        private Button btnOpenDefFile;
        private Button btnNewDef;
        /// <summary>
        /// Lists the ECU instances found by the active handler and sits at the same location as
        /// txtDefFile, so the layout methods show one or the other; ckbLstEcuInst_ItemCheck keeps
        /// at most one item checked outside Edit mode.
        /// </summary>
        private CheckedListBox ckbLstEcuInst;
        private Label lblECUInst;
        private Button btnClear;
        /// <summary>
        /// Shares its location with btnExtrRem; PerformSingleMultipleSwitch shows this one in
        /// single mode and the remove button in the multiple approaches.
        /// </summary>
        private Button btnShowItemActions;
        private ContextMenuStrip ctxItemActions;
        private ToolStripMenuItem tsmiMoveUp;
        private ToolStripMenuItem tsmiMoveDown;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsmiReplace;
        private ToolStripMenuItem tsmiRemove;
        private Label lblExistFiles;
        private RadioButton radMultiConfig;
        private Label lblAsrPkgImport;
        private ComboBox cmbASRPkgImport;
        /// <summary>
        /// btnUpdateMecuFile and btnUpdateImcFile share one location; SetMulipleMode and
        /// SetMultipleConfigMode each show exactly one of them.
        /// </summary>
        private Button btnUpdateMecuFile;
        private Button btnUpdateImcFile;

        #endregion // PRIVATE_CONTROLS

        #region MEMBERS

        /// <summary>
        /// Dialog last opened by HandleNewDef for the multiple approach; its DefFilePath is read
        /// after ShowDialog returns OK.
        /// </summary>
        private FrmMultiECUDef mFrmMecu = null;
        /// <summary>
        /// When true, PerformSingleMultipleSwitch restores the user-added list instead of reparsing
        /// the remembered MECU file; the setter raises CreateNewChanged on change.
        /// </summary>
        private bool mCreateNewDefFile;
        /// <summary>
        /// Counterpart for the multiple config approach; unlike the MECU flag its setter raises no
        /// event.
        /// </summary>
        private bool mCreateNewImcDefFile;
        private string mMasterFile;
        private string mDefNewMecu;
        
        /// <summary>
        /// One handler per approach, created in the constructor; ActiveInputFileHandler chooses
        /// among them from the radio buttons, and each keeps its own files, so switching approaches
        /// does not mix their lists.
        /// </summary>
        private InputFileHandler mInputFileHandlerSingle;
        private InputFileHandler mInputFileHandlerMultiple;
        private InputFileHandler mInputFileHandlerMultipleConfig;

        /// <summary>
        /// Set by SetDBCs, SetFIBEXs and SetLDFs and cleared by the CheckAvailable methods once no
        /// matching file remains; while the DBC or FIBEX flag is set, the EcuExs setter ignores
        /// values.
        /// </summary>
        private bool mDBCsSet = false;
        private bool mFIBEXsSet = false;
        private bool mLDFsSet = false;
        
        /// <summary>
        /// Index of the checked ECU instance in single mode, or -1 when none;
        /// PerformSingleMultipleSwitch uses it to check the instance again after the list is
        /// rebuilt.
        /// </summary>
        private int mECUInstCheckedIndexSingle = -1;

        /// <summary>
        /// Resolved path set through SetSIPPath; while it is empty, SetASRLegacyVersions, the MECU
        /// update check and the definition dialogs get no SIP to work with.
        /// </summary>
        private string mSIPPath;

        /// <summary>
        /// Created from the SIP path; the file dialogs offer DBC, FIBEX, LDF and VSDE filters only
        /// when this tool exists and reports support for them.
        /// </summary>
        private ToolDBC2SysDescr mDBC2SysDesc;

        /// <summary>
        /// Copied from the active handler after each successful AddFilesAt and sent out by
        /// UpdateProject.
        /// </summary>
        private string mTemporaryDirectory;

        /// <summary>
        /// Cleared by DisablePackageImport and never set back to true by any member here, so once a
        /// mode disables package import the combo stays disabled.
        /// </summary>
        private bool mPackageImportEnabled = true;

        /// <summary>
        /// Assigned only in the Update and Update_FlexRayFBL cases of SetOperationMode;
        /// OpenDefFile, OpenImcDefFile, SetUpdateMultiDefinitionFile and DoCheck read it alongside
        /// OpMode.
        /// </summary>
        private OperationMode mPrivateOpMode;

        #region USER_ADD_CONTROL

        //The list of user added files in a multiple approach
        List<string> mUserAddedFilesSingle;
        /// <summary>
        /// Files the user added, one list per approach; PerformSingleMultipleSwitch refills lstExtr
        /// from these in the multiple approaches, and removals and HandleClear drop entries from
        /// the active list.
        /// </summary>
        List<string> mUserAddedFilesMultiple;
        List<string> mUserAddedFilesMultipleConfig;

        //The last added definition file for a mutliple approach
        string mUserAddedFileMECU;
        /// <summary>
        /// Together with mUserAddedFileMECU, remembers the last definition file opened per multiple
        /// approach, so switching back reparses it; HandleClear resets the one for the current
        /// approach.
        /// </summary>
        string mUserAddedFileImc;

        //List of input files backups, only for single/multiple mode
        List<string> mFileListBakSingle = new List<string>();
        /// <summary>
        /// Snapshots of lstExtr taken by CreateInputFilesBackup before the list is cleared; the
        /// multiple and multiple config approaches share mFileListBakMultiple, while single mode
        /// gets its files back from mFileListBakSingle.
        /// </summary>
        List<string> mFileListBakMultiple = new List<string>();

        //Whether the list box currently holds the files of the single approach
        bool mFileListBakIsSingle = true;
        #endregion // USER_ADD_CONTROL

        // used by OperationMode.CreateOutOfExisting
        private InputFileHandlerExistingProject mInputFileHandlerExistingProject;

        /// <summary>
        /// Text of the first ECU instance checked while name tracking is on; a later single
        /// selection with a different name triggers the rename warning in ckbLstEcuInst_ItemCheck.
        /// </summary>
        private string mCheckedItemText = null;

        /// <summary>
        /// Turned on by the Update modes in SetOperationMode; enables the instance name tracking in
        /// the ItemCheck handler and the rechecking in SetCkbLstStyle.
        /// </summary>
        private bool mRememberCheckedItemText = false;

        /// <summary>
        /// Text of the item in the latest ItemCheck event while tracking is on, whether that item
        /// was being checked or unchecked.
        /// </summary>
        private string mLastCheckedItemText = null;

        /// <summary>
        /// Selects which labels or radio buttons MarkWithError recolors; All touches every one of
        /// them and is what DoCheck uses to reset before its rules run.
        /// </summary>
        private enum Section
        {
            All,
            DefFile,
            Single,
            Multi,
            ECUInst,
            NewDefFile,
            MultiCfg,
            Existing
        }

        /// <summary>
        /// Set by DoCheck when the user agrees to an empty project; it also relaxes the single mode
        /// ECU instance rule.
        /// </summary>
        private bool mEmptyInput = false;

        /// <summary>
        /// Display files passed to AddDisplayFiles; in the Update modes OpenDefFile and
        /// OpenImcDefFile list these instead of parsing the definition file.
        /// </summary>
        private string[] mDispFiles;

        /// <summary>
        /// System description handed with the display files to the active handler by
        /// AddDisplayFilesInInputFileHandler.
        /// </summary>
        private string mTmpSysDesc;

        #endregion MEMBERS

        #region EVENTS

        /// <summary>
        /// Most of these events are raised together from UpdateProject; the rest come from property
        /// setters, the definition text box, the ECU instance list, the legacy ASR version lookup
        /// and the package import combo.
        /// </summary>
        public event StringSettingChangedHandler MecuChanged;
        public event StringListSettingChangedHandler ECUExsChanged;
        public event BoolSettingChangedHandler CreateNewChanged;
        public event StringSettingChangedHandler MasterFileChanged;
        public event EcuTypeChangedHandler EcuTypeChanged;
        public event StringListSettingChangedHandler SysDescsChanged;
        public event StringListSettingChangedHandler ECUExToCreateChanged;
        public event StringListSettingChangedHandler DBCsChanged;
        public event StringListSettingChangedHandler FIBEXsChanged;
        public event StringSettingChangedHandler TemporaryDirectoryChanged;
        public event StringListSettingChangedHandler LDFsChanged;
        public event StringListSettingChangedHandler DisplayFilesChanged;
        public event StringListSettingChangedHandler ExistingEcuCFilesChanged;
        public event StringSettingChangedHandler ExistingEcucPrjNameChanged;
        public event StringListSettingChangedHandler ExistingSystemFilesChanged;
        public event StringSettingChangedHandler ExistingEcucExtractChanged;
        public event StringSettingChangedHandler ExistingDpaFileChanged;
        public event StringSettingChangedHandler ExistingDpaDvWsFileChanged;
        public event StringSettingChangedHandler ExistingEcucFolderChanged;
        public event StringSettingChangedHandler ImcChanged;
        public event BoolSettingChangedHandler EmptyInputChanged;        
        public event StringSettingChangedHandler LegacyASRVersionChanged;
        public event StringSettingChangedHandler PackageImportModeChanged;

        #endregion EVENTS

        #region PROPERTIES

        /// <summary>
        /// Gets or sets The ECU extracts. 
        /// </summary>
        public string[] EcuExs
        {
            // Collects every string item of lstExtr in display order; SysDesc returns the same
            // list, so the two properties differ only in their setters.
            get
            {
                List<string> ecuExs = new List<string>();

                foreach (var item in lstExtr.Items)
                {
                    if (item is string)
                        ecuExs.Add(item as string);
                }

                return ecuExs.ToArray();
            }

            set
            {
                // Values are ignored once DBC or FIBEX files were set through SetDBCs or
                // SetFIBEXs; otherwise they pass through AddFiles and are recorded as user added
                // for single mode or, in both other approaches, in the multiple list.
                if (value != null && (!mDBCsSet && !mFIBEXsSet ))
                {
                    AddFiles(value);

                    AddUserAddedFiles(radSingle.Checked, value);
                }
            }
        }

        public string[] SysDesc
        {
            get
            {
                List<string> sysDescs = new List<string>();

                foreach (var item in lstExtr.Items)
                {
                    if (item is string)
                        sysDescs.Add(item as string);
                }

                return sysDescs.ToArray();
            }

            set
            {               
                // Null is ignored; unlike EcuExs the files are not recorded as user added, and
                // Update repaints the control afterwards.
                if (value != null)
                {
                    AddFiles(value);
                    Update();
                }
            }
        }

        /// <summary>
        /// Gets or sets The MECU definition file.
        /// </summary>
        public string Mecu
        {
            // Mecu and Imc both wrap txtDefFile, so setting either raises MecuChanged or
            // ImcChanged depending on whether radMulti is checked at that moment.
            get { return txtDefFile.Text; }
            set { txtDefFile.Text = value; }
        }

        /// <summary>
        /// Gets or sets The IMC definition file.
        /// </summary>
        public string Imc
        {
            get { return txtDefFile.Text; }
            set { txtDefFile.Text = value; }
        }

        private EcuType _ecuTypeValue;
        /// <summary>
        /// Gets or sets The ECU type.
        /// </summary>
        public EcuType EcuTypeValue
        {
            get
            {
                return _ecuTypeValue;
            }

            set
            {
                // Setting the current type does nothing. The field is assigned before a radio
                // button is checked, so the CheckedChanged event raised by checking re-enters this
                // setter with an equal value and returns at once instead of switching twice.
                EcuType oldEcuType = EcuTypeValue;

                if (oldEcuType != value)
                {
                    //not a single value
                    _ecuTypeValue = value;

                    switch (value)
                    {
                        case EcuType.Single:
                            radSingle.Checked = true;
                            
                            // Outside Edit mode the switch clears and refills the list for the new
                            // approach; in Edit mode only control visibility changes, so the
                            // loaded files stay.
                            if (OpMode != OperationMode.Edit)
                                PerformSingleMultipleSwitch(true);
                            else
                                SetSingleMode();

                            OnEcuTypeChanged(new SettingChangedEventArgs<EcuType>(EcuType.Single));
                            break;

                        case EcuType.MultiEcu:
                            radMulti.Checked = true;
                            
                            if (OpMode != OperationMode.Edit)
                                PerformSingleMultipleSwitch(true);
                            else
                                SetMulipleMode();

                            OnEcuTypeChanged(new SettingChangedEventArgs<EcuType>(EcuType.MultiEcu));
                            break;

                        case EcuType.MulitConfig:
                            radMultiConfig.Checked = true;
                            
                            if (OpMode != OperationMode.Edit)
                                PerformSingleMultipleSwitch(true);
                            else
                                SetMultipleConfigMode();

                            OnEcuTypeChanged(new SettingChangedEventArgs<EcuType>(EcuType.MulitConfig));
                            break;

                        default:
                            break;
                    }
                }
            }
        }

        public bool CreateNewDefFile
        {
            get
            {
                return mCreateNewDefFile;
            }

            set
            {
                // Raises CreateNewChanged only on a real change; ResetFlags also goes through
                // here.
                if (value != mCreateNewDefFile)
                {
                    mCreateNewDefFile = value;
                    OnCreateNewChanged(new SettingChangedEventArgs<bool>(value));                  
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether a new Imc definition file should be created 
        /// </summary>
        public bool CreateNewImcDefFile
        {
            get
            {
                return mCreateNewImcDefFile;
            }

            set
            {
                // Stores the value only; no event tells listeners about IMC creation.
                if (value != mCreateNewImcDefFile)
                {
                    mCreateNewImcDefFile = value;                  
                }
            }
        }

        public string MasterFile
        {
            get
            {
                return mMasterFile;
            }

            set
            {
                // Null and unchanged values are ignored, so MasterFileChanged never carries null.
                if (value != null && !value.Equals(mMasterFile))
                {
                    mMasterFile = value;
                    OnMasterFileChanged(new SettingChangedEventArgs<string>(value));
                }
            }
        }

        public string DefNewMecu
        {
            get
            {
                return mDefNewMecu;
            }
            set
            {
                mDefNewMecu = value;
            }
        }
          
        public InputFileHandler ActiveInputFileHandler
        {
            get
            {
                // Falls back to the multiple config handler whenever neither single nor multiple
                // is checked.
                if (radSingle.Checked)
                    return mInputFileHandlerSingle;
                else if (radMulti.Checked)
                    return mInputFileHandlerMultiple;
                else
                    return mInputFileHandlerMultipleConfig;
            }
        }

        /// <summary>
        /// Gets the active file list based on the approach selected.
        /// </summary>
        private List<string> ActiveUserAddedFileList
        {
            get
            {
                // Uses the same radio order as ActiveInputFileHandler, so the handler and the user
                // list always belong to the same approach.
                if (radSingle.Checked)
                    return mUserAddedFilesSingle;
                else if (radMulti.Checked)
                    return mUserAddedFilesMultiple;
                else
                    return mUserAddedFilesMultipleConfig;
            }            
        }

        /// <summary>
        /// Flags if the Step contains springs.
        /// A single spring is empty if creation with an empty project is true
        /// </summary>
        public bool EmptyInput
        {
            get
            {
                return mEmptyInput;
            }            

            // Raises EmptyInputChanged on every assignment, even an unchanged one; DoCheck assigns
            // false at the start of every check.
            set
            {
                mEmptyInput = value;
                OnEmptyInputChanged(new SettingChangedEventArgs<bool>(value));
            }
        }

        public string SelectedEcuInstance
        {
            get
            {
                // Returns null for -1 or for an index the list no longer reaches, for example
                // index 2 after the list shrank to two items; otherwise the item's display text.
                if (mECUInstCheckedIndexSingle < 0 || mECUInstCheckedIndexSingle >= ckbLstEcuInst.Items.Count)
                    return null;

                return ckbLstEcuInst.GetItemText(ckbLstEcuInst.Items[mECUInstCheckedIndexSingle]);
            }
        }
        #endregion PROPERTIES

        #region CONSTRUCTOR

        /// <summary>
        /// Constructor. 
        /// </summary>
        public UcSetInputFiles()
        {           
            // The controls must exist before the code below touches cmbASRPkgImport, the tool tips
            // or the label layout.
            InitializeComponent();
            // Three handlers with different constructor flags, one per approach; the
            // existing-project handler is separate and used only in the CreateOutOfExisting modes.
            mInputFileHandlerSingle = new InputFileHandler(false, true);
            mInputFileHandlerMultiple = new InputFileHandler(true, true);
            mInputFileHandlerMultipleConfig = new InputFileHandler(true, false);
            mInputFileHandlerExistingProject = new InputFileHandlerExistingProject();
            mUserAddedFilesSingle = new List<string>();
            mUserAddedFilesMultiple = new List<string>();
            mUserAddedFilesMultipleConfig = new List<string>();

            cmbASRPkgImport.Items.AddRange(new object[] 
            {
                Properties.Resources.ASR_PKG_IMPORT_VAL_DEFAULT_PKG, 
                Properties.Resources.ASR_PKG_IMPORT_VAL_IMPORT_FILE
            });
            // Selecting the default raises SelectedIndexChanged, but nothing can have subscribed
            // during construction, so PackageImportModeChanged has no listener yet.
            cmbASRPkgImport.SelectedItem = Properties.Resources.ASR_PKG_IMPORT_VAL_DEFAULT_PKG;

            ResetToolTips();
            // SetSizes reads the designer layout of lblAsrPkgImport, so it must run after
            // InitializeComponent.
            SetSizes();
        }

        #endregion CONSTRUCTOR

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, which owns imgsMisc and ctxItemActions, before the
            // base control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: radSingle starts checked; txtDefFile, btnOpenDefFile, btnNewDef and
        /// cmbASRPkgImport start disabled; and several control pairs share one location and are
        /// toggled through visibility.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcSetInputFiles));
            this.radSingle = new System.Windows.Forms.RadioButton();
            this.radMulti = new System.Windows.Forms.RadioButton();
            this.lstExtr = new System.Windows.Forms.ListBox();
            this.btnExtrAdd = new System.Windows.Forms.Button();
            this.imgsMisc = new System.Windows.Forms.ImageList(this.components);
            this.btnExtrRem = new System.Windows.Forms.Button();
            this.txtDefFile = new System.Windows.Forms.TextBox();
            this.lblDefFile = new System.Windows.Forms.Label();
            this.btnOpenDefFile = new System.Windows.Forms.Button();
            this.btnNewDef = new System.Windows.Forms.Button();
            this.ckbLstEcuInst = new System.Windows.Forms.CheckedListBox();
            this.lblECUInst = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.btnShowItemActions = new System.Windows.Forms.Button();
            this.ctxItemActions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmiReplace = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.lblExistFiles = new System.Windows.Forms.Label();
            this.radMultiConfig = new System.Windows.Forms.RadioButton();
            this.lblAsrPkgImport = new System.Windows.Forms.Label();
            this.cmbASRPkgImport = new System.Windows.Forms.ComboBox();
            this.btnUpdateMecuFile = new System.Windows.Forms.Button();
            this.btnUpdateImcFile = new System.Windows.Forms.Button();
            this.ctxItemActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStepName
            // 
            this.lblStepName.Size = new System.Drawing.Size(83, 17);
            this.lblStepName.Text = "Input Files";
            // 
            // btnStep
            // 
            this.btnStep.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnStep.FlatAppearance.BorderSize = 0;
            this.btnStep.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStep.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnStep.Image = ((System.Drawing.Image)(resources.GetObject("btnStep.Image")));
            this.btnStep.ImageIndex = -1;
            // 
            // radSingle
            // 
            this.radSingle.AutoSize = true;
            this.radSingle.Checked = true;
            this.radSingle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radSingle.Location = new System.Drawing.Point(30, 40);
            this.radSingle.Name = "radSingle";
            this.radSingle.Size = new System.Drawing.Size(93, 17);
            this.radSingle.TabIndex = 4;
            this.radSingle.TabStop = true;
            this.radSingle.Text = "Single ECU:";
            this.radSingle.UseVisualStyleBackColor = true;
            this.radSingle.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // radMulti
            // 
            this.radMulti.AutoSize = true;
            this.radMulti.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radMulti.Location = new System.Drawing.Point(30, 63);
            this.radMulti.Name = "radMulti";
            this.radMulti.Size = new System.Drawing.Size(102, 17);
            this.radMulti.TabIndex = 5;
            this.radMulti.Text = "Multiple ECU:";
            this.radMulti.UseVisualStyleBackColor = true;
            this.radMulti.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // lstExtr
            // 
            this.lstExtr.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lstExtr.FormattingEnabled = true;
            this.lstExtr.HorizontalScrollbar = true;
            this.lstExtr.Location = new System.Drawing.Point(138, 40);
            this.lstExtr.Name = "lstExtr";
            this.lstExtr.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lstExtr.Size = new System.Drawing.Size(340, 95);
            this.lstExtr.TabIndex = 6;
            this.lstExtr.SelectedIndexChanged += new System.EventHandler(this.lstExtr_SelectedIndexChanged);
            // 
            // btnExtrAdd
            // 
            this.btnExtrAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExtrAdd.BackColor = System.Drawing.SystemColors.Control;
            this.btnExtrAdd.ImageIndex = 2;
            this.btnExtrAdd.ImageList = this.imgsMisc;
            this.btnExtrAdd.Location = new System.Drawing.Point(484, 40);
            this.btnExtrAdd.Name = "btnExtrAdd";
            this.btnExtrAdd.Size = new System.Drawing.Size(30, 23);
            this.btnExtrAdd.TabIndex = 15;
            this.btnExtrAdd.UseVisualStyleBackColor = true;
            this.btnExtrAdd.Click += new System.EventHandler(this.btn_Click);
            // 
            // imgsMisc
            // 
            this.imgsMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsMisc.ImageStream")));
            this.imgsMisc.TransparentColor = System.Drawing.Color.Black;
            this.imgsMisc.Images.SetKeyName(0, "open.png");
            this.imgsMisc.Images.SetKeyName(1, "signMinus.png");
            this.imgsMisc.Images.SetKeyName(2, "signPlus.png");
            this.imgsMisc.Images.SetKeyName(3, "signDown.png");
            // 
            // btnExtrRem
            // 
            this.btnExtrRem.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExtrRem.BackColor = System.Drawing.SystemColors.Control;
            this.btnExtrRem.ImageIndex = 1;
            this.btnExtrRem.ImageList = this.imgsMisc;
            this.btnExtrRem.Location = new System.Drawing.Point(484, 69);
            this.btnExtrRem.Name = "btnExtrRem";
            this.btnExtrRem.Size = new System.Drawing.Size(30, 23);
            this.btnExtrRem.TabIndex = 16;
            this.btnExtrRem.UseVisualStyleBackColor = true;
            this.btnExtrRem.Click += new System.EventHandler(this.btn_Click);
            // 
            // txtDefFile
            // 
            this.txtDefFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDefFile.Enabled = false;
            this.txtDefFile.Location = new System.Drawing.Point(138, 141);
            this.txtDefFile.Name = "txtDefFile";
            this.txtDefFile.ReadOnly = true;
            this.txtDefFile.Size = new System.Drawing.Size(340, 20);
            this.txtDefFile.TabIndex = 17;
            this.txtDefFile.TextChanged += new System.EventHandler(this.txt_TextChanged);
            // 
            // lblDefFile
            // 
            this.lblDefFile.AutoSize = true;
            this.lblDefFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDefFile.Location = new System.Drawing.Point(27, 144);
            this.lblDefFile.Name = "lblDefFile";
            this.lblDefFile.Size = new System.Drawing.Size(89, 13);
            this.lblDefFile.TabIndex = 18;
            this.lblDefFile.Text = "Definition File:";
            // 
            // btnOpenDefFile
            // 
            this.btnOpenDefFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOpenDefFile.BackColor = System.Drawing.SystemColors.Control;
            this.btnOpenDefFile.Enabled = false;
            this.btnOpenDefFile.ImageIndex = 0;
            this.btnOpenDefFile.ImageList = this.imgsMisc;
            this.btnOpenDefFile.Location = new System.Drawing.Point(484, 139);
            this.btnOpenDefFile.Name = "btnOpenDefFile";
            this.btnOpenDefFile.Size = new System.Drawing.Size(30, 23);
            this.btnOpenDefFile.TabIndex = 19;
            this.btnOpenDefFile.UseVisualStyleBackColor = true;
            this.btnOpenDefFile.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnNewDef
            // 
            this.btnNewDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNewDef.BackColor = System.Drawing.SystemColors.Control;
            this.btnNewDef.Enabled = false;
            this.btnNewDef.Location = new System.Drawing.Point(365, 167);
            this.btnNewDef.Name = "btnNewDef";
            this.btnNewDef.Size = new System.Drawing.Size(149, 23);
            this.btnNewDef.TabIndex = 20;
            this.btnNewDef.Text = "Create new Definition File";
            this.btnNewDef.UseVisualStyleBackColor = true;
            this.btnNewDef.Click += new System.EventHandler(this.btn_Click);
            // 
            // ckbLstEcuInst
            // 
            this.ckbLstEcuInst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ckbLstEcuInst.CheckOnClick = true;
            this.ckbLstEcuInst.FormattingEnabled = true;
            this.ckbLstEcuInst.Location = new System.Drawing.Point(138, 141);
            this.ckbLstEcuInst.Name = "ckbLstEcuInst";
            this.ckbLstEcuInst.Size = new System.Drawing.Size(340, 64);
            this.ckbLstEcuInst.TabIndex = 17;
            this.ckbLstEcuInst.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ckbLstEcuInst_ItemCheck);
            // 
            // lblECUInst
            // 
            this.lblECUInst.AutoSize = true;
            this.lblECUInst.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblECUInst.Location = new System.Drawing.Point(28, 144);
            this.lblECUInst.Name = "lblECUInst";
            this.lblECUInst.Size = new System.Drawing.Size(95, 13);
            this.lblECUInst.TabIndex = 24;
            this.lblECUInst.Text = "ECU Instances:";
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClear.Location = new System.Drawing.Point(484, 98);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(47, 26);
            this.btnClear.TabIndex = 25;
            this.btnClear.Text = "Clear";
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnShowItemActions
            // 
            this.btnShowItemActions.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnShowItemActions.BackColor = System.Drawing.SystemColors.Control;
            this.btnShowItemActions.Enabled = false;
            this.btnShowItemActions.ImageIndex = 3;
            this.btnShowItemActions.ImageList = this.imgsMisc;
            this.btnShowItemActions.Location = new System.Drawing.Point(484, 69);
            this.btnShowItemActions.Name = "btnShowItemActions";
            this.btnShowItemActions.Size = new System.Drawing.Size(30, 23);
            this.btnShowItemActions.TabIndex = 26;
            this.btnShowItemActions.UseVisualStyleBackColor = true;
            this.btnShowItemActions.Click += new System.EventHandler(this.btnShowItemActions_Click);
            // 
            // ctxItemActions
            // 
            this.ctxItemActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiMoveUp,
            this.tsmiMoveDown,
            this.toolStripSeparator1,
            this.tsmiReplace,
            this.tsmiRemove});
            this.ctxItemActions.Name = "ctxItemActions";
            this.ctxItemActions.Size = new System.Drawing.Size(153, 120);
            this.ctxItemActions.Opening += new System.ComponentModel.CancelEventHandler(this.ctxItemActions_Opening);
            // 
            // tsmiMoveUp
            // 
            this.tsmiMoveUp.Image = ((System.Drawing.Image)(resources.GetObject("tsmiMoveUp.Image")));
            this.tsmiMoveUp.Name = "tsmiMoveUp";
            this.tsmiMoveUp.Size = new System.Drawing.Size(152, 22);
            this.tsmiMoveUp.Text = "Move Up";
            this.tsmiMoveUp.Click += new System.EventHandler(this.tsmi_Click);
            // 
            // tsmiMoveDown
            // 
            this.tsmiMoveDown.Image = ((System.Drawing.Image)(resources.GetObject("tsmiMoveDown.Image")));
            this.tsmiMoveDown.Name = "tsmiMoveDown";
            this.tsmiMoveDown.Size = new System.Drawing.Size(152, 22);
            this.tsmiMoveDown.Text = "Move Down";
            this.tsmiMoveDown.Click += new System.EventHandler(this.tsmi_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(149, 6);
            // 
            // tsmiReplace
            // 
            this.tsmiReplace.Image = Properties.Resources.Replace;
            this.tsmiReplace.Name = "tsmiReplace";
            this.tsmiReplace.Size = new System.Drawing.Size(152, 22);
            this.tsmiReplace.Text = "Replace";
            this.tsmiReplace.Click += new System.EventHandler(this.tsmi_Click);
            // 
            // tsmiRemove
            // 
            this.tsmiRemove.Image = Properties.Resources.Remove;
            this.tsmiRemove.Name = "tsmiRemove";
            this.tsmiRemove.Size = new System.Drawing.Size(152, 22);
            this.tsmiRemove.Text = "Remove";
            this.tsmiRemove.Click += new System.EventHandler(this.tsmi_Click);
            // 
            // lblExistFiles
            // 
            this.lblExistFiles.AutoSize = true;
            this.lblExistFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblExistFiles.Location = new System.Drawing.Point(28, 42);
            this.lblExistFiles.Name = "lblExistFiles";
            this.lblExistFiles.Size = new System.Drawing.Size(90, 13);
            this.lblExistFiles.TabIndex = 27;
            this.lblExistFiles.Text = "Involved Files:";
            this.lblExistFiles.Visible = false;
            // 
            // radMultiConfig
            // 
            this.radMultiConfig.AutoSize = true;
            this.radMultiConfig.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.radMultiConfig.Location = new System.Drawing.Point(30, 86);
            this.radMultiConfig.Name = "radMultiConfig";
            this.radMultiConfig.Size = new System.Drawing.Size(113, 17);
            this.radMultiConfig.TabIndex = 28;
            this.radMultiConfig.Text = "Multiple Config:";
            this.radMultiConfig.UseVisualStyleBackColor = true;
            this.radMultiConfig.CheckedChanged += new System.EventHandler(this.rad_CheckedChanged);
            // 
            // lblAsrPkgImport
            // 
            this.lblAsrPkgImport.AutoSize = true;
            this.lblAsrPkgImport.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAsrPkgImport.Location = new System.Drawing.Point(28, 214);
            this.lblAsrPkgImport.Name = "lblAsrPkgImport";
            this.lblAsrPkgImport.Size = new System.Drawing.Size(100, 26);
            this.lblAsrPkgImport.TabIndex = 29;
            this.lblAsrPkgImport.Text = "AUTOSAR\r\nPackage Import:";
            // 
            // cmbASRPkgImport
            // 
            this.cmbASRPkgImport.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbASRPkgImport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbASRPkgImport.Enabled = false;
            this.cmbASRPkgImport.FormattingEnabled = true;
            this.cmbASRPkgImport.Location = new System.Drawing.Point(138, 214);
            this.cmbASRPkgImport.Name = "cmbASRPkgImport";
            this.cmbASRPkgImport.Size = new System.Drawing.Size(340, 21);
            this.cmbASRPkgImport.TabIndex = 30;
            this.cmbASRPkgImport.SelectedIndexChanged += new System.EventHandler(this.cmbASRPkgImport_SelectedIndexChanged);
            // 
            // btnUpdateMecuFile
            // 
            this.btnUpdateMecuFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdateMecuFile.BackColor = System.Drawing.SystemColors.Control;
            this.btnUpdateMecuFile.Enabled = false;
            this.btnUpdateMecuFile.Location = new System.Drawing.Point(242, 167);
            this.btnUpdateMecuFile.Name = "btnUpdateControlFile";
            this.btnUpdateMecuFile.Size = new System.Drawing.Size(117, 23);
            this.btnUpdateMecuFile.TabIndex = 31;
            this.btnUpdateMecuFile.Text = "Update .mecu File";
            this.btnUpdateMecuFile.UseVisualStyleBackColor = true;
            this.btnUpdateMecuFile.Visible = false;
            this.btnUpdateMecuFile.Click += new System.EventHandler(this.btn_Click);
            // 
            // btnUpdateImcFile
            // 
            this.btnUpdateImcFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnUpdateImcFile.BackColor = System.Drawing.SystemColors.Control;
            this.btnUpdateImcFile.Enabled = false;
            this.btnUpdateImcFile.Location = new System.Drawing.Point(242, 167);
            this.btnUpdateImcFile.Name = "btnUpdateImcFile";
            this.btnUpdateImcFile.Size = new System.Drawing.Size(117, 23);
            this.btnUpdateImcFile.TabIndex = 32;
            this.btnUpdateImcFile.Text = "Update .imc File";
            this.btnUpdateImcFile.UseVisualStyleBackColor = true;
            this.btnUpdateImcFile.Visible = false;
            this.btnUpdateImcFile.Click += new System.EventHandler(this.btn_Click);
            // 
            // UcSetInputFiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.btnUpdateImcFile);
            this.Controls.Add(this.btnUpdateMecuFile);
            this.Controls.Add(this.cmbASRPkgImport);
            this.Controls.Add(this.lblAsrPkgImport);
            this.Controls.Add(this.radMultiConfig);
            this.Controls.Add(this.lblExistFiles);
            this.Controls.Add(this.btnShowItemActions);
            this.Controls.Add(this.btnClear);
            this.Controls.Add(this.lblECUInst);
            this.Controls.Add(this.btnExtrRem);
            this.Controls.Add(this.btnExtrAdd);
            this.Controls.Add(this.lstExtr);
            this.Controls.Add(this.btnNewDef);
            this.Controls.Add(this.btnOpenDefFile);
            this.Controls.Add(this.radMulti);
            this.Controls.Add(this.lblDefFile);
            this.Controls.Add(this.radSingle);
            this.Controls.Add(this.txtDefFile);
            this.Controls.Add(this.ckbLstEcuInst);
            this.Name = "UcSetInputFiles";
            this.Size = new System.Drawing.Size(534, 252);
            this.StepLongId = "Input Files";
            this.StepShortId = 8;
            this.SizeChanged += new System.EventHandler(this.UcSetInputFiles_SizeChanged);
            this.Controls.SetChildIndex(this.ckbLstEcuInst, 0);
            this.Controls.SetChildIndex(this.lblStepName, 0);
            this.Controls.SetChildIndex(this.btnStep, 0);
            this.Controls.SetChildIndex(this.txtDefFile, 0);
            this.Controls.SetChildIndex(this.radSingle, 0);
            this.Controls.SetChildIndex(this.lblDefFile, 0);
            this.Controls.SetChildIndex(this.radMulti, 0);
            this.Controls.SetChildIndex(this.btnOpenDefFile, 0);
            this.Controls.SetChildIndex(this.btnNewDef, 0);
            this.Controls.SetChildIndex(this.lstExtr, 0);
            this.Controls.SetChildIndex(this.btnExtrAdd, 0);
            this.Controls.SetChildIndex(this.btnExtrRem, 0);
            this.Controls.SetChildIndex(this.lblECUInst, 0);
            this.Controls.SetChildIndex(this.btnClear, 0);
            this.Controls.SetChildIndex(this.btnShowItemActions, 0);
            this.Controls.SetChildIndex(this.lblExistFiles, 0);
            this.Controls.SetChildIndex(this.radMultiConfig, 0);
            this.Controls.SetChildIndex(this.lblAsrPkgImport, 0);
            this.Controls.SetChildIndex(this.cmbASRPkgImport, 0);
            this.Controls.SetChildIndex(this.btnUpdateMecuFile, 0);
            this.Controls.SetChildIndex(this.btnUpdateImcFile, 0);
            this.ctxItemActions.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region METHODS
        #region PUBLIC_METHODS

        #region RAISE_EVENTS

        /// <summary>
        ///	Raises the LegacyASRVersionChanged event.
        /// </summary>
        protected virtual void OnLegacyASRVersionChanged(SettingChangedEventArgs<string> e)
        {
            // Every On method below follows this pattern: the event is invoked only when it has
            // subscribers, with this panel as sender.
            if (LegacyASRVersionChanged != null)
                this.LegacyASRVersionChanged(this, e);
        }

        /// <summary>
        ///	Raises the MecuChanged event.
        /// </summary>
        protected virtual void OnMecuChanged(SettingChangedEventArgs<string> e)
        {
            if (MecuChanged != null)
                this.MecuChanged(this, e);
        }

        /// <summary>
        /// Raises the ECUExsChanged event.
        /// </summary>
        protected virtual void OnECUExsChanged(SettingChangedEventArgs<string[]> e)
        {
            // Raised from UpdateProject with the ECU extract files of the active handler.
            if (ECUExsChanged != null)
                this.ECUExsChanged(this, e);            
        }

        /// <summary>
        ///	Raises the CreateNewChanged event.
        /// </summary>
        protected virtual void OnCreateNewChanged(SettingChangedEventArgs<bool> e)
        {
            if (CreateNewChanged != null)
                this.CreateNewChanged(this, e);
        }

        /// <summary>
        ///	Raises the MasterFileChanged event.
        /// </summary>
        protected virtual void OnMasterFileChanged(SettingChangedEventArgs<string> e)
        {
            if (MasterFileChanged != null)
                this.MasterFileChanged(this, e);
        }

        /// <summary>
        ///	Raises the EcuTypeChanged event.
        /// </summary>
        protected virtual void OnEcuTypeChanged(SettingChangedEventArgs<EcuType> e)
        {
            if (EcuTypeChanged != null)
                this.EcuTypeChanged(this, e);
        }

        /// <summary>
        ///	Raises the SysDescsChanged event.
        /// </summary>
        protected virtual void OnSysDescsChanged(SettingChangedEventArgs<string[]> e)
        {
            if (SysDescsChanged != null)
                this.SysDescsChanged(this, e);
        }

        /// <summary>
        ///	Raises the ECUExToCreateChanged event.
        /// </summary>
        protected virtual void OnECUExToCreateChanged(SettingChangedEventArgs<string[]> e)
        {
            if (ECUExToCreateChanged != null)
                this.ECUExToCreateChanged(this, e);
        }

        /// <summary>
        ///	Raises the DBCsChanged event.
        /// </summary>
        protected virtual void OnDBCsChanged(SettingChangedEventArgs<string[]> e)
        {
            if (DBCsChanged != null)
                this.DBCsChanged(this, e);
        }

        /// <summary>
        ///	Raises the FIBEXsChanged event.
        /// </summary>
        protected virtual void OnFIBEXsChanged(SettingChangedEventArgs<string[]> e)
        {
            if (FIBEXsChanged != null)
                this.FIBEXsChanged(this, e);
        }

        /// <summary>
        ///	Raises the TemporaryDirectoryChanged event.
        /// </summary>
        protected virtual void OnTemporaryDirectoryChanged(SettingChangedEventArgs<string> e)
        {
            if (TemporaryDirectoryChanged != null)
                this.TemporaryDirectoryChanged(this, e);
        }

        /// <summary>
        ///	Raises the LDFsChanged event.
        /// </summary>
        protected virtual void OnLDFsChanged(SettingChangedEventArgs<string[]> e)
        {
            if (LDFsChanged != null)
                this.LDFsChanged(this, e);
        }

        /// <summary>
        ///	Raises the DisplayFilesChanged event.
        /// </summary>
        protected virtual void OnDisplayFilesChanged(SettingChangedEventArgs<string[]> e)
        {
            if (DisplayFilesChanged != null)
                this.DisplayFilesChanged(this, e);
        }

        /// <summary>
        ///	Raises the ExistingEcuCFilesChanged event.
        /// </summary>
        protected virtual void OnExistingEcuCFilesChanged(SettingChangedEventArgs<string[]> e)
        {
            if (ExistingEcuCFilesChanged != null)
                this.ExistingEcuCFilesChanged(this, e);
        }

        /// <summary>
        ///	Raises the ExistingEcucPrjNameChanged event.
        /// </summary>
        protected virtual void OnExistingEcucPrjNameChanged(SettingChangedEventArgs<string> e)
        {
            if (ExistingEcucPrjNameChanged != null)
                this.ExistingEcucPrjNameChanged(this, e);
        }

        /// <summary>
        ///	Raises the ExistingSystemFilesChanged event.
        /// </summary>
        protected virtual void OnExistingSystemFilesChanged(SettingChangedEventArgs<string[]> e)
        {
            if (ExistingSystemFilesChanged != null)
                this.ExistingSystemFilesChanged(this, e);
        }

        /// <summary>
        ///	Raises the ExistingEcucExtractChanged event.
        /// </summary>
        protected virtual void OnExistingEcucExtractChanged(SettingChangedEventArgs<string> e)
        {
            if (ExistingEcucExtractChanged != null)
                this.ExistingEcucExtractChanged(this, e);
        }

        /// <summary>
        ///	Raises the ExistingDpaFileChanged event.
        /// </summary>
        protected virtual void OnExistingDpaFileChanged(SettingChangedEventArgs<string> e)
        {
            if (ExistingDpaFileChanged != null)
                this.ExistingDpaFileChanged(this, e);
        }

        /// <summary>
        ///	Raises the ExistingDpaDvWsFileChanged event.
        /// </summary>
        protected virtual void OnExistingDpaDvWsFileChanged(SettingChangedEventArgs<string> e)
        {
            if (ExistingDpaDvWsFileChanged != null)
                this.ExistingDpaDvWsFileChanged(this, e);
        }

        /// <summary>
        ///	Raises the ExistingEcucFolderChanged event.
        /// </summary>
        protected virtual void OnExistingEcucFolderChanged(SettingChangedEventArgs<string> e)
        {
            if (ExistingEcucFolderChanged != null)
                this.ExistingEcucFolderChanged(this, e);
        }

        /// <summary>
        ///	Raises the ImcChanged event.
        /// </summary>
        protected virtual void OnImcChanged(SettingChangedEventArgs<string> e)
        {
            if (ImcChanged != null)
                this.ImcChanged(this, e);
        }

        /// <summary>
        ///	Raises the EmptyInputChanged event.
        /// </summary>
        protected virtual void OnEmptyInputChanged(SettingChangedEventArgs<bool> e)
        {
            if (EmptyInputChanged != null)
                this.EmptyInputChanged(this, e);
        }

        /// <summary>
        ///	Raises the PackageImportModeChanged event.
        /// </summary>
        protected virtual void OnPackageImportModeChanged(SettingChangedEventArgs<string> e)
        {
            // Raised from the combo's SelectedIndexChanged, which also covers selections made
            // through SetPackageImportMode.
            if (PackageImportModeChanged != null)
                this.PackageImportModeChanged(this, e);
        }
        #endregion // RAISE_EVENTS


        /// <summary>
        /// Called by the Update, Edit and FlexRayFBL modes; it swaps the label's tool tip to the
        /// disabled text and reruns the enabling check, which now always yields a disabled combo.
        /// </summary>
        private void DisablePackageImport()
        {
            mPackageImportEnabled = false;
            ToolTip.SetToolTip(this.lblAsrPkgImport, Resources.TTIP_PKG_IMPORT_DISABLED);
            CheckASRPackageImportEnabled();
        }

        public void SetSIPPath(string path)
        {
            // Empty paths, and a path equal to the stored one, are ignored; the stored field keeps
            // the form returned by Helper.ResolvePath, while the tool and the three handlers
            // receive the argument as passed.
            if (!string.IsNullOrEmpty(path) && !path.Equals(mSIPPath))
            {
                mSIPPath = Helper.ResolvePath(path);

                if (!string.IsNullOrEmpty(path))
                    mDBC2SysDesc = new ToolDBC2SysDescr(path);

                if (mInputFileHandlerSingle != null)
                    mInputFileHandlerSingle.RootToolDBC2SysDescrPath = path;

                if (mInputFileHandlerMultiple != null)
                    mInputFileHandlerMultiple.RootToolDBC2SysDescrPath = path;

                if (mInputFileHandlerMultipleConfig != null)
                    mInputFileHandlerMultipleConfig.RootToolDBC2SysDescrPath = path;

                // A new SIP can change both the legacy ASR version and whether the MECU update
                // button applies, so both are recomputed.
                SetASRLegacyVersions(this.mSIPPath);
                SetUpdateMultiDefinitionFile();
            }
        }

        /// <summary>
        /// Picks the ASR version used for the active handler's legacy files and raises
        /// LegacyASRVersionChanged; nothing happens unless the SIP directory exists, or when no
        /// branch yields a version.
        /// </summary>
        private void SetASRLegacyVersions(string sipPath)
        {
            if (!string.IsNullOrEmpty(sipPath) && System.IO.Directory.Exists(sipPath))
            {
                string asrVers = null;

                // With only legacy files the version follows the SIP: an ASR4 SIP gives ASR_4_0_2,
                // release 10 or 11 gives ASR_3_1_4, 12 to 14 gives ASR_3_2_1, and 15 or above
                // gives ASR_3_2_2. Release 13, for example, lands in the third case; lower
                // releases leave the version unset.
                if (ActiveInputFileHandler.ContainsLegacyFiles && !ActiveInputFileHandler.ContainsNonLegacyFiles)
                {
                    // only legacy files
                    var sip = new SIP(string.Empty, sipPath);
                    if (sip.IsASR4)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_4_0_2;
                    }
                    else if (sip.RelNumber == 10 || sip.RelNumber == 11)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_3_1_4;
                    }                    
                    else if (sip.RelNumber >= 12 && sip.RelNumber < 15)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_3_2_1;
                    }
                    else if (sip.RelNumber >= 15)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_3_2_2;
                    }                   
                }
                else if (ActiveInputFileHandler.ContainsLegacyFiles && ActiveInputFileHandler.ContainsNonLegacyFiles)
                {
                    // legacy and non legacy files mixed
                    if (ActiveInputFileHandler.AsrVersion == AUTOSARVersion.ASR3)
                    {
                        if (ActiveInputFileHandler.AsrArxmlDetailVersion == AUTOSARDetailedVersion.None)
                        {
                            asrVers = ToolDBC2SysDescr.ASR_3_1_4;
                        }
                        else if (ActiveInputFileHandler.AsrArxmlDetailVersion == AUTOSARDetailedVersion.ASR_3_2_1)
                        {
                            asrVers = ToolDBC2SysDescr.ASR_3_2_1;
                        }
                        else if (ActiveInputFileHandler.AsrArxmlDetailVersion == AUTOSARDetailedVersion.ASR_3_2_2)
                        {
                            asrVers = ToolDBC2SysDescr.ASR_3_2_2;
                        }
                    }
                    else if (ActiveInputFileHandler.AsrVersion == AUTOSARVersion.ASR4)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_4_0_2;
                    }
                }
                else
                {
                    // no legacy files
                    var sip = new SIP(string.Empty, sipPath);
                    if (sip.IsASR4)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_4_0_2;
                    }
                    else if (sip.RelNumber == 10 || sip.RelNumber == 11)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_3_1_4;
                    }                    
                    else if (sip.RelNumber >= 12 && sip.RelNumber < 15)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_3_2_1;
                    }
                    else if (sip.RelNumber >= 15)
                    {
                        asrVers = ToolDBC2SysDescr.ASR_3_2_2;
                    }                   
                }

                if (!string.IsNullOrEmpty(asrVers))
                {
                    ActiveInputFileHandler.LegacyASRVersion = asrVers;
                    OnLegacyASRVersionChanged(new SettingChangedEventArgs<string>(asrVers));
                }
            }
        }

        /// <summary>
        ///   Adds user add files. This is required for restoring in the
        ///   single ecu approach. The MECU definition file stores only files
        ///   which are not added by the user. This method allows to restore
        ///   a project in the single ecu approach
        /// </summary>
        /// <param name="isSingle">
        ///   <c>true</c> in case of the single approach, <c>false</c> in other cases
        /// </param>
        /// <param name="paths">User added files</param>
        public void AddUserAddedFiles(bool isSingle, string[] paths)
        {
            // Everything not single goes to the multiple list, so files restored through here in
            // the multiple config approach land in mUserAddedFilesMultiple.
            if(isSingle)            
                mUserAddedFilesSingle.AddRange(paths);
            else
                mUserAddedFilesMultiple.AddRange(paths);            
        }

        /// <summary>
        ///   Adds files to the display button. They will be not used
        ///   for generation of the system description and for import
        ///   in the rte generator, but they will be added to the
        ///   project
        /// </summary>
        /// <param name="dispFiles">The kind of files (see comment above)</param>
        public void AddDisplayFiles(string[] dispFiles)
        {
            // Only stores the array; the files reach the handler when AddDisplaySysDesc runs, so
            // the two calls are expected in that order.
            mDispFiles = dispFiles;
        }

        /// <summary>
        ///   Adds the display system description.
        /// </summary>
        /// <param name="tmpSysDesc">The display system description.</param>
        public void AddDisplaySysDesc(string tmpSysDesc)
        {
            mTmpSysDesc = tmpSysDesc;
            AddDisplayFilesInInputFileHandler();
        }

        /// <summary>
        /// Adds the display files to the active input file handler and refreshes the lists.
        /// </summary>
        private void AddDisplayFilesInInputFileHandler()
        {
            // If the handler accepts the display files, lstExtr and the ECU instance list are
            // rebuilt from the handler, which drops any entries that existed only in the list box.
            if (ActiveInputFileHandler.AddDisplayFiles(mDispFiles, mTmpSysDesc))
            {
                lstExtr.Items.Clear();
                lstExtr.Items.AddRange(ActiveInputFileHandler.Files);
                CheckItemActionEnabled();
                ckbLstEcuInst.Items.Clear();
                ckbLstEcuInst.Items.AddRange(ActiveInputFileHandler.EcuInstances);
                SetCkbLstStyle();
            }

            // The display files count as user added whether or not the handler accepted them.
            this.ActiveUserAddedFileList.AddRange(mDispFiles);

            UpdateProject();
        }

        private void SetSizes()
        {
            // With the designer layout this is 214 + 26 = 240 pixels, the bottom edge of the
            // package import label.
            MaxHeight = lblAsrPkgImport.Location.Y + lblAsrPkgImport.Height;
        }

        public void SetDBCs(string[] dbcFiles)
        {
            // Adds the files to the list box only, not to a handler; the flag makes the EcuExs
            // setter ignore later values and is re-evaluated when items are removed.
            lstExtr.Items.AddRange(dbcFiles);
            this.mDBCsSet = true;
            CheckItemActionEnabled();
        }

        public void SetFIBEXs(string[] fibexFiles)
        {
            lstExtr.Items.AddRange(fibexFiles);
            this.mFIBEXsSet = true;
            CheckItemActionEnabled();
        }

        public void SetLDFs(string[] ldfFiles)
        {
            lstExtr.Items.AddRange(ldfFiles);
            this.mLDFsSet = true;
            CheckItemActionEnabled();
        }

        /// <summary>
        /// Unlike the other Set methods, no flag is kept for VSDE files.
        /// </summary>
        public void SetVSDEs(string[] vsdeFiles)
        {
            lstExtr.Items.AddRange(vsdeFiles);
            CheckItemActionEnabled();
        }

        internal void SetPackageImportMode(string value)
        {   
            // Changing the selection raises PackageImportModeChanged through
            // cmbASRPkgImport_SelectedIndexChanged.
            cmbASRPkgImport.SelectedItem = value;
        }

        // PRIVATE_METHODS

        private void EnableSingleSection(bool value)
        {
            // value true, the single approach, disables the definition file controls; the box
            // stays read-only either way.
            txtDefFile.Enabled = !value;
            txtDefFile.ReadOnly = true;
            btnOpenDefFile.Enabled = !value;
            btnNewDef.Enabled = !value;
        }

        private void MarkWithError(bool value, Section sec)
        {
            // The step's long id is recolored on every call, whatever section is given, so
            // clearing one section also resets the step title color.
            Color newColor = value ? this.ErrorColor : this.DefaultColor;

            SetLongIdColor(newColor);

            switch (sec)
            {
                case Section.All:
                    lblDefFile.ForeColor = newColor;
                    radMulti.ForeColor = newColor;
                    radSingle.ForeColor = newColor;
                    lblECUInst.ForeColor = newColor;
                    btnNewDef.ForeColor = newColor;
                    radMultiConfig.ForeColor = newColor;
                    lblExistFiles.ForeColor = newColor;
                    break;

                case Section.DefFile:
                    lblDefFile.ForeColor = newColor;
                    break;

                case Section.ECUInst:
                    lblECUInst.ForeColor = newColor;
                    break;

                case Section.Multi:
                    radMulti.ForeColor = newColor;
                    break;

                case Section.Single:
                    radSingle.ForeColor = newColor;
                    break;

                case Section.NewDefFile:
                    btnNewDef.ForeColor = newColor;
                    break;

                case Section.MultiCfg:
                    radMultiConfig.ForeColor = newColor;
                    break;

                case Section.Existing:
                    lblExistFiles.ForeColor = newColor;
                    break;
            }
        }

        private void ResetFlags()
        {
            // Goes through the property, so CreateNewChanged fires if the flag was set.
            CreateNewDefFile = false;
        }

        /// <summary>
        /// Hides the definition file row and shows the ECU instance list, which occupies the same
        /// area.
        /// </summary>
        private void SetSingleMode()
        {
            lblDefFile.Visible = false;
            txtDefFile.Visible = false;            
            btnOpenDefFile.Visible = false;
            btnNewDef.Visible = false;
            btnUpdateMecuFile.Visible = false;
            btnUpdateImcFile.Visible = false;
          
            lblECUInst.Visible = true;
            ckbLstEcuInst.Visible = true;
        }

        /// <summary>
        /// Shows the definition file row with the MECU update button; the ECU instance list is
        /// hidden because it overlaps the text box.
        /// </summary>
        private void SetMulipleMode()
        {
            lblDefFile.Visible = true;
            txtDefFile.Visible = true;
            btnOpenDefFile.Visible = true;
            btnNewDef.Visible = true;
            btnUpdateMecuFile.Visible = true;
            btnUpdateImcFile.Visible = false;


            lblECUInst.Visible = false;
            ckbLstEcuInst.Visible = false;
        }

        /// <summary>
        /// Reuses the multiple layout and swaps the MECU update button for the IMC one at the same
        /// spot.
        /// </summary>
        private void SetMultipleConfigMode()
        {
            SetMulipleMode();
            btnUpdateMecuFile.Visible = false;
            btnUpdateImcFile.Visible = true;
        }

        /// <summary>
        /// Fills the list only when it is empty, then checks each item whose text is in ecuInst.
        /// Outside Edit mode each check goes through ckbLstEcuInst_ItemCheck, which unchecks the
        /// others, so with two matches only the later one stays checked.
        /// </summary>
        public void SetActiveEcuInstances(string[] ecuInst)
        {
            var ecuInstances = new List<string>();
            ecuInstances.AddRange(ecuInst);

            if (ckbLstEcuInst.Items.Count == 0)
                ckbLstEcuInst.Items.AddRange(ecuInst);

            for (int i = 0; i < ckbLstEcuInst.Items.Count; ++i)
            {
                string instance = ckbLstEcuInst.GetItemText(ckbLstEcuInst.Items[i]);

                if (ecuInstances.Contains(instance))
                {
                    ckbLstEcuInst.SetItemChecked(i, true);

                    if (radSingle.Checked)
                    {
                        mECUInstCheckedIndexSingle = i;
                    }
                }
            }
        }

        /// <summary>
        /// Switches between the normal layout and the existing-project layout, in which only
        /// lstExtr and the involved-files label remain of the input controls.
        /// </summary>
        private void SetCreateOutOfExisting(bool value)
        {
            lblDefFile.Visible = !value;
            txtDefFile.Visible = !value;
            btnOpenDefFile.Visible = !value;
            btnNewDef.Visible = !value;
            btnUpdateMecuFile.Visible = !value;

            lblECUInst.Visible = !value;
            ckbLstEcuInst.Visible = !value;

            radSingle.Visible = !value;
            radMulti.Visible = !value;
            radMultiConfig.Visible = !value;
            lblExistFiles.Visible = value;

            if (value)
            {
                // Widens the list up to the add button, 484 - (138 + 6) = 340 pixels with the
                // designer layout, and makes it 165 pixels tall so it covers the area of the
                // hidden controls.
                lstExtr.Size = new Size(btnExtrAdd.Location.X - (lstExtr.Location.X + 6), 165);
                // clear GUI input fields and member MECU for OperationMode.CreateOutOfExisting
                ClearInputFields(false);
                // The list is rebuilt from the existing-project handler, so files added earlier in
                // that mode reappear.
                if (mInputFileHandlerExistingProject != null)
                    lstExtr.Items.AddRange(mInputFileHandlerExistingProject.Files);
            }
            else
            {
                lstExtr.Size = new Size(340, 95);
            }
        }

        /// <summary>
        /// Sorting and walking from the highest index keeps the remaining indices valid: for {3,
        /// 1}, item 3 is removed first, so item 1 is still where it was.
        /// </summary>
        private void RemoveItems(bool silent, params int[] indices)
        {
            Array.Sort(indices);

            for (int i = indices.Length - 1; i >= 0; --i)
            {
                string item;

                item = lstExtr.Items[indices[i]] as string;
                lstExtr.Items.RemoveAt(indices[i]);

                // Once an item is removed, opening a definition file is allowed again if the text
                // box is enabled.
                if (this.txtDefFile.Enabled)
                    this.btnOpenDefFile.Enabled = true;

                // Each removed path also leaves the active user-added list; silent selects the
                // handler's RemoveSilent variant.
                if (silent)
                    this.ActiveInputFileHandler.RemoveSilent(item);
                else
                    this.ActiveInputFileHandler.Remove(item);

                this.ActiveUserAddedFileList.Remove(item);
            }

            // After the removals the file flags are recomputed, the instance list is rebuilt from
            // the handler's remaining ECU instances, and listeners get the new file sets.
            this.CheckAvailableDBCs();
            this.CheckAvailableFIBEXs();
            this.CheckAvailableLDFs();

            ckbLstEcuInst.Items.Clear();
            ckbLstEcuInst.Items.AddRange(ActiveInputFileHandler.EcuInstances);
            SetCkbLstStyle();

            UpdateProject();
        }

        /// <summary>
        /// Copies the selected indices into an array before RemoveItems edits the list, because the
        /// live collection changes as items go.
        /// </summary>
        private void RemoveSelectedItems(bool silent)
        {
            var selectedIndices = lstExtr.SelectedIndices;

            int[] indices = new int[selectedIndices.Count];

            for (int i = 0; i < selectedIndices.Count; ++i)
                indices[i] = selectedIndices[i];

            RemoveItems(true, indices);
        }

        /// <summary>
        /// Nothing changes unless the active handler accepts the files, and paths already in
        /// lstExtr are skipped. With a valid index, each new path is inserted at that same index,
        /// so [a, b] inserted at 1 end up as b, a ahead of the old item 1; any other index appends
        /// them in order.
        /// </summary>
        private void AddFilesAt(string[] files, int idxToInsert)
        {
            if (ActiveInputFileHandler.AddFiles(files))
            {
                this.mTemporaryDirectory = ActiveInputFileHandler.TemporaryDirectory;

                List<string> itemsAlreadyListed = new List<string>();
                foreach (var item in lstExtr.Items)
                {
                    itemsAlreadyListed.Add(item as string);
                }

                List<string> itemsToInsert = new List<string>();
                foreach (var item in files)
                {
                    if (!itemsAlreadyListed.Contains(item))
                    {
                        itemsToInsert.Add(item);
                    }
                }

                if (idxToInsert >= 0 && idxToInsert < lstExtr.Items.Count)
                {
                    foreach (var item in itemsToInsert)
                        lstExtr.Items.Insert(idxToInsert, item);
                }
                else
                {
                    foreach (var item in itemsToInsert)
                        lstExtr.Items.Add(item);
                }

                // The instance list is rebuilt and restyled because new files can bring new ECU
                // instances, and the legacy ASR version is recomputed for the changed file mix.
                ckbLstEcuInst.Items.Clear();
                ckbLstEcuInst.Items.AddRange(ActiveInputFileHandler.EcuInstances);
                SetCkbLstStyle();
                CheckItemActionEnabled();
                SetASRLegacyVersions(this.mSIPPath);
            }
        }
        
        private void CheckItemActionEnabled()
        {
            // The actions button needs a non-empty list, a selected item and a mode other than
            // Edit.
            if (lstExtr.Items.Count > 0 && lstExtr.SelectedItem != null && OpMode != OperationMode.Edit)
            {
                btnShowItemActions.Enabled = true;
            }
            else
            {
                btnShowItemActions.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the combo only in Create mode with non-legacy files and package import not
        /// disabled. A COM instance must report file version 3.1 or higher: 4.0 passes the major
        /// check, 3.1 passes the minor check and 3.0 fails. A DLL instance passes without a version
        /// check.
        /// </summary>
        private void CheckASRPackageImportEnabled()
        {
            bool visible = false;

            // only for AutoApp:
            if (OpMode == OperationMode.Create
                && ActiveInputFileHandler.ContainsNonLegacyFiles
                && mPackageImportEnabled)
            {
                if (ToolDvDevAccess.Instance.IsComInstanceAvailable)
                {
                    var versInfo = ToolDvDevAccess.Instance.ComInstanceVersionInfo;
                    if (versInfo != null)
                    {
                        if (versInfo.FileMajorPart > 3)
                            visible = true;
                        else if (versInfo.FileMajorPart == 3 && versInfo.FileMinorPart >= 1)
                            visible = true;                        
                    }
                }
                else if (ToolDvDevAccess.Instance.IsDllInstanceAvailable)
                {
                    visible = true; 
                }
            }

            this.cmbASRPkgImport.Enabled = visible;
        }

        /// <summary>
        /// Sets the operation mode and adjusts some controls to make operation more intuitive.
        /// </summary>
        /// <param name="mode">The given operation mode.</param>
        public override void SetOperationMode(OperationMode mode)
        {
            // Modes not listed leave the panel unchanged; the Update cases skip the base call and
            // set only mPrivateOpMode, so OpMode keeps its earlier value.
            switch (mode)
            {
                default:
                    //do nothing
                    break;

                case OperationMode.Create:
                    base.SetOperationMode(mode);
                    // Create restores the normal layout and reads the radio buttons again so
                    // EcuTypeValue matches them.
                    SetCreateOutOfExisting(false);
                    SetSingleMode();
                    rad_CheckedChanged(null, null);
                    break;

                case OperationMode.Update:
                    // this is set here also for the FlexRayFBL use case because we do not have an updater for that
                    mPrivateOpMode = mode;
                    SetSingleMode();
                    // Update mode starts tracking the checked instance name so that a rename can
                    // be warned about.
                    mRememberCheckedItemText = true;
                    DisablePackageImport();
                    SetUpdateMultiDefinitionFile();
                    break;

                case OperationMode.Edit:
                    //For edit mode some more settings are required
                    base.SetOperationMode(mode);
                    // Edit mode freezes the file set: the single and multiple radios and
                    // add/remove are disabled and the definition file controls hidden, while
                    // lstExtr stays enabled for selection.
                    radMulti.Enabled = false;
                    radSingle.Enabled = false;
                    lstExtr.Enabled = true;
                    btnExtrAdd.Enabled = false;
                    btnExtrRem.Enabled = false;
                    btnNewDef.Visible = false;
                    btnUpdateMecuFile.Visible = false;
                    btnUpdateImcFile.Visible = false;
                    txtDefFile.Visible = false;
                    btnShowItemActions.Enabled = false;
                    DisablePackageImport();
                    break;

                case OperationMode.CreateOutOfExisting:
                case OperationMode.CreateOutOfExisting_FlexRayFBL:
                    base.SetOperationMode(mode);
                    SetCreateOutOfExisting(true);
                    break;

                case OperationMode.FlexRayFBL:
                case OperationMode.Edit_FlexRayFBL:                    
                    base.SetOperationMode(mode);
                    DisablePackageImport();
                    break;

                case OperationMode.Update_FlexRayFBL:
                    // this is set here also for the FlexRayFBL use case because we do not have an updater for that
                    mPrivateOpMode = mode;
                    SetSingleMode();
                    if (mode == OperationMode.Update_FlexRayFBL)
                        mRememberCheckedItemText = true;
                    DisablePackageImport();
                    SetUpdateMultiDefinitionFile();
                    break;
            }
        }

        /// <summary>
        /// Enables the MECU update button only when the overlay generator exists for the current
        /// SIP, and the IMC update button in Update mode when the legacy model holds deserialized
        /// data; the IMC button is never disabled here.
        /// </summary>
        public void SetUpdateMultiDefinitionFile()
        {
            if (mPrivateOpMode == OperationMode.Create ||
                mPrivateOpMode == OperationMode.FlexRayFBL ||
                mPrivateOpMode == OperationMode.Update ||
                mPrivateOpMode == OperationMode.Update_FlexRayFBL)
            {
                if (!string.IsNullOrEmpty(mSIPPath))
                {
                    var mecuOverlayGen = new ToolGenMecuOverlay(mSIPPath);
                    btnUpdateMecuFile.Enabled = mecuOverlayGen.Exists;
                }
            }
            if (mPrivateOpMode == OperationMode.Update)
            {
                if (LegacyModel.Instance.ContainsDataFromDeserialization)
                    btnUpdateImcFile.Enabled = true;
            }
        }

        public override void SetFirstEditable()
        {
            // Focus goes to the first approach radio button.
            radSingle.Focus();
        }

        private void txt_TextChanged(object sender, EventArgs e)
        {
            // Only radMulti maps to MecuChanged; every other state, single included, raises
            // ImcChanged.
            if (sender.Equals(txtDefFile))
            {
                if (radMulti.Checked)
                    OnMecuChanged(new SettingChangedEventArgs<string>(txtDefFile.Text));
                else
                    OnImcChanged(new SettingChangedEventArgs<string>(txtDefFile.Text));
            }
        }

        /// <summary>
        /// Runs for every radio button whose Checked state flips; the EcuTypeValue setter ignores
        /// repeated values, and the legacy ASR version is recomputed because the active handler may
        /// now differ.
        /// </summary>
        private void rad_CheckedChanged(object sender, EventArgs e)
        {
            if (radSingle.Checked)
                EcuTypeValue = EcuType.Single;
            else if (radMulti.Checked)
                EcuTypeValue = EcuType.MultiEcu;
            else if (radMultiConfig.Checked)
                EcuTypeValue = EcuType.MulitConfig;

            SetASRLegacyVersions(this.mSIPPath);
        }

        /// <summary>
        /// Saves the old list, clears the fields, lays out the controls for the checked approach,
        /// refills lstExtr and notifies listeners. checkedChanged tells CreateInputFilesBackup that
        /// the radios have already moved, so the snapshot goes to the backup of the approach the
        /// list belonged to.
        /// </summary>
        private void PerformSingleMultipleSwitch(bool checkedChanged)
        {
            if (ActiveInputFileHandler != null)
            {
                ClearInputFields(checkedChanged);

                EnableExtrBtns(true);
                EnableSingleSection(radSingle.Checked);

                if (radSingle.Checked)
                {
                    SetSingleMode();
                }
                else if (radMulti.Checked)
                {
                    SetMulipleMode();
                }
                else if (radMultiConfig.Checked)
                {
                    SetMultipleConfigMode();
                }

                if (radSingle.Checked)
                {
                    // Single mode gets its earlier list back from the backup and its instances
                    // from the handler, then the saved instance index is checked again.
                    RestoreInputFilesBackup();
                    CheckItemActionEnabled();
                    ckbLstEcuInst.Items.AddRange(ActiveInputFileHandler.EcuInstances);

                    // restores checking of ecu instance
                    if (mECUInstCheckedIndexSingle != -1 && ckbLstEcuInst.Items.Count > 0)
                        ckbLstEcuInst.SetItemChecked(mECUInstCheckedIndexSingle, true);

                    btnExtrRem.Visible = false;
                    btnShowItemActions.Visible = true;
                }
                else if (radMulti.Checked)
                {
                    //restore the last added definition file
                    if (!string.IsNullOrEmpty(mUserAddedFileMECU))
                    {
                        // A remembered MECU file is parsed again, which refills the list from it,
                        // unless a new definition is being created, in which case the list comes
                        // from the user-added files.
                        txtDefFile.Text = mUserAddedFileMECU;

                        if (!CreateNewDefFile)
                            OpenDefFile(mUserAddedFileMECU);
                        else
                            lstExtr.Items.AddRange(ActiveUserAddedFileList.ToArray());

                        CheckItemActionEnabled();

                        // If the user open a MECU which should be updated then remove writing
                        // protection of the txtfield containing the path to that file.
                        txtDefFile.ReadOnly = !CreateNewDefFile;
                    }
                    else
                    {
                        lstExtr.Items.AddRange(ActiveUserAddedFileList.ToArray());
                    }

                    btnExtrRem.Visible = true;
                    btnShowItemActions.Visible = false;
                }
                else if (radMultiConfig.Checked)
                {
                    //restore the last added definition file
                    if (!string.IsNullOrEmpty(mUserAddedFileImc))
                    {
                        // Same restore path as the multiple branch, using the IMC parser and
                        // CreateNewImcDefFile.
                        txtDefFile.Text = mUserAddedFileImc;

                        if (!CreateNewImcDefFile)
                            OpenImcDefFile(mUserAddedFileImc);
                        else
                            lstExtr.Items.AddRange(ActiveUserAddedFileList.ToArray());

                        CheckItemActionEnabled();

                        // If the user open a IMC which should be updated then remove writing
                        // protection of the txtfield containing the path to that file.
                        txtDefFile.ReadOnly = !CreateNewImcDefFile;
                    }
                    else
                    {
                        lstExtr.Items.AddRange(ActiveUserAddedFileList.ToArray());
                    }

                    btnExtrRem.Visible = true;
                    btnShowItemActions.Visible = false;
                }                

                UpdateProject();
            }
        }

        private void EnableExtrBtns(bool value)
        {
            btnExtrRem.Enabled = value;
            btnExtrAdd.Enabled = value;
        }

        /// <summary>
        /// The backup reads lstExtr, so it must be taken before clearing; clearing txtDefFile also
        /// raises MecuChanged or ImcChanged with an empty path.
        /// </summary>
        private void ClearInputFields(bool checkedChanged)
        {
            CreateInputFilesBackup(checkedChanged);
            lstExtr.Items.Clear();
            ckbLstEcuInst.Items.Clear();            
            txtDefFile.Text = string.Empty;
        }

        /// <summary>
        /// After a radio change, mFileListBakIsSingle still tells which approach the list showed,
        /// so on a single-to-multiple switch the old files go to mFileListBakSingle; otherwise the
        /// current radio decides. The flag is then set to the current state.
        /// </summary>
        private void CreateInputFilesBackup(bool checkedChanged)
        {
            List<string> list = null;

            if (checkedChanged)
            {
                if (mFileListBakIsSingle)
                    list = mFileListBakSingle;
                else
                    list = mFileListBakMultiple;
            }
            else
            {
                if (radSingle.Checked)
                    list = mFileListBakSingle;
                else
                    list = mFileListBakMultiple;
            }

            list.Clear();
            mFileListBakIsSingle = radSingle.Checked;

            foreach (var entry in lstExtr.Items)
            {
                list.Add(entry as string);
            }
        }
        
        /// <summary>
        /// Multiple config has no backup of its own and reads the multiple one.
        /// </summary>
        private void RestoreInputFilesBackup()
        {
            List<string> list = null;

            if (radSingle.Checked)
                list = mFileListBakSingle;
            else
                list = mFileListBakMultiple;

            lstExtr.Items.AddRange(list.ToArray());
        }       

        /// <summary>
        /// Shared click handler for the panel's buttons; both update buttons go to
        /// HandleUpdateControlFile, which branches on the approach.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            if (sender.Equals(btnExtrAdd))
            {
                HandleExtrAdd();
            }
            else if (sender.Equals(btnExtrRem))
            {
                RemoveSelectedFiles();
            }
            else if (sender.Equals(btnNewDef))
            {
                HandleNewDef();
            }
            else if (sender.Equals(btnOpenDefFile))
            {
                HandleOpenDefFile();
            }
            else if (sender.Equals(btnClear))
            {
                HandleClear();
            }
            else if (sender.Equals(btnUpdateMecuFile))
            {
                //Mecu
                HandleUpdateControlFile();
            }
            else if (sender.Equals(btnUpdateImcFile))
            {
                //Imc
                HandleUpdateControlFile();
            }
        }

        /// <summary>
        /// Multiple: runs the MECU updater on the current definition path and hands its log to the
        /// logger, doing nothing for an empty path. Multiple config: rebuilds the identity
        /// assignment from the legacy model plus the handler's extra files and, after both dialogs
        /// return OK, creates a new IMC definition from the legacy model.
        /// </summary>
        private void HandleUpdateControlFile()
        {
            if (radMulti.Checked)
            {
                if (!string.IsNullOrEmpty(txtDefFile.Text))
                {
                    var mecuUpdaterForm = new FrmProgressUpdateMecu(txtDefFile.Text, mSIPPath);
                    mecuUpdaterForm.ShowDialog();
                    Logger.Instance.SetUpdateMecuMessage(mecuUpdaterForm.LogMessages);
                }
            }
            // Multi Config
            else if (radMultiConfig.Checked)
            {
                var legacyFormBuilder = new FrmIdentityToLegacyFiles();
                legacyFormBuilder.SetInputFromLegacyModel();
                legacyFormBuilder.AddAdditionFilesFromInputFileHandler(this.ActiveInputFileHandler);

                if (legacyFormBuilder.ShowDialog() == DialogResult.OK)
                {
                    var deserializedContent = LegacyModel.Instance;

                    var legacyGenerationProgress = new FrmProgressLegacyIdentityGeneration(deserializedContent, mSIPPath, ActiveInputFileHandler.LegacyASRVersion);
                    DialogResult result = legacyGenerationProgress.ShowDialog();

                    if (result == DialogResult.OK)
                    {
                        ActiveInputFileHandler.LegacyModelAssignment = deserializedContent;
                        CreateMultiConfigDefinitionFile(true);
                        LegacyModel.Instance.UsedInWorkflow = true;
                    }
                }
            }
        }
        
        /// <summary>
        /// Outside the existing-project modes, empties the handler, the user-added list and the
        /// fields, then resets approach-specific state; the multiple branches rerun
        /// PerformSingleMultipleSwitch, which with no remembered definition leaves an empty list
        /// and raises the update events.
        /// </summary>
        public void HandleClear()
        {
            if (OpMode != OperationMode.CreateOutOfExisting && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                ActiveInputFileHandler.RemoveAll();
                ActiveUserAddedFileList.Clear();
                ClearInputFields(false);
                this.EnableSingleSection(radSingle.Checked);

                if (radSingle.Checked)
                {
                    mECUInstCheckedIndexSingle = -1;
                    UpdateProject();
                }
                else if (radMulti.Checked)
                {
                    mUserAddedFileMECU = null;
                    this.PerformSingleMultipleSwitch(false);
                }
                else if (radMultiConfig.Checked)
                {
                    mUserAddedFileImc = null;
                    this.PerformSingleMultipleSwitch(false);
                    // Multiple config also resets the shared legacy and multi-config models, so a
                    // new definition does not pick up earlier identities.
                    LegacyModel.Instance.Reset();
                    DVProjectAssistant.Forms.MultiConfig.Model.Model.Instance.Reset();
                }
            }
            else
            {
                // handle OperationMode.CreateOutOfExisting
                mInputFileHandlerExistingProject.Clear();
                lstExtr.Items.Clear();
                UpdateProject();
            }

            // The file set changed, so in every mode the legacy ASR version and the package import
            // state are recomputed.
            this.SetASRLegacyVersions(this.mSIPPath);
            CheckASRPackageImportEnabled();
        }

        /// <summary>
        /// The filter follows the approach; in single mode no filter is set, and nothing is opened
        /// after OK.
        /// </summary>
        public void HandleOpenDefFile()
        {
            OpenFileDialog ofd = new OpenFileDialog();            

            if (radMulti.Checked)
                ofd.Filter = Properties.Resources.DLG_FILTER_MECU;
            else if (radMultiConfig.Checked)
                ofd.Filter = Properties.Resources.DLG_FILTER_IMC;

            if (!string.IsNullOrEmpty(txtDefFile.Text))
                ofd.FileName = txtDefFile.Text;

            if (ofd.ShowDialog() == DialogResult.OK)
            {
                if (radMulti.Checked)
                {
                    OpenDefFile(ofd.FileName);
                    this.CreateNewDefFile = false;                    

                    // If the user open a MECU which should be updated then remove writing
                    // protection of the txtfield containing the path to that file.
                    txtDefFile.ReadOnly = true;

                    // Remembered so that switching approaches and back reparses this file.
                    this.mUserAddedFileMECU = ofd.FileName;
                }
                else if (radMultiConfig.Checked)
                {
                    this.OpenImcDefFile(ofd.FileName);
                    this.CreateNewImcDefFile = false;                    

                    // If the user open a IMC which should be updated then remove writing
                    // protection of the txtfield containing the path to that file.
                    txtDefFile.ReadOnly = true;

                    this.mUserAddedFileImc = ofd.FileName;
                }
            }
        }

        /// <summary>
        /// Multiple: a MECU definition can be created only when Helper.CheckMECUPossible accepts
        /// the SIP; otherwise the button is marked with the returned error. On OK the new path is
        /// shown read-only and opening another file is disabled.
        /// </summary>
        public void HandleNewDef()
        {
            if (radMulti.Checked)
            {
                string error;
                var mecuCreat = Helper.CheckMECUPossible(mSIPPath, out error);

                if (mecuCreat != MECU_FileCreator.MECU_Type.Invalid)
                {
                    mFrmMecu = new FrmMultiECUDef();                    
                    mFrmMecu.SetInputFileHandler(this.ActiveInputFileHandler);
                    
                    if (mFrmMecu.ShowDialog() == DialogResult.OK)
                    {
                        this.txtDefFile.Text = mFrmMecu.DefFilePath;
                        this.txtDefFile.ReadOnly = true;
                        this.btnOpenDefFile.Enabled = false;
                    }
                }
                else
                {
                    MarkWithError(true, Section.NewDefFile);
                    SetError(btnNewDef, error);
                }
            }
            else if (radMultiConfig.Checked)
            {
                // Multiple config: the legacy model is reset first. Without legacy files the use
                // case stays OldApproach; with them the user picks one. Process builds identities
                // from the legacy files and creates the IMC from the legacy model, while
                // OldApproach converts legacy files to a system description and creates it from
                // the handler; any other choice creates nothing.
                LegacyModel.Instance.Reset();
                FrmLegacyFilesAvailable.UseCase uc = FrmLegacyFilesAvailable.UseCase.OldApproach;

                if (ActiveInputFileHandler.ContainsLegacyFiles)
                {
                    var legacyProcessionForm = new FrmLegacyFilesAvailable();
                    legacyProcessionForm.ShowDialog();
                    uc = legacyProcessionForm.Approach;
                }

                if (uc == FrmLegacyFilesAvailable.UseCase.Process)
                {
                    var legacyFormBuilder = new FrmIdentityToLegacyFiles();
                    legacyFormBuilder.SetInputFileHandler(this.ActiveInputFileHandler);

                    if (legacyFormBuilder.ShowDialog() == DialogResult.OK)
                    {
                        var deserializedContent = LegacyModel.Instance;

                        var legacyGenerationProgress = new FrmProgressLegacyIdentityGeneration(deserializedContent, mSIPPath, ActiveInputFileHandler.LegacyASRVersion);
                        DialogResult result = legacyGenerationProgress.ShowDialog();

                        if (result == DialogResult.OK)
                        {
                            ActiveInputFileHandler.LegacyModelAssignment = deserializedContent;
                            CreateMultiConfigDefinitionFile(true);
                            LegacyModel.Instance.UsedInWorkflow = true;
                        }
                    }
                }
                else if (uc == FrmLegacyFilesAvailable.UseCase.OldApproach)
                {
                    if (ActiveInputFileHandler.ContainsLegacyFiles)
                    {
                        bool asr4 = false;
                        AUTOSARVersion newVersion = AUTOSARVersion.None;

                        ActiveInputFileHandler.ConvertLegacyFilesToSystemDescription(ref asr4, ref newVersion);
                        ActiveInputFileHandler.AssignAutosarVersion(newVersion, ActiveInputFileHandler.AsrVersion);
                    }

                    CreateMultiConfigDefinitionFile(false);
                }
            }
        }

        /// <summary>
        /// useLegacyAssignment selects the source of the creator dialog's input; on OK the new path
        /// is shown read-only and opening another file is disabled.
        /// </summary>
        private void CreateMultiConfigDefinitionFile(bool useLegacyAssignment)
        {
            var newFormula = new FrmMultiConfigDefCreator(mSIPPath);

            if (useLegacyAssignment)
                newFormula.LoadInputFromModel(LegacyModel.Instance);
            else
                newFormula.SetInputFileHandler(this.ActiveInputFileHandler);

            if (newFormula.ShowDialog() == DialogResult.OK)
            {
                this.txtDefFile.Text = newFormula.DefFilePath;
                this.txtDefFile.ReadOnly = true;
                this.btnOpenDefFile.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the filter in two passes. The first lists per-type entries, adding converter
        /// formats only when the tool supports them and project formats in the existing-project
        /// modes. The second puts a combined entry made of P1, the optional parts, P2 and the
        /// optional parts again in front and keeps the first result after '|', so the combined
        /// choice comes first.
        /// </summary>
        public void HandleExtrAdd()
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Multiselect = true;
            ofd.Filter = Properties.Resources.DLG_FILTER_INPUT;

            if (mDBC2SysDesc != null && mDBC2SysDesc.Exists)
            {
                if (mDBC2SysDesc.SupportsDBC)
                    ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_DBC;

                if (mDBC2SysDesc.SupportsFIBEX)
                    ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_FIBEX;

                if (mDBC2SysDesc.SupportsLDF)
                    ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_LDF;

                if (mDBC2SysDesc.SupportsVSDE)
                    ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_VSDE;
            }

            bool existingProject = OpMode == OperationMode.CreateOutOfExisting ||
                                   OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL;

            if (existingProject)
            {
                ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_VDSXML;
                ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_VIXML;
                ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_MECU;
                ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_DPA;
            }

            ofd.Filter = Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P1
                       + ((mDBC2SysDesc != null
                            && mDBC2SysDesc.Exists
                            && mDBC2SysDesc.SupportsDBC) ?
                                Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_DBC : string.Empty)
                       + ((mDBC2SysDesc != null
                            && mDBC2SysDesc.Exists
                            && mDBC2SysDesc.SupportsLDF) ?
                                Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_LDF : string.Empty)
                       + ((mDBC2SysDesc != null
                            && mDBC2SysDesc.Exists
                            && mDBC2SysDesc.SupportsVSDE) ?
                                Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VSDE : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VDSXML : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VIXML : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_MECU : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_DPA : string.Empty)
                       + Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P2
                       + ((mDBC2SysDesc != null
                            && mDBC2SysDesc.Exists
                            && mDBC2SysDesc.SupportsDBC) ?
                                Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_DBC : string.Empty)
                       + ((mDBC2SysDesc != null
                            && mDBC2SysDesc.Exists
                            && mDBC2SysDesc.SupportsLDF) ?
                                Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_LDF : string.Empty)
                       + ((mDBC2SysDesc != null
                            && mDBC2SysDesc.Exists
                            && mDBC2SysDesc.SupportsVSDE) ?
                                Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VSDE : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VDSXML : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VIXML : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_MECU : string.Empty)
                       + (existingProject ? Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_DPA : string.Empty)
                       + "|" + ofd.Filter;

            // The chosen files go through AddFilesByHandleExtrAdd, which serves both the normal
            // and the existing-project modes.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.AddFilesByHandleExtrAdd(ofd.FileNames);
            }
        }

        /// <summary>
        /// Normal modes: files go through AddFiles, count as user added and are announced.
        /// Existing-project modes: the existing handler takes them, and the paths are listed as
        /// given, without filtering duplicates.
        /// </summary>
        public void AddFilesByHandleExtrAdd(string[] filesToAdd)
        {
            if (OpMode != OperationMode.CreateOutOfExisting && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                AddFiles(filesToAdd);
                this.ActiveUserAddedFileList.AddRange(filesToAdd);
                UpdateProject();
            }
            else
            {
                // handle OperationMode.CreateOutOfExisting
                mInputFileHandlerExistingProject.AddFiles(filesToAdd);

                // Shown when a dpa file brought along a workspace reference, so the user knows it
                // was added too.
                if (!string.IsNullOrEmpty(mInputFileHandlerExistingProject.DpaFileDvWs))
                {
                    MessageBox.Show("The given dpa file contains a reference to a DaVinci Developer workspace. This reference was added too. For changing this " +
                                    "setting open step (6).",
                                    "Information",
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Information,
                                    MessageBoxDefaultButton.Button1);
                }
                
                lstExtr.Items.AddRange(filesToAdd);
                UpdateProject();
            }
        }

        public void RemoveSelectedFiles()
        {
            RemoveFiles(Transform(lstExtr.SelectedIndices));
        }

        /// <summary>
        /// In the existing-project modes removal bypasses RemoveItems: items leave the list and the
        /// existing handler from the highest index down, and listeners are updated after each one.
        /// </summary>
        public void RemoveFiles(params int[] indices)
        {
            if (OpMode != OperationMode.CreateOutOfExisting && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                RemoveItems(false, indices);
            }
            else
            {
                // handle OperationMode.CreateOutOfExisting
                Array.Sort(indices);

                for (int i = indices.Length - 1; i >= 0; --i)
                {
                    string item;

                    item = lstExtr.Items[indices[i]] as string;
                    lstExtr.Items.RemoveAt(indices[i]);
                    mInputFileHandlerExistingProject.RemoveFile(item);
                    this.UpdateProject();
                }
            }

            this.SetASRLegacyVersions(this.mSIPPath);
            CheckASRPackageImportEnabled();
        }

        /// <summary>
        /// Can only clear the flag: a set flag stays set if any item has the extension ".dbc" and
        /// is cleared otherwise; ".DBC" does not match because the comparison is case-sensitive,
        /// and an unset flag is never turned on here.
        /// </summary>
        private void CheckAvailableDBCs()
        {
            if (this.mDBCsSet)
            {
                bool contained = false;

                foreach (string obj in lstExtr.Items)
                {
                    if (System.IO.Path.GetExtension(obj).Equals(".dbc"))
                    {
                        contained = true;
                        break;
                    }
                }

                if (contained)
                {
                    this.mDBCsSet = true;
                }
                else
                {
                    this.mDBCsSet = false;
                }
            }
        }

        /// <summary>
        /// A FIBEX file must have the extension ".xml" and pass InputFileHandler.IsFibexFile, so
        /// other XML inputs do not keep the flag set.
        /// </summary>
        private void CheckAvailableFIBEXs()
        {
            if (this.mFIBEXsSet)
            {
                bool contained = false;

                foreach (string obj in lstExtr.Items)
                {
                    if (System.IO.Path.GetExtension(obj).Equals(".xml") && InputFileHandler.IsFibexFile(obj))
                    {
                        contained = true;
                        break;
                    }
                }

                if (contained)
                {
                    this.mFIBEXsSet = true;
                }
                else
                {
                    this.mFIBEXsSet = false;
                }
            }
        }

        /// <summary>
        /// Same rule with the ".ldf" extension.
        /// </summary>
        private void CheckAvailableLDFs()
        {
            if (this.mLDFsSet)
            {
                bool contained = false;

                foreach (string obj in lstExtr.Items)
                {
                    if (System.IO.Path.GetExtension(obj).Equals(".ldf"))
                    {
                        contained = true;
                        break;
                    }
                }

                if (contained)
                {
                    this.mLDFsSet = true;
                }
                else
                {
                    this.mLDFsSet = false;
                }
            }
        }

        /// <summary>
        /// Appends through AddFilesAt with index -1, then re-evaluates package import; it does not
        /// record the files as user added, which callers such as AddFilesByHandleExtrAdd do
        /// themselves.
        /// </summary>
        public void AddFiles(string[] files)
        {
            AddFilesAt(files, -1);
            CheckASRPackageImportEnabled();
        }

        public void AddLastEntryFiles(string[] files)
        {
            AddFilesByHandleExtrAdd(files);
        }

        /// <summary>
        /// Checks the item equal to ecuInst if present; the check goes through
        /// ckbLstEcuInst_ItemCheck like a user click.
        /// </summary>
        public void SetLastEntryEcuInstance(string ecuInst)
        {
            if (ckbLstEcuInst != null
                && ckbLstEcuInst.Items != null
                && ckbLstEcuInst.Items.Contains(ecuInst))
            {
                ckbLstEcuInst.SetItemChecked(ckbLstEcuInst.Items.IndexOf(ecuInst), true);
            }
        }

        /// <summary>
        /// Broadcasts the complete current state rather than a difference, so listeners can rebuild
        /// from any single call. Normal modes send the active handler's file groups, the temporary
        /// directory and the list box content as display files; existing-project modes send what
        /// the existing handler parsed, with its system files as display files.
        /// </summary>
        private void UpdateProject()
        {
            if (OpMode != OperationMode.CreateOutOfExisting && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                OnECUExsChanged(new SettingChangedEventArgs<string[]>(this.GetECUExs()));
                OnSysDescsChanged(new SettingChangedEventArgs<string[]>(this.GetSysDescs()));
                OnDBCsChanged(new SettingChangedEventArgs<string[]>(this.GetDBCs()));
                OnFIBEXsChanged(new SettingChangedEventArgs<string[]>(this.GetFIBEXs()));
                OnTemporaryDirectoryChanged(new SettingChangedEventArgs<string>(mTemporaryDirectory));
                OnLDFsChanged(new SettingChangedEventArgs<string[]>(this.GetLDFs()));
                OnDisplayFilesChanged(new SettingChangedEventArgs<string[]>(GetFilesFromGUI()));
            }
            else
            {
                // handle OperationMode.CreateOutOfExisting
                OnExistingEcucExtractChanged(new SettingChangedEventArgs<string>(mInputFileHandlerExistingProject.EcuExtract));
                OnExistingSystemFilesChanged(new SettingChangedEventArgs<string[]>(mInputFileHandlerExistingProject.SystemFiles));
                OnExistingEcuCFilesChanged(new SettingChangedEventArgs<string[]>(mInputFileHandlerExistingProject.EcuCFiles));
                OnExistingEcucPrjNameChanged(new SettingChangedEventArgs<string>(mInputFileHandlerExistingProject.EcuCProjectName));
                OnExistingDpaFileChanged(new SettingChangedEventArgs<string>(mInputFileHandlerExistingProject.DpaFile));
                OnExistingDpaDvWsFileChanged(new SettingChangedEventArgs<string>(mInputFileHandlerExistingProject.DpaFileDvWs));
                OnDisplayFilesChanged(new SettingChangedEventArgs<string[]>(mInputFileHandlerExistingProject.SystemFiles));
                OnExistingEcucFolderChanged(new SettingChangedEventArgs<string>(mInputFileHandlerExistingProject.DpaFileEcucFolder));
            }
        }

        /// <summary>
        /// Reads the contents of the GUI list box and returns the list as an array of strings.
        /// </summary>
        /// <returns>An array of strings with the current list box contents.</returns>
        public string[] GetFilesFromGUI()
        {
            // Items that are not strings become null entries, so the array length always equals
            // the item count.
            string[] listboxContent = new string[lstExtr.Items.Count];

            for (int i = 0; i < lstExtr.Items.Count; ++i)
            {
                listboxContent[i] = lstExtr.Items[i] as string;
            }

            return listboxContent;
        }

        /// <summary>
        /// A single instance is checked and the list locked, so single mode always has a selection
        /// in that case; with more instances the list is unlocked and, while tracking is on, the
        /// tracked name is checked again if the last checked name still equals it.
        /// </summary>
        private void SetCkbLstStyle()
        {
            if (ckbLstEcuInst.Items.Count == 1)
            {
                ckbLstEcuInst.SetItemChecked(0, true);
                ckbLstEcuInst.Enabled = false;

                if (radSingle.Checked)
                {
                    mECUInstCheckedIndexSingle = 0;
                }
            }
            else
            {
                ckbLstEcuInst.Enabled = true;

                if (mRememberCheckedItemText && mCheckedItemText != null &&
                    ckbLstEcuInst.Items.Count > 0 && mCheckedItemText.Equals(mLastCheckedItemText))
                {
                    for (int i = 0; i < ckbLstEcuInst.Items.Count; ++i)
                    {
                        if (mCheckedItemText.Equals(ckbLstEcuInst.GetItemText(ckbLstEcuInst.Items[i])))
                        {
                            ckbLstEcuInst.SetItemChecked(i, true);
                            break;
                        }
                    }
                }
            }
        }

        private string[] GetSysDescs()
        {
            // Returns the handler's system descriptions in single mode when there are any, or in
            // any approach once DBC, FIBEX or LDF files exist; otherwise an empty array, as in
            // multiple mode with only ARXML inputs.
            if ((radSingle.Checked && ActiveInputFileHandler.GetSysDescs().Length > 0)
                || ActiveInputFileHandler.DBCFiles.Length > 0
                || ActiveInputFileHandler.FIBEXFiles.Length > 0
                || ActiveInputFileHandler.LDFFiles.Length > 0)
            {
                return ActiveInputFileHandler.GetSysDescs();
            }
            else
            {
                return new string[0];
            }
        }

        private string[] GetECUExs()
        {
            return ActiveInputFileHandler.ECUExFiles;
        }

        /// <summary>
        /// DBC, FIBEX and LDF lists are forwarded only in single mode; the other approaches report
        /// empty arrays.
        /// </summary>
        private string[] GetDBCs()
        {
            if (radSingle.Checked)
            {
                return ActiveInputFileHandler.DBCFiles;
            }
            else
            {
                return new string[0];
            }
        }

        private string[] GetFIBEXs()
        {
            if (radSingle.Checked)
            {
                return ActiveInputFileHandler.FIBEXFiles;
            }
            else
            {
                return new string[0];
            }
        }

        private string[] GetLDFs()
        {
            if (radSingle.Checked)
            {
                return ActiveInputFileHandler.LDFFiles;
            }
            else
            {
                return new string[0];
            }
        }

        /// <summary>
        /// In the Update modes with display files, the path is shown and the display files are
        /// listed without reading the file. Otherwise the XML is loaded with XmlResolver set to
        /// null, so no external resources are fetched, and a root other than
        /// DVMultiECUConfiguration leaves everything unchanged.
        /// </summary>
        public void OpenDefFile(string defFile)
        {
            // Any error while loading or reading is swallowed, leaving whatever the list held at
            // that point.
            try
            {
                if (!string.IsNullOrEmpty(defFile) && System.IO.File.Exists(defFile))
                {
                    if ((mPrivateOpMode == OperationMode.Update || mPrivateOpMode == OperationMode.Update_FlexRayFBL)
                        && mDispFiles != null && mDispFiles.Length > 0)
                    {
                        txtDefFile.Text = defFile;

                        if (mDispFiles != null)
                            lstExtr.Items.AddRange(mDispFiles);
                    }
                    else
                    {
                        XmlDocument xDef = new XmlDocument();
                        xDef.XmlResolver = null;
                        xDef.Load(defFile);

                        if (xDef.DocumentElement.Name.Equals("DVMultiECUConfiguration"))
                        {
                            lstExtr.Items.Clear();
                            txtDefFile.Text = defFile;

                            XmlNodeList children = xDef.DocumentElement.ChildNodes;

                            // Only the first SourceECUExtracts element is read, and its non-empty
                            // MasterExtract and MergingExtract texts are listed in file order; the
                            // file now defines the list, so add, remove and new-definition are
                            // disabled.
                            foreach (XmlNode node in children)
                            {
                                if (node.Name.Equals("SourceECUExtracts"))
                                {
                                    XmlNodeList secondLevelNodes = node.ChildNodes;

                                    foreach (XmlNode currentNode in secondLevelNodes)
                                    {
                                        if (currentNode.Name.Equals("MasterExtract") && !string.IsNullOrEmpty(currentNode.InnerText))
                                            lstExtr.Items.Add(currentNode.InnerText);
                                        else if (currentNode.Name.Equals("MergingExtract") && !string.IsNullOrEmpty(currentNode.InnerText))
                                            lstExtr.Items.Add(currentNode.InnerText);
                                    }

                                    EnableExtrBtns(false);
                                    btnNewDef.Enabled = false;
                                    CheckItemActionEnabled();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same flow as OpenDefFile for IMC files: the root must be IdentityConfig, and each
        /// Identity element under the first Identities element contributes its non-empty extract
        /// attribute.
        /// </summary>
        public void OpenImcDefFile(string defFile)
        {
            try
            {
                if (!string.IsNullOrEmpty(defFile) && System.IO.File.Exists(defFile))
                {
                    if ((mPrivateOpMode == OperationMode.Update || mPrivateOpMode == OperationMode.Update_FlexRayFBL) 
                        && mDispFiles != null && mDispFiles.Length > 0)
                    {
                        txtDefFile.Text = defFile;

                        if (mDispFiles != null)
                            lstExtr.Items.AddRange(mDispFiles);
                    }
                    else
                    {
                        XmlDocument xDef = new XmlDocument();
                        xDef.XmlResolver = null;
                        xDef.Load(defFile);

                        if (xDef.DocumentElement.Name.Equals("IdentityConfig"))
                        {
                            lstExtr.Items.Clear();
                            txtDefFile.Text = defFile;

                            XmlNodeList children = xDef.DocumentElement.ChildNodes;

                            foreach (XmlNode node in children)
                            {
                                if (node.Name.Equals("Identities"))
                                {
                                    XmlNodeList identityNodes = node.ChildNodes;

                                    // add all source ecu extracts
                                    foreach (XmlNode currentNode in identityNodes)
                                    {
                                        if (currentNode.Name.Equals("Identity")
                                            && currentNode.Attributes != null
                                            && currentNode.Attributes["extract"] != null)
                                        {
                                            string extractAttrVal = currentNode.Attributes["extract"].Value;

                                            if (!string.IsNullOrEmpty(extractAttrVal))
                                            {
                                                lstExtr.Items.Add(extractAttrVal);
                                            }
                                        }
                                    }

                                    EnableExtrBtns(false);
                                    btnNewDef.Enabled = false;
                                    CheckItemActionEnabled();
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// DoCheck calls this before its rules, putting every tool tip back to its default text,
        /// including the package import label's tool tip that DisablePackageImport had replaced.
        /// </summary>
        private void ResetToolTips()
        {
            ToolTip.SetToolTip(radSingle, Resources.TTIP_INPUT_SINGLE);
            ToolTip.SetToolTip(radMulti, Resources.TTIP_INPUT_MULTIPLE);
            ToolTip.SetToolTip(radMultiConfig, Resources.TTIP_INPUT_MULTIPLE);
            ToolTip.SetToolTip(lblDefFile, Resources.TTIP_INPUT_DEFFILE);
            ToolTip.SetToolTip(btnNewDef, Resources.TTIP_INPUT_NEW_DEFFILE);
            ToolTip.SetToolTip(btnStep, Resources.TTIP_INPUT);
            ToolTip.SetToolTip(lblStepName, Resources.TTIP_INPUT);
            ToolTip.SetToolTip(
                lblExistFiles, 
                Resources.TTIP_INPUT_EXISTING_FILES + Environment.NewLine +
                " - EcuC files" + Environment.NewLine +
                " - Ecu extract of system description" + Environment.NewLine +
                " - Legacy files (*.dbc, *.ldf, ...)" + Environment.NewLine +
                " - System description" + Environment.NewLine +
                " - Project file (*.dpa)" + Environment.NewLine);
            ToolTip.SetToolTip(lblECUInst, Resources.TTIP_ECU_INST);
            ToolTip.SetToolTip(lblAsrPkgImport, Resources.TTIP_ASR_PKG_IMPORT);              
        }
        
        /// <summary>
        /// ItemCheck fires before the state changes, so CheckedItems still holds the old state and
        /// the handler works out the count after the change: with one item checked, checking
        /// another gives 2, and unchecking the checked one gives 0.
        /// </summary>
        private void ckbLstEcuInst_ItemCheck(object sender, ItemCheckEventArgs e)
        {                      
            if (OpMode != OperationMode.Edit)
            {
                //allow only one selection
                int futureCheckedItemsCount;

                if (e.CurrentValue == CheckState.Unchecked)
                    futureCheckedItemsCount = ckbLstEcuInst.CheckedItems.Count + 1;
                else
                    futureCheckedItemsCount = ckbLstEcuInst.CheckedItems.Count - 1; 

                // More than one item would be checked, so every other item is unchecked; each
                // SetItemChecked re-enters this handler, which records that item's text and raises
                // ECUExToCreateChanged with an empty array before the loop continues.
                if (futureCheckedItemsCount > 1)
                {
                    // A copy is walked, because unchecking changes the checked indices.
                    foreach (var item in new System.Collections.ArrayList(ckbLstEcuInst.CheckedIndices))
                    {
                        if ((int)item != e.Index)
                        {
                            ckbLstEcuInst.SetItemChecked((int)item, false);
                        }
                    }

                    futureCheckedItemsCount = 1;
                }

                // Recorded after the loop, so the clicked item's text wins over the texts stored
                // by the nested events.
                if (mRememberCheckedItemText)
                    mLastCheckedItemText = ckbLstEcuInst.GetItemText(ckbLstEcuInst.Items[e.Index]);

                if (futureCheckedItemsCount == 1)
                {
                    if (radSingle.Checked)
                        mECUInstCheckedIndexSingle = e.Index;

                    if (mRememberCheckedItemText)
                    {
                        // The first checked name becomes the reference; a later single selection
                        // with a different name only warns and does not undo the check.
                        if (mCheckedItemText == null)
                        {
                            mCheckedItemText = ckbLstEcuInst.GetItemText(ckbLstEcuInst.Items[e.Index]);
                        }
                        else if (!mCheckedItemText.Equals(mLastCheckedItemText))
                        {
                            string message = "The name of the ECU instance has changed " +
                                             "(from '" + mCheckedItemText + "' to '" +
                                             mLastCheckedItemText + "'). In this case the " +
                                             "previous ECU configuration could get lost.";

                            MessageBox.Show(message,
                                            "Name of ECU instance changed",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Warning,
                                            MessageBoxDefaultButton.Button1);
                        }
                    }
                }
                else if (radSingle.Checked)
                {
                    mECUInstCheckedIndexSingle = -1;
                }

                List<string> instances = new List<string>();

                // Listeners receive only the clicked item when it becomes checked, and an empty
                // array when it is unchecked.
                if (e.NewValue == CheckState.Checked)
                {
                    instances.Add((string)ckbLstEcuInst.Items[e.Index]);
                }

                OnECUExToCreateChanged(new SettingChangedEventArgs<string[]>(instances.ToArray()));
            }
            else
            {
                // Show always all selected items in Edit Mode
                if (ckbLstEcuInst.CheckedItems.Count >= 1)
                {
                    // Once anything is checked, Edit mode keeps every item as it is; with nothing
                    // checked, clicks still apply.
                    e.NewValue = e.CurrentValue;
                }
            }
        }

        /// <summary>
        /// Out-of-range indices are ignored; a valid one goes through the ItemCheck rules, so
        /// outside Edit mode it replaces the current selection.
        /// </summary>
        public void SelectEcuInstance(int ecuIndex)
        {
            if (ecuIndex >= 0 && ecuIndex < ckbLstEcuInst.Items.Count)
                ckbLstEcuInst.SetItemChecked(ecuIndex, true);
        }

        public void UnselectEcuInstance(int ecuIndex)
        {
            if (ecuIndex >= 0 && ecuIndex < ckbLstEcuInst.Items.Count)
                ckbLstEcuInst.SetItemChecked(ecuIndex, false);
        }

        private void UcSetInputFiles_SizeChanged(object sender, EventArgs e)
        {
            // Clears the new-definition error mark and restores its tool tip whenever the panel is
            // resized; the null check guards against btnNewDef not existing yet.
            if (this.btnNewDef != null)
            {
                MarkWithError(false, Section.NewDefFile);
                ToolTip.SetToolTip(btnNewDef, Resources.TTIP_INPUT_NEW_DEFFILE);
            }
        }

        private void btnShowItemActions_Click(object sender, EventArgs e)
        {
            // Opens the menu just below the button's left edge, at (485, 91) in panel coordinates
            // with the designer layout, converted to screen coordinates.
            ctxItemActions.Show(PointToScreen(new Point(btnShowItemActions.Location.X + 1, btnShowItemActions.Location.Y + btnShowItemActions.Height - 1)));
        }

        private void lstExtr_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckItemActionEnabled();
        }

        private void tsmi_Click(object sender, EventArgs e)
        {
            // Move and replace act only on exactly one selected item; remove works for any
            // selection of one or more.
            if (lstExtr.SelectedItems.Count == 1)
            {
                if (sender.Equals(tsmiMoveUp))
                {
                    TryMoveListBoxIndex(lstExtr.SelectedIndex, Direction.Up);
                }
                else if (sender.Equals(tsmiMoveDown))
                {
                    TryMoveListBoxIndex(lstExtr.SelectedIndex, Direction.Down);
                }
                else if (sender.Equals(tsmiReplace))
                {
                    // The replace dialog builds its filter like HandleExtrAdd, without the
                    // existing-project formats.
                    OpenFileDialog ofd = new OpenFileDialog();
                    ofd.Multiselect = true;
                    ofd.Filter = Properties.Resources.DLG_FILTER_INPUT;

                    if (mDBC2SysDesc != null && mDBC2SysDesc.Exists)
                    {
                        if (mDBC2SysDesc.SupportsDBC)
                            ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_DBC;

                        if (mDBC2SysDesc.SupportsFIBEX)
                            ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_FIBEX;

                        if (mDBC2SysDesc.SupportsLDF)
                            ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_LDF;

                        if (mDBC2SysDesc.SupportsVSDE)
                            ofd.Filter += Properties.Resources.DLG_FILTER_INPUT_VSDE;
                    }

                    ofd.Filter = Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P1
                               + ((mDBC2SysDesc != null
                                   && mDBC2SysDesc.Exists
                                   && mDBC2SysDesc.SupportsDBC) ?
                                        Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_DBC : string.Empty)
                               + ((mDBC2SysDesc != null
                                   && mDBC2SysDesc.Exists
                                   && mDBC2SysDesc.SupportsLDF) ?
                                        Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_LDF : string.Empty)
                               + ((mDBC2SysDesc != null
                                   && mDBC2SysDesc.Exists
                                   && mDBC2SysDesc.SupportsVSDE) ?
                                        Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VSDE : string.Empty)
                               + Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P2
                               + ((mDBC2SysDesc != null
                                   && mDBC2SysDesc.Exists
                                   && mDBC2SysDesc.SupportsDBC) ?
                                        Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_DBC : string.Empty)
                               + ((mDBC2SysDesc != null
                                   && mDBC2SysDesc.Exists
                                   && mDBC2SysDesc.SupportsLDF) ?
                                        Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_LDF : string.Empty)
                               + ((mDBC2SysDesc != null
                                   && mDBC2SysDesc.Exists
                                   && mDBC2SysDesc.SupportsVSDE) ?
                                        Properties.Resources.DLG_FILTER_INPUT_ALL_FILES_P_VSDE : string.Empty)
                               + "|" + ofd.Filter;
                    if (ofd.ShowDialog() == DialogResult.OK)
                    {
                        ReplaceSelectedItems(ofd.FileNames);
                    }
                }
            }

            if (lstExtr.SelectedItems.Count >= 1)
            {
                if (sender.Equals(tsmiRemove))
                {
                    RemoveSelectedFiles();
                }
            }
        }

        /// <summary>
        ///   Replaces the files for the current selection with the
        ///   given values
        /// </summary>
        /// <param name="values">The replacement</param>
        public void ReplaceSelectedItems(string[] values)
        {
            ReplaceItems(values, Transform(lstExtr.SelectedIndices));
        }

        /// <summary>
        /// Transforms the ListBoxes selected index into a int array
        /// </summary>
        /// <param name="selectedIndexCollection">The selected indexes for the ecu extract list</param>
        /// <returns>An array with selected indexes</returns>
        private int[] Transform(ListBox.SelectedIndexCollection selectedIndexCollection)
        {
            // Copies the selected indices into a plain array so callers can sort them and remove
            // items without touching the live collection.
            int[] indices = new int[selectedIndexCollection.Count];
            int i = 0;
            foreach (var item in selectedIndexCollection)
            {
                indices[i++] = (int)item;
            }
            return indices;
        }
        
        /// <summary>
        ///   Replaces the files at the specified indices. They are placed where
        ///   the first item in computed by indices points to.
        /// </summary>
        /// <param name="values">The values to replace with. null does not replace, just a removing took place</param>
        /// <param name="indices">The indices to removing in file ecu extract list</param>
        public void ReplaceItems(string[] values, params int[] indices)
        {
            // The insert position is the smallest given index, or Count - 1 when indices is null:
            // with three items the new files go in at position 2, before the last entry, and on an
            // empty list -1 means append. An empty array also gives -1.
            int idxToInsert = -1;            

            if (indices == null)
            {
                idxToInsert = lstExtr.Items.Count - 1;
            }
            else if (indices.Length > 0)
            {
                Array.Sort(indices);
                idxToInsert = indices[0];
            }

            if (indices != null)
            {
                foreach (int index in indices)
                {
                    // Indices are removed one call at a time, each through the silent handler
                    // path.
                    RemoveItems(silent: true, indices: index);
                }
            }

            if (values != null)
            {
                // The replacements count as user added.
                this.AddFilesAt(values, idxToInsert);
                this.ActiveUserAddedFileList.AddRange(values);
            }

            // Listeners are notified here only when something was both removed and added;
            // RemoveItems has already notified them of each removal.
            if (indices != null && indices.Length > 0 && values != null && values.Length > 0)
            {
                this.UpdateProject();
            }
        }

        /// <summary>
        ///   Move the entry in the direction Direction.Down.
        ///   Calls <see cref="TryMoveListBoxIndex(int, Direction)"/>
        /// </summary>
        /// <param name="entry">File to move.</param>
        public void MoveEntryDown(string entry)
        {
            MoveFileEntry(entry, Direction.Down);
        }

        /// <summary>
        /// Move the entry in the direction Direction.Up
        /// Calls <see cref="TryMoveListBoxIndex(int, Direction)"/> 
        /// </summary>
        /// <param name="entry">File to move.</param>
        public void MoveEntryUp(string entry)
        {
            MoveFileEntry(entry, Direction.Up);
        }

        /// <summary>
        /// Move the file entry.
        /// </summary>
        /// <param name="entry">File to move.</param>
        /// <param name="direction">Direction in which the file should be moved.
        ///   <see cref="Direction.Down"/>
        ///   <see cref="Direction.Up"/>
        ///</param>
        private void MoveFileEntry(string entry, Direction direction)
        {
            // An entry not in the list throws ApplicationException instead of returning false as
            // TryMoveListBoxIndex does.
            int index = lstExtr.FindStringExact(entry);

            if (index < 0)
                throw new ApplicationException(string.Format("File '{0}' does not exist in the list box.", entry));

            TryMoveListBoxIndex(index, direction);
        }

        /// <summary>
        ///   Tries to move the list box index in given direction. 
        /// </summary>
        /// <param name="index">Selected index.</param>
        /// <param name="direction">Direction in which the list item should be moved.</param>
        /// <returns>
        ///   <c>false</c> if the given index is invalid (is too large/small or if it's 
        ///   the first/last element in the list, otherwise <c>true</c>.
        ///</returns>
        public bool TryMoveListBoxIndex(int index, Direction direction)
        {
            // A move is a remove and a reinsert one slot away: index 2 moved Up is removed and
            // inserted at 1, then selected again so repeated moves act on the same item, and
            // listeners get the new order.
            if (index < 0 || index >= lstExtr.Items.Count)
                return false;

            if (direction == Direction.Up && index == 0)
                return false;

            if (direction == Direction.Down && index == lstExtr.Items.Count - 1)
                return false;

            object item = lstExtr.Items[index];
            lstExtr.Items.RemoveAt(index);
            lstExtr.Items.Insert(index + (direction == Direction.Up ? -1 : 1), item);
            lstExtr.SelectedItem = item;
            UpdateProject();

            return true;
        }
        #endregion PUBLIC_METHODS

        #endregion METHODS

        /// <summary>
        /// Remove is left enabled; tsmi_Click checks the selection count again when an entry is
        /// clicked.
        /// </summary>
        private void ctxItemActions_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //enable actions if just one item is selected

            tsmiMoveDown.Enabled = lstExtr.SelectedItems.Count == 1;
            tsmiMoveUp.Enabled = lstExtr.SelectedItems.Count == 1;
            tsmiReplace.Enabled = lstExtr.SelectedItems.Count == 1;
        }              

        private void cmbASRPkgImport_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedItem is the displayed resource string, and that string is what listeners
            // receive.
            string value = cmbASRPkgImport.SelectedItem as string;
            OnPackageImportModeChanged(new SettingChangedEventArgs<string>(value));
        }

        /// <summary>
        /// Returns true when no rule failed. All marks and tool tips are reset first; the rules do
        /// not stop at the first failure, so several sections can be marked at once.
        /// </summary>
        protected override bool DoCheck()
        {
            bool error = false;
            EmptyInput = false;

            MarkWithError(false, Section.All);
            ResetToolTips();

            // An empty list in a create mode, outside the Update modes, asks whether to create an
            // empty project: Yes sets EmptyInput, No flags the checked approach.
            if (lstExtr.Items.Count == 0)
            {
                if (this.OpMode == OperationMode.Create ||
                    this.OpMode == OperationMode.CreateOutOfExisting ||
                    this.OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL ||
                    this.OpMode == OperationMode.FlexRayFBL)
                {
                    if (this.mPrivateOpMode != OperationMode.Update &&
                        this.mPrivateOpMode != OperationMode.Update_FlexRayFBL)
                    {
                        if (MessageBox.Show("No input files specified. Do you want to create an empty project?",
                            "No input files specified",
                            MessageBoxButtons.YesNo,
                            MessageBoxIcon.Question) == DialogResult.No)
                        {
                            if (radSingle.Checked)
                            {
                                SetError(radSingle, Resources.TTIP_ERROR_INPUT_ECUEX_EMPTY);
                                MarkWithError(true, Section.Single);
                            }
                            else if (radMulti.Checked)
                            {
                                SetError(radMulti, Resources.TTIP_ERROR_INPUT_ECUEX_EMPTY);
                                MarkWithError(true, Section.Multi);
                            }
                            else if (radMultiConfig.Checked)
                            {
                                SetError(radMultiConfig, Resources.TTIP_ERROR_INPUT_ECUEX_EMPTY);
                                MarkWithError(true, Section.MultiCfg);
                            }

                            error = true;
                        }
                        else
                        {
                            EmptyInput = true;
                        }
                    }
                }
            }

            if (OpMode != OperationMode.CreateOutOfExisting && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                // Multiple times the FrTp.arxml should not be included
                if (radSingle.Checked)
                {
                    // In single mode, two or more files that Helper.IsFrTpFile accepts, given the
                    // list count, fail the check.
                    int numFrTp = 0;

                    foreach (var file in lstExtr.Items)
                    {
                        if (file is string && Helper.IsFrTpFile(file as string, lstExtr.Items.Count))
                        {
                            ++numFrTp;
                        }
                    }

                    if (numFrTp >= 2)
                    {
                        SetError(radSingle, Resources.TTIP_ERROR_INPUT_FRTP_TOO_MANY);
                        MarkWithError(true, Section.Single);
                        error = true;
                    }
                }

                // Single mode needs a checked instance: an empty instance list fails unless an
                // empty project was accepted, and a non-empty list fails when nothing is checked.
                if (radSingle.Checked)
                {
                    // At least one ecu must be selected in single mode
                    if ((ckbLstEcuInst.Items.Count == 0
                            && !EmptyInput
                            && OpMode != OperationMode.CreateOutOfExisting
                            && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
                        || (ckbLstEcuInst.Items.Count > 0 && ckbLstEcuInst.CheckedItems.Count < 1))
                    {
                        SetError(lblECUInst, Resources.TTIP_ERROR_NO_ECU_INST);
                        MarkWithError(true, Section.ECUInst);
                        error = true;
                    }
                }

                // A mecu definition file must be specified in the multiple mode
                if (radMulti.Checked || radMultiConfig.Checked)
                {
                    if (string.IsNullOrEmpty(txtDefFile.Text))
                    {
                        SetError(lblDefFile, Resources.TTIP_ERROR_INPUT_DEF_PATH_EMPTY); ;
                        MarkWithError(true, Section.DefFile);
                        error = true;
                    }
                    else if (radMultiConfig.Checked)
                    {
                        // For multiple config, an .imc file must load and contain an Identities
                        // element with at least two Identity elements, and load errors count as
                        // missing Identities; other extensions skip this content check.
                        string fileExtension = System.IO.Path.GetExtension(txtDefFile.Text);

                        if (".imc".Equals(fileExtension))
                        {
                            var imcFile = new XmlDocument();
                            imcFile.XmlResolver = null;
                            XmlNodeList identitiesNodes;

                            try
                            {
                                imcFile.Load(txtDefFile.Text);
                                identitiesNodes = imcFile.SelectNodes("//*[local-name()='Identities']");
                            }
                            catch (Exception)
                            {
                                identitiesNodes = null;
                            }

                            if (identitiesNodes == null || identitiesNodes.Count < 1)
                            {
                                SetError(lblDefFile, Resources.TTIP_ERROR_INPUT_IDENTITIES); ;
                                MarkWithError(true, Section.DefFile);
                                error = true;
                            }
                            else
                            {
                                foreach (XmlNode node in identitiesNodes)
                                {
                                    var containedIdentities = node.SelectNodes("//*[local-name()='Identity']");

                                    if (containedIdentities.Count < 2)
                                    {
                                        SetError(lblDefFile, Resources.TTIP_ERROR_INPUT_IDENTITIES); ;
                                        MarkWithError(true, Section.DefFile);
                                        error = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (OpMode != OperationMode.CreateOutOfExisting && OpMode != OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                // In case of multiple ecu system extracts (for example a backbone bus) ASR4 does not support 
                // creating the system description from the system extract. Instead a premerged system
                // description should be used in this case.
                if (ActiveInputFileHandler.AsrVersion == AUTOSARVersion.ASR4 && ActiveInputFileHandler.AsrEcuInstances.Length > 1)
                {
                    // Fails on the first file that is an ASR4 system extract but not an ECU
                    // extract, marking whichever approach is checked.
                    foreach (var item in ActiveInputFileHandler.Files)
                    {
                        if (Helper.IsSysExFile(item, false)
                            && !Helper.IsEcuExFile(item, false)
                            && Helper.IsASR4(item))
                        {
                            Section sect = Section.Single;
                            RadioButton radButton = radSingle;

                            if (radMulti.Checked)
                            {
                                sect = Section.Multi;
                                radButton = radMulti;
                            }
                            else if (radMultiConfig.Checked)
                            {
                                sect = Section.MultiCfg;
                                radButton = radMultiConfig;
                            }

                            MarkWithError(true, sect);
                            SetError(radButton, Resources.TTIP_ERROR_ASR4_NO_SYSTEMEXTRACTION_SUPPORT);
                            error = true;
                            break;
                        }
                    }
                } 
            }
            
            if (OpMode == OperationMode.CreateOutOfExisting || OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                // In the existing-project modes a dpa file must be the only input; each dpa file
                // among several sets the error again.
                if (mInputFileHandlerExistingProject.Files != null
                    && mInputFileHandlerExistingProject.Files.Length > 1)
                {
                    foreach (var file in mInputFileHandlerExistingProject.Files)
                    {
                        if (mInputFileHandlerExistingProject.IsDpaFile(file))
                        {
                            SetError(lblExistFiles, "A combination of a dpa file and other files is not supported.");
                            MarkWithError(true, Section.Existing);
                            error = true;
                        }
                    }
                }
            }

            return !error; 
        }

        /// <summary>
        /// Counts LIN-MASTER elements under COMM-CONTROLLERS for every ECU-INSTANCE whose
        /// SHORT-NAME equals selectedInstance; local-name() matching ignores XML namespaces. An
        /// empty path or a load or query error gives 0, and two matching instances with one master
        /// each give 2.
        /// </summary>
        private int getLinMasterCount(string file, string selectedInstance)
        {
            int count = 0;

            if (!string.IsNullOrEmpty(file))
            {
                try
                {
                    var file_ = new XmlDocument();
                    file_.XmlResolver = null;
                    file_.Load(file);

                    var ecuInstances = file_.SelectNodes("//*[local-name()='ECU-INSTANCE']");

                    foreach (XmlNode ecuInstance in ecuInstances)
                    {
                        var shortName = ecuInstance.SelectSingleNode("./*[local-name()='SHORT-NAME']");

                        if (shortName != null && !string.IsNullOrEmpty(shortName.InnerText) && shortName.InnerText.Equals(selectedInstance))
                        {
                            var commCntrl = ecuInstance.SelectNodes("./*[local-name()='COMM-CONTROLLERS']/*[local-name()='LIN-MASTER']");

                            if (commCntrl != null)
                            {
                                count += commCntrl.Count;
                            }
                        }
                    }
                }
                catch
                {
                }
            }

            return count;
        }
    }
}
