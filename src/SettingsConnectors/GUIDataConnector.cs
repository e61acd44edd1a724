/*
 * Keeps the settings panels and the shared project model returned by Project.Instance in step in
 * both directions. The SetCon methods store each panel and subscribe its change events to handlers
 * that copy the new value into the model, sometimes also pushing derived values to other panels.
 * Activate subscribes the model's change events to the handlers in the region below, which copy
 * model values back into the panels. Two flags, mLoadingFromGUI and mLoadingFromPrj, are set
 * around each copy so that an event echoed back by the other side is ignored instead of bouncing
 * between panel and model. Several handlers on both sides reach other panels without a null check,
 * so those panels have to be connected before either side raises events.
 */
using System;
using System.ComponentModel;
using DVProjectAssistant.DataModel;

namespace DVProjectAssistant.SettingsConnectors
{
    /// <summary>
    /// One instance serves all eight panels, and its handlers read and write the single model from
    /// Project.Instance rather than a model passed in.
    /// </summary>
    public class GUIDataConnector
    {
        /// <summary>
        /// Panel references stay null until the matching SetCon method runs. The project-to-GUI
        /// handlers test the panel they update for null, while most GUI-to-project handlers use
        /// references to other panels directly.
        /// </summary>
        private SettingsPanels.UcSetGeneral mUcGeneral;
        private SettingsPanels.UcSetPrjFolder mUcPrjFolder;
        private SettingsPanels.UcSetSIP mUcSIP;
        private SettingsPanels.UcSetOutput mUcOutput;
        private SettingsPanels.UcSetTools mUcTools;
        private SettingsPanels.UcSetDvWs mUcDvWs;
        private SettingsPanels.UcSetInputFiles mUcInput;
        private SettingsPanels.UcSetStartmenu mUcStartmenu;

        /// <summary>
        /// True while a project-to-GUI handler is writing into a panel. GUI-to-project handlers
        /// that check this flag skip their model write, so a panel event caused by that write is
        /// not copied back into the model.
        /// </summary>
        private bool mLoadingFromPrj;
        /// <summary>
        /// True while a GUI-to-project handler is writing into the model. Every project-to-GUI
        /// handler checks this flag and then does nothing, so the model's resulting change event is
        /// not pushed back into the panel it came from.
        /// </summary>
        private bool mLoadingFromGUI;

        /// <summary>
        /// Both guards start cleared, so the first event from either side is processed.
        /// </summary>
        public GUIDataConnector()
        {
            mLoadingFromPrj = false;
            mLoadingFromGUI = false;
        }

        /// <summary>
        /// Routes the general panel's four text events to the model. The name handler also uses
        /// mUcDvWs and mUcInput, but it tests both for null, so this panel can be connected before
        /// them.
        /// </summary>
        public void SetConGeneral(SettingsPanels.UcSetGeneral ucGeneral)
        {
            mUcGeneral = ucGeneral;
            mUcGeneral.NameChanged += mUcGeneral_NameChanged;
            mUcGeneral.AuthorChanged += mUcGeneral_AuthorChanged;
            mUcGeneral.VersionChanged += mUcGeneral_VersionChanged;
            mUcGeneral.DescriptionChanged += mUcGeneral_DescriptionChanged;
        }

        /// <summary>
        /// The project-folder handler also calls mUcSIP, so SetConSIP has to run before this panel
        /// raises PathChanged.
        /// </summary>
        public void SetConPrjFolder(SettingsPanels.UcSetPrjFolder ucPrjFolder)
        {
            mUcPrjFolder = ucPrjFolder;
            mUcPrjFolder.PathChanged += mUcPrjFolder_PathChanged;
        }

        /// <summary>
        /// Register and unregister path changes both go to one handler that stores the SIP folder.
        /// That handler then calls SetSIPPath on the input, output and tools panels, so those
        /// panels must be connected before either event fires.
        /// </summary>
        public void SetConSIP(SettingsPanels.UcSetSIP ucSIP)
        {
            mUcSIP = ucSIP;
            mUcSIP.RegChanged += mUcSIP_PathChanged;
            mUcSIP.UnregChanged += mUcSIP_PathChanged;
            mUcSIP.CompilerChanged += mUcSIP_CompilerChanged;
            mUcSIP.ControllerChanged += mUcSIP_ControllerChanged;
            mUcSIP.DerivativeChanged += mUcSIP_DerivativeChanged;
            mUcSIP.SIPTypeChanged += mUcSIP_SIPTypeChanged;
            mUcSIP.ConsiderFBLChanged += mUcSIP_ConsiderFBLChanged;
        }

        /// <summary>
        /// The output panel's PathChanged carries the ECUC folder and goes to mUcECUC_PathChanged,
        /// which also refreshes the input panel's default Mecu path.
        /// </summary>
        public void SetConOutput(SettingsPanels.UcSetOutput ucOutput)
        {
            mUcOutput = ucOutput;
            mUcOutput.ModulesChanged += mUcOutput_ModulesChanged;
            mUcOutput.TemplatesChanged += mUcOutput_TemplatesChanged;
            mUcOutput.ASRChanged += mUcOutput_ASRChanged;
            mUcOutput.LogsChanged += mUcOutput_LogsChanged;
            mUcOutput.PathChanged += mUcECUC_PathChanged;
            mUcOutput.EcuCSplitChanged += mUcOutput_EcuCSplitChanged;
        }

        /// <summary>
        /// Each tool handler also updates another panel: CFG and GENy paths go to the output panel,
        /// and a DEV change makes the workspace panel recheck. mUcOutput and mUcDvWs must therefore
        /// be set first.
        /// </summary>
        public void SetConTools(SettingsPanels.UcSetTools ucTools)
        {
            mUcTools = ucTools;
            mUcTools.CFGChanged += mUcTools_CFGChanged;
            mUcTools.DEVChanged += mUcTools_DEVChanged;
            mUcTools.GENyChanged += mUcTools_GENyChanged;
        }

        /// <summary>
        /// New and Add edits share one handler because both only store the workspace path in
        /// References.DvWs.
        /// </summary>
        public void SetConDvWs(SettingsPanels.UcSetDvWs ucDvWs)
        {
            mUcDvWs = ucDvWs;
            mUcDvWs.NewChanged += mUcDvWs_Changed;
            mUcDvWs.AddChanged += mUcDvWs_Changed;
            mUcDvWs.CreateNewChanged += mUcDvWs_CreateNewChanged;
            mUcDvWs.CreateDvWsChanged += mUcDvWs_CreateDvWsChanged;
        }

        /// <summary>
        /// Most input events map to one Input property. The exceptions are ExistingEcucPrjName,
        /// which also updates the general panel; ExistingDpaDvWsFile, which writes References.DvWs
        /// and the workspace panel; and ExistingEcucFolder, which writes Folders.ECUC.
        /// </summary>
        public void SetConInput(SettingsPanels.UcSetInputFiles ucInput)
        {
            mUcInput = ucInput;
            mUcInput.MecuChanged += mUcInput_MecuChanged;
            mUcInput.ECUExsChanged += mUcInput_ECUExsChanged;
            mUcInput.CreateNewChanged += mUcInput_CreateNewChanged;
            mUcInput.MasterFileChanged += mUcInput_MasterFileChanged;
            mUcInput.EcuTypeChanged += mUcInput_EcuTypeChanged;
            mUcInput.SysDescsChanged += mUcInput_SysDescsChanged;
            mUcInput.ECUExToCreateChanged += mUcInput_ECUExToCreateChanged;
            mUcInput.DBCsChanged += mUcInput_DBCsChanged;
            mUcInput.FIBEXsChanged += mUcInput_FIBEXsChanged;
            mUcInput.TemporaryDirectoryChanged += mUcInput_TemporaryDirectoryChanged;
            mUcInput.LDFsChanged += mUcInput_LDFsChanged;
            mUcInput.DisplayFilesChanged += mUcInput_DisplayFilesChanged;
            mUcInput.ExistingEcuCFilesChanged += mUcInput_ExistingEcuCFilesChanged;
            mUcInput.ExistingEcucPrjNameChanged += mUcInput_ExistingEcucPrjNameChanged;
            mUcInput.ExistingSystemFilesChanged += mUcInput_ExistingSystemFilesChanged;
            mUcInput.ExistingEcucExtractChanged += mUcInput_ExistingEcucExtractChanged;
            mUcInput.ImcChanged += mUcInput_ImcChanged;
            mUcInput.EmptyInputChanged += mUcInput_EmptyInputChanged;
            mUcInput.LegacyASRVersionChanged += mUcInput_LegacyASRVersionChanged;
            mUcInput.ExistingDpaFileChanged += mUcInput_ExistingDpaFileChanged;
            mUcInput.ExistingDpaDvWsFileChanged += mUcInput_ExistingDpaDvWsFileChanged;
            mUcInput.ExistingEcucFolderChanged += mUcInput_ExistingEcucFolderChanged;
            mUcInput.PackageImportModeChanged += mUcInput_PackageImportModeChanged;
        }

        /// <summary>
        /// Both start-menu flags are stored in prj.Additional.
        /// </summary>
        public void SetConStartmenu(SettingsPanels.UcSetStartmenu ucStartmenu)
        {
            mUcStartmenu = ucStartmenu;
            mUcStartmenu.CreateChanged += mUcStartmenu_CreateChanged;
            mUcStartmenu.CreateDbcForFblChanged += mUcStartmenu_CreateDbcForFblChanged;
        }

        /// <summary>
        /// This is the pattern shared by most GUI-to-project handlers. The write is skipped while a
        /// project value is being loaded into the panel. Otherwise mLoadingFromGUI is set around
        /// the model write, so if the model raises DescriptionChanged, General_DescriptionChanged
        /// does not hand the value back to this panel.
        /// </summary>
        private void mUcGeneral_DescriptionChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.General.Description = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcGeneral_VersionChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.General.Version = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcGeneral_AuthorChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.General.Author = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Besides storing the name, this handler derives two defaults from it. For a name such as
        /// Demo, the workspace path becomes DEF_NEW_DV_WS_P1 + Demo + DEF_NEW_DV_WS_P3, and the
        /// default Mecu becomes Path.Combine(Folders.ECUC, Demo + DEF_PATH_MECU_P3).
        /// </summary>
        private void mUcGeneral_NameChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.General.Name = e.Value;
                mLoadingFromGUI = false;
            }
            // The workspace default is guarded only by UserModified, not by mLoadingFromPrj, so it
            // also runs during a project load. Once the user or References_CreateNewChanged has
            // set UserModified, the workspace path is kept.
            if (mUcDvWs != null)
            {
                if (!mUcDvWs.UserModified)
                {
                    // The flag is set again because the block above has already cleared it. This
                    // keeps References_DvWsChanged from writing the just-derived path back into
                    // the panel.
                    mLoadingFromGUI = true;
                    mUcDvWs.Path = Properties.Resources.DEF_NEW_DV_WS_P1 + e.Value + Properties.Resources.DEF_NEW_DV_WS_P3;
                    IDataModel ds = Project.Instance;
                    ds.References.DvWs = mUcDvWs.Path;
                    mLoadingFromGUI = false;
                }
            }
            // The default Mecu path is only set on the panel and nothing is written to the model,
            // so no guard flag is needed.
            if (mUcInput != null)
            {
                IDataModel ds = Project.Instance;
                mUcInput.DefNewMecu = System.IO.Path.Combine(ds.Folders.ECUC, e.Value + Properties.Resources.DEF_PATH_MECU_P3);
            }
        }

        /// <summary>
        /// mUcSIP is dereferenced without a null check, so the SIP panel must be connected. It
        /// receives the same folder through SetProjectFolder.
        /// </summary>
        private void mUcPrjFolder_PathChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Additional.ProjectFolder = e.Value;
                mUcSIP.SetProjectFolder(e.Value);
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// This handler is guarded by comparison instead of mLoadingFromPrj. It writes when the
        /// model has no ECUC folder yet or holds a different string. Example: the model has
        /// C:\p\ecuc and the panel sends C:\p\ecuc, so nothing happens; if the panel sends
        /// C:\p\cfg, the model and the default Mecu are updated. String.Equals is case-sensitive,
        /// so C:\P and C:\p count as different. An empty model value with an empty incoming value
        /// still counts as a change.
        /// </summary>
        private void mUcECUC_PathChanged(object sender, SettingChangedEventArgs<string> e)
        {
            DataModel.IDataModel prj = Project.Instance;
            if (System.String.IsNullOrEmpty(prj.Folders.ECUC) || !prj.Folders.ECUC.Equals(e.Value))
            {
                mLoadingFromGUI = true;
                prj.Folders.ECUC = e.Value;
                if (mUcInput != null)
                {
                    // A missing project name becomes an empty string, so the file name is then
                    // DEF_PATH_MECU_P3 alone.
                    mUcInput.DefNewMecu = System.IO.Path.Combine(prj.Folders.ECUC,
                        (String.IsNullOrEmpty(prj.General.Name) ? String.Empty : prj.General.Name) + Properties.Resources.DEF_PATH_MECU_P3);
                }
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Derivative, controller and compiler use the same compare-then-write check instead of
        /// mLoadingFromPrj. When Environment_DerivativeChanged pushes a model value into the panel,
        /// an echoed panel event finds the model already equal and writes nothing.
        /// </summary>
        private void mUcSIP_DerivativeChanged(object sender, SettingChangedEventArgs<string> e)
        {
            DataModel.IDataModel prj = Project.Instance;
            if (System.String.IsNullOrEmpty(prj.Environment.Derivative) || !prj.Environment.Derivative.Equals(e.Value))
            {
                mLoadingFromGUI = true;
                prj.Environment.Derivative = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Same check as the derivative handler: a null or empty model value always lets the new
        /// controller through.
        /// </summary>
        private void mUcSIP_ControllerChanged(object sender, SettingChangedEventArgs<string> e)
        {
            DataModel.IDataModel prj = Project.Instance;
            if (System.String.IsNullOrEmpty(prj.Environment.Controller) || !prj.Environment.Controller.Equals(e.Value))
            {
                mLoadingFromGUI = true;
                prj.Environment.Controller = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Same compare-then-write check, applied to the compiler name.
        /// </summary>
        private void mUcSIP_CompilerChanged(object sender, SettingChangedEventArgs<string> e)
        {
            DataModel.IDataModel prj = Project.Instance;
            if (System.String.IsNullOrEmpty(prj.Environment.Compiler) || !prj.Environment.Compiler.Equals(e.Value))
            {
                mLoadingFromGUI = true;
                prj.Environment.Compiler = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Stores the raw path in the model, then normalises it for the other panels. The path is
        /// resolved, and when IsDirSIPRoot accepts it, the result of GetDirSIPRoot replaces it. The
        /// same string goes to the input, output and tools panels, none of which is null-checked
        /// here.
        /// </summary>
        private void mUcSIP_PathChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Folders.SIP = e.Value;
                String strSIPPath = Misc.Helper.ResolvePath(e.Value);
                if (Misc.SIP.IsDirSIPRoot(strSIPPath))
                {
                    strSIPPath = Misc.SIP.GetDirSIPRoot(strSIPPath);
                }
                mUcInput.SetSIPPath(strSIPPath);
                mUcOutput.SetSIPPath(strSIPPath);
                mUcTools.SetSIPPath(strSIPPath);
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// No guard flag is checked, so this also runs while mLoadingFromPrj is set. Only
        /// SIPType.FBL_Fr turns IsFBLSIP on for the output and tools panels; any other type turns
        /// it off.
        /// </summary>
        private void mUcSIP_SIPTypeChanged(object sender, SettingChangedEventArgs<SIPType> e)
        {
            mLoadingFromGUI = true;
            DataModel.IDataModel prj = Project.Instance;
            prj.Environment.SIPType = e.Value;
            mUcOutput.IsFBLSIP = e.Value == SIPType.FBL_Fr;
            mUcTools.IsFBLSIP = e.Value == SIPType.FBL_Fr;
            mLoadingFromGUI = false;
        }

        /// <summary>
        /// Writes only when the model's flag differs, so a value echoed back from
        /// Environment_ConsiderSIPAsFBLChanged leaves the model untouched.
        /// </summary>
        private void mUcSIP_ConsiderFBLChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            DataModel.IDataModel prj = Project.Instance;
            if (!prj.Environment.ConsiderSIPAsFBL.Equals(e.Value))
            {
                mLoadingFromGUI = true;
                prj.Environment.ConsiderSIPAsFBL = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// The output folder handlers map panel names to model folders: Logs to Logs, ASR to
        /// SrvComps, Templates to Source and Modules to GenData.
        /// </summary>
        private void mUcOutput_LogsChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Folders.Logs = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcOutput_ASRChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Folders.SrvComps = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcOutput_TemplatesChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Folders.Source = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcOutput_ModulesChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Folders.GenData = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// The split flag goes to Additional, not Folders. Additional_IsSplittedConfigChanged
        /// pushes it back through SetIsSplitted.
        /// </summary>
        private void mUcOutput_EcuCSplitChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Additional.IsSplittedConfig = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// ToolUpdated is set on every accepted tool path change from the panel. The output panel
        /// gets the CFG path through SetToolPathCFG, which Tools_CFGChanged also calls when the
        /// value comes from the model.
        /// </summary>
        private void mUcTools_CFGChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Tools.CFG = e.Value;
                prj.Tools.ToolUpdated = true;
                mUcOutput.SetToolPathCFG(e.Value);
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// A new DEV path makes the workspace panel run CheckDCFWorkspace, so mUcDvWs must already
        /// be connected.
        /// </summary>
        private void mUcTools_DEVChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Tools.DEV = e.Value;
                prj.Tools.ToolUpdated = true;
                mUcDvWs.CheckDCFWorkspace();
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Same as the CFG handler, but for GENy; Tools_GENyChanged makes the same output-panel
        /// call when the value comes from the model.
        /// </summary>
        private void mUcTools_GENyChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Tools.GENy = e.Value;
                prj.Tools.ToolUpdated = true;
                mUcOutput.SetToolPathGENy(e.Value);
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Shared by the New and Add events, so either edit replaces References.DvWs.
        /// </summary>
        private void mUcDvWs_Changed(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.References.DvWs = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Stored in References, separately from the Input.CreateNew flag written by
        /// mUcInput_CreateNewChanged.
        /// </summary>
        private void mUcDvWs_CreateNewChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.References.CreateNew = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Written without checking mLoadingFromPrj. Activate subscribes nothing to
        /// CreateDaVinciWorkspace, so no model-to-panel echo comes back from this write.
        /// </summary>
        private void mUcDvWs_CreateDvWsChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            mLoadingFromGUI = true;
            DataModel.IDataModel prj = Project.Instance;
            prj.Additional.CreateDaVinciWorkspace = e.Value;
            mLoadingFromGUI = false;
        }

        /// <summary>
        /// Only the Mecu text is stored here. Opening the definition file happens in
        /// Input_MecuChanged, when the value comes from the model.
        /// </summary>
        private void mUcInput_MecuChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.Mecu = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Imc follows the Mecu pattern; on the way back, Input_ImcChanged opens the file through
        /// OpenImcDefFile.
        /// </summary>
        private void mUcInput_ImcChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.Imc = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Written even during a project load. mLoadingFromGUI still stops Input_ECUEXsChanged from
        /// pushing the same array back into the panel.
        /// </summary>
        private void mUcInput_ECUExsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            mLoadingFromGUI = true;
            DataModel.IDataModel prj = Project.Instance;
            prj.Input.ECUEXs = e.Value;
            mLoadingFromGUI = false;
        }

        private void mUcInput_MasterFileChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.MasterFile = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_CreateNewChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.CreateNew = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// The enum value is copied as is; Input_EcuTypeValueChanged sets it back on the panel when
        /// it changes in the model.
        /// </summary>
        private void mUcInput_EcuTypeChanged(object sender, SettingChangedEventArgs<EcuType> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.EcuTypeValue = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// SysDescs affects more than this property: Input_ECUEXsChanged updates the panel's ECU
        /// extract list only while SysDescs is empty.
        /// </summary>
        private void mUcInput_SysDescsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.SysDescs = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// The instances to create are returned from the model by SetActiveEcuInstances rather than
        /// by a property.
        /// </summary>
        private void mUcInput_ECUExToCreateChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.ECUEXsToCreate = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// DBC, FIBEX and LDF arrays are stored as the panel sends them. The model-side handlers
        /// return them through SetDBCs, SetFIBEXs and SetLDFs.
        /// </summary>
        private void mUcInput_DBCsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.DBCs = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_FIBEXsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.FIBEXs = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_TemporaryDirectoryChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.TemporaryDirectory = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_LDFsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.LDFs = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// mLoadingFromGUI is set, so the model's DisplayFilesChanged is not handed back here.
        /// Display files are sorted by type only in Input_DisplayFilesChanged.
        /// </summary>
        private void mUcInput_DisplayFilesChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.DisplayFiles = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_ExistingEcuCFilesChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.ExistingEcucFiles = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Besides storing the name, this sets the general panel's PrjName, and mUcGeneral must be
        /// connected. If that panel then raises NameChanged, mUcGeneral_NameChanged runs with
        /// mLoadingFromPrj clear. It stores the value as the project name and derives the workspace
        /// and Mecu defaults from it.
        /// </summary>
        private void mUcInput_ExistingEcucPrjNameChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.ExistingEcucPrjName = e.Value;
                mUcGeneral.PrjName = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_ExistingSystemFilesChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.ExistingSystemFiles = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_ExistingEcucExtractChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.ExistingEcuExtractFile = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_ExistingDpaFileChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.ExistingDpaFile = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Nothing is stored in Input here. The file becomes the workspace panel's last entry and
        /// References.DvWs. Because mLoadingFromGUI is set, References_DvWsChanged does not write
        /// the path back into the panel.
        /// </summary>
        private void mUcInput_ExistingDpaDvWsFileChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                mUcDvWs.SetLastEntryDvWs(e.Value);
                Project.Instance.References.DvWs = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Writes Folders.ECUC directly with mLoadingFromGUI set, so Folders_ECUCChanged skips the
        /// output panel's path field for this change.
        /// </summary>
        private void mUcInput_ExistingEcucFolderChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                Project.Instance.Folders.ECUC = e.Value;
                mLoadingFromGUI = false;
            }
        }

        private void mUcInput_EmptyInputChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Input.EmptyInput = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Sets the model with no guard flags. Activate subscribes nothing to this property, so no
        /// handler in this class reacts to the write.
        /// </summary>
        private void mUcInput_LegacyASRVersionChanged(object sender, SettingChangedEventArgs<string> e)
        {
            DataModel.IDataModel prj = Project.Instance;
            prj.Input.LegacyASRVersion = e.Value;
        }

        /// <summary>
        /// The mode string passes straight through; Input_PackageImportModeChanged returns it
        /// through SetPackageImportMode.
        /// </summary>
        private void mUcInput_PackageImportModeChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                IDataModel prj = Project.Instance;
                prj.Input.PackageImportMode = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Additional_CreateStartmenuEntriesChanged pushes this flag back through CreateEntries.
        /// </summary>
        private void mUcStartmenu_CreateChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Additional.CreateStartmenuEntries = e.Value;
                mLoadingFromGUI = false;
            }
        }

        /// <summary>
        /// Activate does not listen for CreateDBCForFBL, so this write has no model-to-panel
        /// counterpart.
        /// </summary>
        private void mUcStartmenu_CreateDbcForFblChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (!mLoadingFromPrj)
            {
                mLoadingFromGUI = true;
                DataModel.IDataModel prj = Project.Instance;
                prj.Additional.CreateDBCForFBL = e.Value;
                mLoadingFromGUI = false;
            }
        }

        #region "events for connection from prj to GUI"

        /// <summary>
        /// This is the pattern for every model-to-panel handler. It does nothing if the panel is
        /// not connected or if the change came from a panel write. Otherwise it sets
        /// mLoadingFromPrj while assigning the panel, so mUcGeneral_VersionChanged ignores the
        /// panel's resulting VersionChanged.
        /// </summary>
        private void General_VersionChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcGeneral != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcGeneral.PrjVersion = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// If the panel echoes the name through NameChanged, storing the name is skipped.
        /// mUcGeneral_NameChanged still recomputes the workspace and Mecu defaults, because those
        /// steps do not test mLoadingFromPrj.
        /// </summary>
        private void General_NameChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcGeneral != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcGeneral.PrjName = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Description follows the same guarded push into the general panel.
        /// </summary>
        private void General_DescriptionChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcGeneral != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcGeneral.PrjDescription = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void General_AuthorChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcGeneral != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcGeneral.PrjAuthor = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// If the panel echoes the derivative, the equality check in mUcSIP_DerivativeChanged finds
        /// the model already holding it.
        /// </summary>
        private void Environment_DerivativeChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcSIP != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcSIP.Derivative = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Environment_ControllerChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcSIP != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcSIP.Controller = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Environment_CompilerChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcSIP != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcSIP.Compiler = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Uses a setter method on the panel rather than a property; mUcSIP_ConsiderFBLChanged
        /// ignores the echo by comparing with the model.
        /// </summary>
        private void Environment_ConsiderSIPAsFBLChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (mUcSIP != null && !mLoadingFromGUI)
            {
                mLoadingFromPrj = true;
                mUcSIP.SetConsiderSIPAsFBLChanged(e.Value);
                mLoadingFromPrj = false;
            }
        }

        /// <summary>
        /// SrvComps maps to the output panel's ASR field, the reverse of mUcOutput_ASRChanged.
        /// </summary>
        private void Folders_SrvCompsChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcOutput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcOutput.ASR = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Folders_SourceChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcOutput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcOutput.Templates = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Unlike mUcSIP_PathChanged, the SIP root test is skipped for an empty resolved path. The
        /// string, empty or not, is still passed to the input, output and tools panels, which must
        /// all be connected.
        /// </summary>
        private void Folders_SIPChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcSIP != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcSIP.Path = e.Value;
                    String strSIPPath = Misc.Helper.ResolvePath(e.Value);
                    if (!String.IsNullOrEmpty(strSIPPath))
                    {
                        if (Misc.SIP.IsDirSIPRoot(strSIPPath))
                        {
                            strSIPPath = Misc.SIP.GetDirSIPRoot(strSIPPath);
                        }
                    }
                    mUcInput.SetSIPPath(strSIPPath);
                    mUcOutput.SetSIPPath(strSIPPath);
                    mUcTools.SetSIPPath(strSIPPath);
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Folders_LogsChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcOutput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcOutput.Logs = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Folders_GenDataChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcOutput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcOutput.Modules = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// The model's ECUC folder goes to the output panel's Path; mUcECUC_PathChanged would not
        /// rewrite an equal value anyway.
        /// </summary>
        private void Folders_ECUCChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcOutput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcOutput.Path = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Also refreshes the output panel's GENy path. Only mUcTools is null-checked, not
        /// mUcOutput.
        /// </summary>
        private void Tools_GENyChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcTools != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcTools.GENy = e.Value;
                    mUcOutput.SetToolPathGENy(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// DEV only updates the tools panel; the workspace recheck done by mUcTools_DEVChanged is
        /// not repeated here.
        /// </summary>
        private void Tools_DEVChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcTools != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcTools.DEV = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Tools_CFGChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcTools != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcTools.CFG = e.Value;
                    mUcOutput.SetToolPathCFG(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Sets the Mecu text, then opens the resolved file in the panel. Both happen under
        /// mLoadingFromPrj, so GUI handlers that check it do not store events raised during
        /// loading.
        /// </summary>
        private void Input_MecuChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.Mecu = e.Value;
                    mUcInput.OpenDefFile(Misc.Helper.ResolvePath(e.Value));
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_ImcChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.Imc = e.Value;
                    mUcInput.OpenImcDefFile(Misc.Helper.ResolvePath(e.Value));
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// The panel's ECU extract list is replaced only while the model has no system
        /// descriptions. Example: with SysDescs empty, a value of {a.arxml} updates the panel. With
        /// one file in SysDescs, the panel stays as it was, though the model keeps the new array.
        /// </summary>
        private void Input_ECUEXsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    if (Project.Instance.Input.SysDescs.Length == 0)
                    {
                        mUcInput.EcuExs = e.Value;
                    }
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_EcuTypeValueChanged(object sender, SettingChangedEventArgs<EcuType> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.EcuTypeValue = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_MasterFileChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.MasterFile = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_CreateNewChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.CreateNewDefFile = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_SysDescsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SysDesc = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Uses SetActiveEcuInstances, the counterpart of the panel's ECUExToCreateChanged.
        /// </summary>
        private void Input_ECUEXsToCreateChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SetActiveEcuInstances(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_DBCsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SetDBCs(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_FIBEXsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SetFIBEXs(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Input_LDFsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SetLDFs(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// SetConInput connects no VSDE event, so VSDE values only flow from the model to the
        /// panel.
        /// </summary>
        private void Input_VSDEsChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SetVSDEs(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Turns the display list into typed lists and writes them all back to the model. The panel
        /// first gets the full list; then each file is sorted by its extension, compared in lower
        /// case. Example: a.DBC goes to DBCs, c.ldf to LDFs, and b.xml to FIBEXs when IsFibexFile
        /// accepts it. A non-FIBEX .xml or an .arxml goes to SysDescs when IsSysExFile accepts it,
        /// otherwise to ECUEXs. e.vsde goes to VSDEs, and any other extension is dropped.
        /// </summary>
        private void Input_DisplayFilesChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.AddDisplayFiles(e.Value);
                    System.Collections.Generic.List<String> lstDbc = new System.Collections.Generic.List<String>();
                    System.Collections.Generic.List<String> lstFibex = new System.Collections.Generic.List<String>();
                    System.Collections.Generic.List<String> lstLDF = new System.Collections.Generic.List<String>();
                    System.Collections.Generic.List<String> lstArxml = new System.Collections.Generic.List<String>();
                    System.Collections.Generic.List<String> lstSys = new System.Collections.Generic.List<String>();
                    System.Collections.Generic.List<String> lstVSDEs = new System.Collections.Generic.List<String>();
                    foreach (String file in e.Value)
                    {
                        if (System.IO.Path.GetExtension(file).ToLower().Equals(".dbc"))
                        {
                            lstDbc.Add(file);
                        }
                        else if (System.IO.Path.GetExtension(file).ToLower().Equals(".xml") && Misc.Helper.IsFibexFile(file))
                        {
                            lstFibex.Add(file);
                        }
                        else if (System.IO.Path.GetExtension(file).ToLower().Equals(".ldf"))
                        {
                            lstLDF.Add(file);
                        }
                        else if (System.IO.Path.GetExtension(file).ToLower().Equals(".xml") && !Misc.Helper.IsFibexFile(file) ||
                            System.IO.Path.GetExtension(file).ToLower().Equals(".arxml"))
                        {
                            // IsSysExFile is called with false as its second argument. A file it
                            // accepts counts as a system description; any other counts as an ECU
                            // extract.
                            if (!Misc.Helper.IsSysExFile(file, false))
                            {
                                lstArxml.Add(file);
                            }
                            else
                            {
                                lstSys.Add(file);
                            }
                        }
                        // This is a separate if rather than another else branch, so it is tested
                        // for every file. Only .vsde matches here, and such a file fails all the
                        // earlier tests.
                        if (System.IO.Path.GetExtension(file).ToLower().Equals(".vsde"))
                        {
                            lstVSDEs.Add(file);
                        }
                    }
                    // These writes happen with mLoadingFromGUI clear, so if the model raises the
                    // six list events, the handlers above push each list into the panel. ECUEXs is
                    // written before SysDescs, so Input_ECUEXsChanged tests the SysDescs left from
                    // before this call.
                    DataModel.IDataModel prj = Project.Instance;
                    prj.Input.DBCs = lstDbc.ToArray();
                    prj.Input.FIBEXs = lstFibex.ToArray();
                    prj.Input.LDFs = lstLDF.ToArray();
                    prj.Input.ECUEXs = lstArxml.ToArray();
                    prj.Input.SysDescs = lstSys.ToArray();
                    prj.Input.VSDEs = lstVSDEs.ToArray();

                    mLoadingFromPrj = false;
                }

            }
        }

        /// <summary>
        /// Adds one temporary system description to the panel's display list; the model is not
        /// changed.
        /// </summary>
        private void Input_TempSysDescChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.AddDisplaySysDesc(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// The last-entry handlers do not set mLoadingFromPrj around the panel call. If the panel
        /// raises events during it, the GUI handlers treat them as ordinary user edits.
        /// </summary>
        private void Input_LastEntryDisplayInputFilesChanged(object sender, SettingChangedEventArgs<string[]> e)
        {
            if (mUcInput != null && !mLoadingFromGUI)
            {
                mUcInput.AddLastEntryFiles(e.Value);
            }
        }

        private void Input_LastEntryEcuInstanceChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcInput != null && !mLoadingFromGUI)
            {
                mUcInput.SetLastEntryEcuInstance(e.Value);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this writes the model, not the panel. The value lands in
        /// EcuTypeValue, and if the model raises EcuTypeValueChanged, Input_EcuTypeValueChanged
        /// passes it to the panel.
        /// </summary>
        private void Input_LastEntryEcuTypeChanged(object sender, SettingChangedEventArgs<EcuType> e)
        {
            if (mUcInput != null && !mLoadingFromGUI)
            {
                IDataModel prj = Project.Instance;
                prj.Input.EcuTypeValue = e.Value;
            }
        }

        private void Input_PackageImportModeChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SetPackageImportMode(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// The event's boolean value is not used; any change makes the panel run
        /// SetUpdateMultiDefinitionFile.
        /// </summary>
        private void Input_LegacyAssignmentLoadedChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (mUcInput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcInput.SetUpdateMultiDefinitionFile();
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Passes the folder to the folder panel and, without a null check, to the SIP panel,
        /// mirroring mUcPrjFolder_PathChanged.
        /// </summary>
        private void Additional_ProjectFolderChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcPrjFolder != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcPrjFolder.Path = e.Value;
                    mUcSIP.SetProjectFolder(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        private void Additional_CreateStartmenuEntriesChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (mUcStartmenu != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcStartmenu.CreateEntries = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// The split flag is applied through SetIsSplitted rather than a property.
        /// </summary>
        private void Additional_IsSplittedConfigChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (mUcOutput != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcOutput.SetIsSplitted(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Reports through DvWsExists whether the workspace exists; no panel event feeds this value
        /// back.
        /// </summary>
        private void Additional_DaVinciWorkspaceExistsChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (mUcDvWs != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcDvWs.DvWsExists(e.Value);
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// After the assignment, the panel's Path is read back, and if it differs from the model
        /// value, it is assigned once more.
        /// </summary>
        private void References_DvWsChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcDvWs != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcDvWs.Path = e.Value;
                    if (!mUcDvWs.Path.Equals(e.Value))
                    {
                        mUcDvWs.Path = e.Value;
                    }
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Besides copying the flag, this marks the workspace panel as user modified. From then on,
        /// mUcGeneral_NameChanged no longer derives the workspace path from the project name.
        /// </summary>
        private void References_CreateNewChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            if (mUcDvWs != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcDvWs.CreateNew = e.Value;
                    mUcDvWs.UserModified = true;
                    mLoadingFromPrj = false;
                }
            }
        }

        /// <summary>
        /// Sets the panel's last entry and writes References.DvWs. mLoadingFromGUI is clear here,
        /// so if the model raises DvWsChanged, References_DvWsChanged also sets the panel path.
        /// </summary>
        private void References_LastEntryDvWsChanged(object sender, SettingChangedEventArgs<string> e)
        {
            if (mUcDvWs != null)
            {
                if (!mLoadingFromGUI)
                {
                    mLoadingFromPrj = true;
                    mUcDvWs.SetLastEntryDvWs(e.Value);
                    Project.Instance.References.DvWs = e.Value;
                    mLoadingFromPrj = false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Hooks the model's change events to the handlers in the region above. Each call adds one
        /// more subscription to every listed event, so calling it twice makes each handler run
        /// twice per change. The SetCon methods for the input, output, tools, SIP and workspace
        /// panels need to run before the model raises events that these handlers pass on to them.
        /// </summary>
        public void Activate()
        {
            DataModel.IDataModel prj = Project.Instance;
            prj.General.AuthorChanged += General_AuthorChanged;
            prj.General.DescriptionChanged += General_DescriptionChanged;
            prj.General.NameChanged += General_NameChanged;
            prj.General.VersionChanged += General_VersionChanged;
            prj.Environment.CompilerChanged += Environment_CompilerChanged;
            prj.Environment.ControllerChanged += Environment_ControllerChanged;
            prj.Environment.DerivativeChanged += Environment_DerivativeChanged;
            prj.Environment.ConsiderSIPAsFBLChanged += Environment_ConsiderSIPAsFBLChanged;
            prj.Folders.ECUCChanged += Folders_ECUCChanged;
            prj.Folders.GenDataChanged += Folders_GenDataChanged;
            prj.Folders.LogsChanged += Folders_LogsChanged;
            prj.Folders.SIPChanged += Folders_SIPChanged;
            prj.Folders.SourceChanged += Folders_SourceChanged;
            prj.Folders.SrvCompsChanged += Folders_SrvCompsChanged;
            prj.Tools.CFGChanged += Tools_CFGChanged;
            prj.Tools.DEVChanged += Tools_DEVChanged;
            prj.Tools.GENyChanged += Tools_GENyChanged;
            // events for project connections to GUI elements
            prj.Input.ECUEXsChanged += Input_ECUEXsChanged;
            prj.Input.MecuChanged += Input_MecuChanged;
            prj.Input.EcuTypeValueChanged += Input_EcuTypeValueChanged;
            prj.Input.CreateNewChanged += Input_CreateNewChanged;
            prj.Input.MasterFileChanged += Input_MasterFileChanged;
            prj.Input.SysDescsChanged += Input_SysDescsChanged;
            prj.Input.ECUEXsToCreateChanged += Input_ECUEXsToCreateChanged;
            prj.Input.DBCsChanged += Input_DBCsChanged;
            prj.Input.FIBEXsChanged += Input_FIBEXsChanged;
            prj.Input.LDFsChanged += Input_LDFsChanged;
            prj.Input.DisplayFilesChanged += Input_DisplayFilesChanged;
            prj.Input.TempSysDescChanged += Input_TempSysDescChanged;
            prj.Input.LastEntryDisplayInputFilesChanged += Input_LastEntryDisplayInputFilesChanged;
            prj.Input.LastEntryEcuTypeChanged += Input_LastEntryEcuTypeChanged;
            prj.Input.ImcChanged += Input_ImcChanged;
            prj.Input.VSDEsChanged += Input_VSDEsChanged;
            prj.Input.PackageImportModeChanged += Input_PackageImportModeChanged;
            prj.Input.LastEntryEcuInstanceChanged += Input_LastEntryEcuInstanceChanged;
            prj.Input.LegacyAssignmentLoadedChanged += Input_LegacyAssignmentLoadedChanged;
            prj.References.DvWsChanged += References_DvWsChanged;
            prj.References.CreateNewChanged += References_CreateNewChanged;
            prj.References.LastEntryDvWsChanged += References_LastEntryDvWsChanged;
            prj.Additional.CreateStartmenuEntriesChanged += Additional_CreateStartmenuEntriesChanged;
            prj.Additional.ProjectFolderChanged += Additional_ProjectFolderChanged;
            prj.Additional.IsSplittedConfigChanged += Additional_IsSplittedConfigChanged;
            prj.Additional.DaVinciWorkspaceExistsChanged += Additional_DaVinciWorkspaceExistsChanged;
        }

    }
}
