/*
 * Defines the automation view of each settings panel: one interface per panel, exposing its values
 * as properties. All of them derive from the empty ISettingsPanelWrapper, which serves as the
 * constraint of GetPanelWrapper<T>, so any panel interface can be asked for by type. The Wrapper
 * attribute ties a wrapper class to its MenuGroup, as InputFilesWrapper does.
 */
using System;

namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    /// <summary>
    /// Names the panel a wrapper class stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class WrapperAttribute : Attribute
    {
        /// <summary>
        /// Set once by the constructor and never changed.
        /// </summary>
        private MenuGroup mMenuGroup;

        public WrapperAttribute(MenuGroup menuGroup)
        {
            mMenuGroup = menuGroup;
        }

        public MenuGroup MenuGroup
        {
            get { return mMenuGroup; }
        }
    }

    /// <summary>
    /// A settings panel as automation sees it.
    /// </summary>
    public interface ISettingsPanelWrapper
    {
    }

    public interface IGeneralWrapper : ISettingsPanelWrapper
    {
        string Name { get; set; }
        string Author { get; set; }
        string Version { get; set; }
        string Description { get; set; }
    }

    public interface IProjectFolderWrapper : ISettingsPanelWrapper
    {
        string Path { get; set; }
    }

    public interface ISoftwareIntegrationPackageWrapper : ISettingsPanelWrapper
    {
        void MergeSips();
        /// <summary>
        /// Sips has no setter, so the list can't be replaced through this interface.
        /// </summary>
        string[] Sips { get; }
        string Path { get; set; }
        string Compiler { get; set; }
        string Derivative { get; set; }
        string Controller { get; set; }
    }

    public interface IOutputWrapper : ISettingsPanelWrapper
    {
        string Modules { get; set; }
        string Templates { get; set; }
        string ASR { get; set; }
        string Logs { get; set; }
        string Path { get; set; }
        bool IsFBLSIP { get; set; }
    }

    public interface IToolsWrapper : ISettingsPanelWrapper
    {
        string Configurator { get; set; }
        string Developer { get; set; }
        string GENy { get; set; }
    }

    public interface IDeveloperWorkspaceWrapper : ISettingsPanelWrapper
    {
        string Path { get; set; }
    }

    public interface IInputFilesWrapper : ISettingsPanelWrapper
    {
        /// <summary>
        /// Both lists are set as whole arrays: a setter replaces the list, and there is no member
        /// to add or remove one file.
        /// </summary>
        string[] EcuExs { get; set; }
        string[] SysDesc { get; set; }
        EcuType EcuTypeValue { get; set; }
    }

    public interface IMiscellaneaousWrapper : ISettingsPanelWrapper
    {
        bool CreateStartmenuEntries { get; set; }
    }
}
