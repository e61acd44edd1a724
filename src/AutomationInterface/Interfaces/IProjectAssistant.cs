/*
 * Declares the COM-visible contracts through which other programs drive the assistant.
 * IProjectAssistant runs a session and hands back its Messages and Errors.
 * IAutomationProjectAssistantState reaches the open settings window's panels in three ways: by
 * typed property, by generic type, or by MenuGroup. It reports changes through
 * INotifyPropertyChanged. IAutomationProjectAssistant performs whole operations on a project file,
 * named by its path.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.AutomationInterface.SettingsPanelWrapper;

namespace DVProjectAssistant.Interfaces
{
    /// <summary>
    /// Runs the assistant for a calling program: with arguments, then check, apply or cancel.
    /// </summary>
    [ComVisible(true)]
    public interface IProjectAssistant
    {
        string[] Messages { get; }

        string[] Errors { get; }

        IAutomationProjectAssistantSettings Settings { get; set; }

        /// <summary>
        /// Takes the arguments already split; RunArgs below takes them as one string.
        /// </summary>
        void Run(string[] args);

        void RunArgs(string args);

        void Cancel();

        void Apply();

        bool ExecuteChecks();
    }

    /// <summary>
    /// The panels of the running settings window, and which window shows.
    /// </summary>
    [ComVisible(true)]
    public interface IAutomationProjectAssistantState : INotifyPropertyChanged
    {
        ISettingsPanelsWrapper SettingsPanels { get; }

        /// <summary>
        /// The panel is picked by its long id, matched with the given comparison, e.g.
        /// StringComparison.OrdinalIgnoreCase to ignore case; ElapseMenu picks it by menu group
        /// instead.
        /// </summary>
        void Elapse(string longId, StringComparison stringComparison);

        void ElapseMenu(MenuGroup menuGroup);

        void Collapse(string longId, StringComparison stringComparison);

        void CollapseMenu(MenuGroup menuGroup);

        /// <summary>
        /// T is limited to panel wrappers; the overload below returns the wrapper as the base
        /// interface, picked by menu group.
        /// </summary>
        T GetPanelWrapper<T>() where T : ISettingsPanelWrapper;

        ISettingsPanelWrapper GetPanelWrapper(MenuGroup menuGroup);

        IDeveloperWorkspaceWrapper DeveloperWorkspace { get; }

        IGeneralWrapper General { get; }

        IInputFilesWrapper InputFiles { get; }

        IMiscellaneaousWrapper Miscellaneaous { get; }

        IOutputWrapper Output { get; }

        IProjectFolderWrapper ProjectFolder { get; }

        ISoftwareIntegrationPackageWrapper SIP { get; }

        IToolsWrapper Tools { get; }

        bool ShowingPerformerForm { get; }

        bool ShowingProjectSettingsForm { get; }
    }

    /// <summary>
    /// Whole operations on a project file, without the settings window's user.
    /// </summary>
    [ComVisible(true)]
    public interface IAutomationProjectAssistant
    {
        /// <summary>
        /// prjFile is passed by ref, so the caller gets a value back in the same variable.
        /// </summary>
        void CreateNewProject(string prjFolder, string dev, string cfg, string geny, string devWs, ref string prjFile);

        void UpdateProject(string prjFile);

        /// <summary>
        /// Reports through errMsg rather than through a return value, as do the two splitter
        /// methods below.
        /// </summary>
        void CheckProjectFile(string prjFile, out string errMsg);

        /// <summary>
        /// Takes an interop IApplication object beside the project file, as do the Edit and RTE
        /// variants below.
        /// </summary>
        void UpdateProjectDEV(string prjFile, Interop.DaVinciDEVMAPLib.IApplication devAppl);

        void EditProjectSettings(string prjFile);

        void AddEcucSplitter(string prjFile, string module, string path, out string errMsg);

        void RemoveEcucSplitter(string prjFile, string module, out string errMsg);

        void EditProjectDEV(string projectFile, Interop.DaVinciDEVMAPLib.IApplication devAppl);

        void EditProjectRTEConfig(string projectFile, Interop.DVRteConfigMAPLib.IApplication rteAppl);

        void UpdateProjectRTEConfig(string prjFile, Interop.DVRteConfigMAPLib.IApplication rteAppl);

        void CreateSupportRequestPackage(string projectFile);
    }
}
