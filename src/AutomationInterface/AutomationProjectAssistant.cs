/*
 * AutomationProjectAssistant.cs
 *
 * This is the automation interface to DVPA.
 *
 */

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DVProjectAssistant.AutomationInterface.Data;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Interfaces;
using DVProjectAssistant.SettingsPanels;
using DVProjectAssistant.AutomationInterface.SettingsPanelWrapper;
using Interop.DaVinciDEVMAPLib;
using Interop.DVRteConfigMAPLib;

namespace DVProjectAssistant.AutomationInterface
{
    /// <summary>
    /// Provides a COM-visible automation layer over the project assistant, combining project-file
    /// operations with remote control of its settings and performer forms. The constructor
    /// subscribes to the form manager's register and unregister events. Each registered settings
    /// form is captured, and its Shown and FormClosed events, like those of performer forms, drive
    /// two "showing" flags that raise PropertyChanged. Cancel, Apply, checks and panel wrappers all
    /// act on the captured settings form, and wrappers are cached per menu group until the next
    /// settings form registers. Each project operation builds a fresh ProjectAssistantImpl and
    /// delegates to it, while Run starts the program's Main after resetting the project.
    /// </summary>
    [Guid("F8EAF4E1-43EB-4183-B53B-009FFD92C854")]
    [ComVisible(true)]
    public class AutomationProjectAssistant : IAutomationProjectAssistant, IAutomationProjectAssistantState, IProjectAssistant, INotifyPropertyChanged
    {
        #region Private Vars
        /// <summary>
        /// Handed out only as a copied array through Messages, so callers cannot change the list.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Rebuilt from the settings panels by UpdateErrorMessages after each ExecuteChecks and
        /// handed out as a copied array through Errors.
        /// </summary>
        private readonly List<string> _errors = new List<string>();
        /// <summary>
        /// Starts as the defaults from GetDefaultSettings (ShowForms true) and can be replaced
        /// through Settings.
        /// </summary>
        private IAutomationProjectAssistantSettings settings = null;

        /// <summary>
        /// Replaced with a new instance at the start of every project operation, so it holds
        /// whichever instance the last call used.
        /// </summary>
        private ProjectAssistantImpl _projectAssistant = null;

        /// <summary>
        /// The settings form currently registered with the form manager; set on register and reset
        /// to null on unregister, so it is null whenever no such form exists.
        /// </summary>
        private FrmPrjSettings _projectSettingsForm = null;

        /// <summary>
        /// One wrapper instance reused for every read of SettingsPanels, re-attached each time to
        /// the panels of the current form.
        /// </summary>
        private SettingsPanelsWrapper _settingsPanelsWrapper = new SettingsPanelsWrapper();

        /// <summary>
        /// Backing fields for the Showing properties; they are written through those properties so
        /// that PropertyChanged fires.
        /// </summary>
        bool _showingPerformerForm;
        bool _showingProjectSettingsForm;

        /// <summary>
        /// Private eventhandler delegate
        /// </summary>
        PropertyChangedEventHandler propertyChanged;
        /// <summary>
        /// Dictionary for all panels with their unique number
        /// </summary>
        private readonly Dictionary<MenuGroup, ISettingsPanelWrapper> menuGroupPanelMapping = new Dictionary<MenuGroup, ISettingsPanelWrapper>();
        #endregion

        #region ctor
        /// <summary>
        /// Subscribes to the form manager singleton, so every form registered after construction
        /// passes through the handlers below.
        /// </summary>
        public AutomationProjectAssistant()
        {
            Settings = GetDefaultSettings();
            ControllableFormManager.Instance.FormRegister += _controllableForm_Register;
            ControllableFormManager.Instance.FormUnregister += _controllableForm_Unregister;
        }
        #endregion

        #region Event handler

        /// <summary>
        /// Every registered form gets ShowDialogAsForm set, whatever its type; only settings forms
        /// and performer forms get further handling.
        /// </summary>
        private void _controllableForm_Register(ControllableForm form)
        {
            form.ShowDialogAsForm = true;
            if (form is FrmPrjSettings)
            {
                _projectSettingsForm = form as FrmPrjSettings;
                // A new settings form starts with an empty wrapper cache, so GetPanelWrapper never
                // returns a wrapper built over the panels of an earlier form.
                menuGroupPanelMapping.Clear();
                _projectSettingsForm.Shown += ProjectSettingsForm_Shown;
                _projectSettingsForm.FormClosed += ProjectSettingsForm_FormClosed;
            }

            else if (form is FrmPerformBase)
            {
                var performerBase = form as FrmPerformBase;
                // Performer forms get AutoClose switched on with OK as the result they close with.
                performerBase.AutoClose = true;
                performerBase.AutoCloseDialogResult = DialogResult.OK;

                performerBase.Shown += performerBaseForm_Shown;
                performerBase.FormClosed += performerBaseForm_FormClosed;
            }
        }

        private void performerBaseForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            ShowingPerformerForm = false;
        }

        private void performerBaseForm_Shown(object sender, EventArgs e)
        {
            ShowingPerformerForm = true;
        }

        /// <summary>
        /// Calls CleanUp on the form before the flag drops, so listeners to PropertyChanged see the
        /// flag change only after cleanup has run.
        /// </summary>
        private void ProjectSettingsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            var form = sender as FrmPrjSettings;
            if (form != null) form.CleanUp();
            ShowingProjectSettingsForm = false;
        }

        private void ProjectSettingsForm_Shown(object sender, EventArgs e)
        {
            ShowingProjectSettingsForm = true;
        }

        /// <summary>
        /// Only the settings form reference is cleared; performer forms are never stored, so there
        /// is nothing to release for them.
        /// </summary>
        private void _controllableForm_Unregister(ControllableForm form)
        {
            if (form is FrmPrjSettings)
            {
                _projectSettingsForm = null;
            }
        }

        #endregion

        #region Methods
        /// <summary>
        /// Return the standard settings
        /// </summary>
        /// <returns></returns>
        private IAutomationProjectAssistantSettings GetDefaultSettings()
        {
            return new AutomationProjectAssistantSettings
                {
                    ShowForms = true
                };
        }

        /// <summary>
        /// When the import/update is done - messages and states of the error are synchronized
        /// </summary>
        private void UpdateErrorMessages()
        {
            // Cleared first so that repeated checks replace the previous list instead of appending
            // to it.
            _errors.Clear();
            foreach (var panel in _projectSettingsForm.SettingsPanels)
            {
                foreach (var tuple in panel.Errors)
                {
                    // Each error pair of a panel becomes one string, built by ErrorMessage from
                    // the panel and the pair's two values.
                    _errors.Add(new ErrorMessage((UcSettingsPanel)panel, tuple.First, tuple.Second).ToString());
                }
            }
        }
        #endregion

        #region IDV_ProjectAssistant

        /// <summary>
        /// Messages of the DVPA
        /// </summary>
        public string[] Messages
        {
            get
            {
                return _messages.ToArray();
            }
        }

        /// <summary>
        /// Errors of the DVPA
        /// </summary>
        public string[] Errors
        {
            get
            {
                return _errors.ToArray();
            }
        }

        /// <summary>
        /// The settings of the profile - if not explicitly set, the standard settings are used
        /// </summary>
        public IAutomationProjectAssistantSettings Settings
        {
            get { return settings; }
            set { settings = value; }
        }

        public ProjectAssistantImpl ProjectAssistant
        {
            get { return _projectAssistant; }
            set { _projectAssistant = value; }
        }

        public void Run(string[] args)
        {
            // The project is reset before Main runs, so a run does not start from the project
            // state left by an earlier run in the same process.
            Project.ResetProject();
            DVProjectAssistant.Program.Main(args);
        }

        public void RunArgs(string args)
        {
            // Quoted text yields its content without the quotes; otherwise runs of word
            // characters, underscores and hyphens form tokens. For -p "C:\my dir\a.dpa" --auto
            // this gives -p, C:\my dir\a.dpa and --auto. Unquoted a.dpa splits into a and dpa,
            // since the dot is not in the class, and "" yields an empty token.
            var matches = Regex.Matches(args, "\"(?<match>.*?)\"|(?<match>[\\w_\\-]+)");
            var strings = new List<string>();
            foreach (Match match in matches)
            {
                strings.Add(match.Groups["match"].Value);
            }
            Run(strings.ToArray());
        }

        public void Cancel()
        {
            // Does nothing unless the settings form is showing; HandleCancel runs before the
            // dialog closes with Cancel.
            if (ShowingProjectSettingsForm)
            {
                _projectSettingsForm.HandleCancel();
                _projectSettingsForm.CloseDialog(DialogResult.Cancel);
            }
        }

        public void Apply()
        {
            // Does nothing unless the settings form is showing; HandleApply runs before the dialog
            // closes with OK.
            if (ShowingProjectSettingsForm)
            {
                _projectSettingsForm.HandleApply();
                _projectSettingsForm.CloseDialog(DialogResult.OK);
            }
        }

        public bool ExecuteChecks()
        {
            // The returned value comes from DoChecks alone, while Errors is refreshed from the
            // panels' error lists after the checks run.
            bool checkSuccess = _projectSettingsForm.DoChecks();
            UpdateErrorMessages();
            return checkSuccess;
        }

        #endregion

        #region IAutomationProjectAssistantState

        public ISettingsPanelsWrapper SettingsPanels
        {
            get
            {
                // Null while no settings form is registered; otherwise the shared wrapper is
                // re-attached to the current form's panels before being returned.
                if (_projectSettingsForm == null)
                {
                    return null;
                }
                _settingsPanelsWrapper.Attach(_projectSettingsForm.SettingsPanels);
                return _settingsPanelsWrapper;
            }
        }

        public void Elapse(string longId, StringComparison stringComparison)
        {
            // Looks up the panel by its long id using the given comparison (for example,
            // case-insensitive) and elapses it.
            SettingsPanels.Get(longId, stringComparison).Elapse();
        }

        public void ElapseMenu(MenuGroup menuGroup)
        {
            SettingsPanels.Get(menuGroup).Elapse();
        }

        public void Collapse(string longId, StringComparison stringComparison)
        {
            SettingsPanels.Get(longId, stringComparison).Collapse();
        }

        public void CollapseMenu(MenuGroup menuGroup)
        {
            SettingsPanels.Get(menuGroup).Collapse();
        }

        /// <summary>
        /// Gets the given panel wrapper if there is one.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T GetPanelWrapper<T>() where T : ISettingsPanelWrapper
        {
            // Wrappers can only be built while the settings form is showing, because they are
            // constructed over its live panels.
            if (!ShowingProjectSettingsForm)
            {
                throw new ApplicationException("Form is not opened. Form is required to read settings. Use the Run method");
            }

            object[] attributes = typeof(T).GetCustomAttributes(false);
            // T must derive from a generic base whose first type argument is the panel type; the
            // constructor looked up below takes exactly that type.
            Type unboundType = typeof(T).BaseType.GetGenericArguments()[0];

            MenuGroup? menuGroup = null;
            // If several WrapperAttribute instances are present, the last one found decides the
            // menu group.
            foreach (var attrib in attributes)
            {
                var panelWrapperAttribute = attrib as WrapperAttribute;
                if (panelWrapperAttribute != null)
                {
                    menuGroup = panelWrapperAttribute.MenuGroup;
                }
            }

            if (!menuGroup.HasValue)
            {
                throw new ApplicationException(string.Format("Type '{0}' has to specify the custom attribute 'WrapperAttribute'", typeof(T).Name));
            }

            // One wrapper per menu group is cached, so repeated calls return the same instance
            // until a new settings form clears the map.
            if (menuGroupPanelMapping.ContainsKey(menuGroup.Value))
            {
                return (T)menuGroupPanelMapping[menuGroup.Value];
            }

            var constructor = typeof(T).GetConstructor(new[] { unboundType });
            // The panel for the menu group is taken from the panels wrapper and passed to the
            // wrapper's constructor; the new wrapper is then cached.
            var constructed = (T)constructor.Invoke(new object[] { SettingsPanels[menuGroup.Value] });
            menuGroupPanelMapping.Add(menuGroup.Value, constructed);
            return constructed;
        }

        /// <summary>
        /// Checks the cache first, then maps each of the eight known menu groups to its wrapper
        /// type through the generic method; any other group throws.
        /// </summary>
        public ISettingsPanelWrapper GetPanelWrapper(MenuGroup menuGroup)
        {
            if (menuGroupPanelMapping.ContainsKey(menuGroup))
            {
                return menuGroupPanelMapping[menuGroup];
            }
            switch (menuGroup)
            {
                case MenuGroup.DaVinciDeveloperWorkspace:
                    return GetPanelWrapper<DeveloperWorkspaceWrapper>();
                case MenuGroup.General:
                    return GetPanelWrapper<GeneralWrapper>();
                case MenuGroup.InputFiles:
                    return GetPanelWrapper<InputFilesWrapper>();
                case MenuGroup.Miscellaneaous:
                    return GetPanelWrapper<MiscellaneaousWrapper>();
                case MenuGroup.OutputPaths:
                    return GetPanelWrapper<OutputWrapper>();
                case MenuGroup.ProjectFolder:
                    return GetPanelWrapper<ProjectFolderWrapper>();
                case MenuGroup.SoftwareIntegrationPackage:
                    return GetPanelWrapper<SoftwareIntegrationPackageWrapper>();
                case MenuGroup.Tools:
                    return GetPanelWrapper<ToolsWrapper>();
                default:
                    throw new ApplicationException("For the given menu group is no wrapper");
            }            
        }

        /// <summary>
        /// Each typed wrapper property goes through the generic cache, so repeated reads return the
        /// same wrapper while the current settings form stays registered.
        /// </summary>
        public IDeveloperWorkspaceWrapper DeveloperWorkspace
        {
            get
            {
                return GetPanelWrapper<DeveloperWorkspaceWrapper>();
            }
        }

        public IGeneralWrapper General
        {
            get
            {
                return GetPanelWrapper<GeneralWrapper>();
            }
        }

        public IInputFilesWrapper InputFiles
        {
            get
            {
                return GetPanelWrapper<InputFilesWrapper>();
            }
        }

        public IMiscellaneaousWrapper Miscellaneaous
        {
            get
            {
                return GetPanelWrapper<MiscellaneaousWrapper>();
            }
        }

        public IOutputWrapper Output
        {
            get
            {
                return GetPanelWrapper<OutputWrapper>();
            }
        }

        public IProjectFolderWrapper ProjectFolder
        {
            get
            {
                return GetPanelWrapper<ProjectFolderWrapper>();
            }
        }

        /// <summary>
        /// Returns the wrapper built over the panel for the SoftwareIntegrationPackage menu group.
        /// </summary>
        public ISoftwareIntegrationPackageWrapper SIP
        {
            get
            {
                return GetPanelWrapper<SoftwareIntegrationPackageWrapper>();
            }
        }

        public IToolsWrapper Tools
        {
            get
            {
                return GetPanelWrapper<ToolsWrapper>();
            }
        }

        public bool ShowingPerformerForm
        {
            get
            {
                return _showingPerformerForm;
            }
            set
            {

                // PropertyChanged fires only when the value actually changes, so repeated Shown or
                // FormClosed events do not raise duplicate notifications.
                if (_showingPerformerForm != value)
                {
                    _showingPerformerForm = value;
                    if (propertyChanged != null)
                    {
                        propertyChanged(this, new PropertyChangedEventArgs("ShowingPerformerForm"));
                    }
                }
            }
        }

        public bool ShowingProjectSettingsForm
        {
            get
            {
                return _showingProjectSettingsForm;
            }
            set
            {
                // PropertyChanged fires only when the value actually changes, as in
                // ShowingPerformerForm.
                if (_showingProjectSettingsForm != value)
                {
                    _showingProjectSettingsForm = value;
                    if (propertyChanged != null)
                    {
                        propertyChanged(this, new PropertyChangedEventArgs("ShowingProjectSettingsForm"));
                    }
                }
            }
        }

        /// <summary>
        /// The accessors store handlers in the private delegate that both Showing setters invoke.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }

        #endregion

        #region IAutomationProjectAssistant

        public void CreateNewProject(string prjFolder, string dev, string cfg, string geny, string devWs, ref string prjFile)
        {
            // Each operation below builds a new ProjectAssistantImpl, so no state carries over
            // from an earlier call; the instance stays reachable through ProjectAssistant
            // afterwards.
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.CreateNewProject(prjFolder, dev, cfg, geny, devWs, ref prjFile);
        }

        public void UpdateProject(string prjFile)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.UpdateProject(prjFile);
        }

        /// <summary>
        /// The error text comes back in errMsg from the delegated check.
        /// </summary>
        public void CheckProjectFile(string prjFile, out string errMsg)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.CheckProjectFile(prjFile, out errMsg);
        }

        public void UpdateProjectDEV(string prjFile, Interop.DaVinciDEVMAPLib.IApplication devAppl)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.UpdateProjectDEV(prjFile, devAppl);
        }

        public void EditProjectSettings(string prjFile)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.EditProjectSettings(prjFile);
        }

        /// <summary>
        /// The module and path are passed through unchanged, and any error text comes back in
        /// errMsg.
        /// </summary>
        public void AddEcucSplitter(string prjFile, string module, string path, out string errMsg)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.AddEcucSplitter(prjFile, module, path, out errMsg);
        }

        public void RemoveEcucSplitter(string prjFile, string module, out string errMsg)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.RemoveEcucSplitter(prjFile, module, out errMsg);
        }

        public void EditProjectDEV(string projectFile, Interop.DaVinciDEVMAPLib.IApplication devAppl)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.EditProjectDEV(projectFile, devAppl);
        }

        public void EditProjectRTEConfig(string projectFile, Interop.DVRteConfigMAPLib.IApplication rteAppl)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.EditProjectRTEConfig(projectFile, rteAppl);
        }

        public void UpdateProjectRTEConfig(string prjFile, Interop.DVRteConfigMAPLib.IApplication rteAppl)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.UpdateProjectRTEConfig(prjFile, rteAppl);
        }

        /// <summary>
        /// Like the other operations, it uses a new ProjectAssistantImpl and passes the project
        /// file straight through.
        /// </summary>
        public void CreateSupportRequestPackage(string projectFile)
        {
            ProjectAssistant = new ProjectAssistantImpl();
            ProjectAssistant.CreateSupportRequestPackage(projectFile);
        }
        #endregion
    }
}
