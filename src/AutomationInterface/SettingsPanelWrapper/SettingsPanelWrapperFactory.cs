/*
 * Builds the automation wrapper for one settings menu group. The group picks a case, and the panel
 * is fetched by indexing the given collection with that same group. The panel is then cast to the
 * concrete panel type and passed to the matching wrapper's constructor. A group with no case ends
 * in an ApplicationException that names it.
 */
namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    public class SettingsPanelWrapperFactory
    {
        public static ISettingsPanelWrapper CreateInstance(MenuGroup menuGroup, ISettingsPanelsWrapper settingsPanelsWrapper)
        {
            switch (menuGroup)
            {
                case MenuGroup.General:
                    // The cast throws InvalidCastException if the collection returns another panel
                    // type for this group; a null entry casts to null and is passed on unchanged.
                    return new GeneralWrapper((SettingsPanels.UcSetGeneral)settingsPanelsWrapper[menuGroup]);
                case MenuGroup.ProjectFolder:
                    return new ProjectFolderWrapper((SettingsPanels.UcSetPrjFolder)settingsPanelsWrapper[menuGroup]);
                case MenuGroup.SoftwareIntegrationPackage:
                    return new SoftwareIntegrationPackageWrapper((SettingsPanels.UcSetSIP)settingsPanelsWrapper[menuGroup]);
                case MenuGroup.OutputPaths:
                    return new OutputWrapper(
                        (SettingsPanels.UcSetOutput)settingsPanelsWrapper[menuGroup]);
                case MenuGroup.Tools:
                    return new ToolsWrapper((SettingsPanels.UcSetTools)settingsPanelsWrapper[menuGroup]);
                case MenuGroup.DaVinciDeveloperWorkspace:
                    return new DeveloperWorkspaceWrapper(
                        (SettingsPanels.UcSetDvWs)settingsPanelsWrapper[menuGroup]);
                case MenuGroup.InputFiles:
                    return new InputFilesWrapper((SettingsPanels.UcSetInputFiles)settingsPanelsWrapper[menuGroup]);               
                case MenuGroup.Miscellaneaous:
                    return new MiscellaneaousWrapper((SettingsPanels.UcSetStartmenu)settingsPanelsWrapper[menuGroup]);               
               
                // Reached by any group not listed above, including integers cast to MenuGroup that
                // match no member.
                default:
                    throw new System.ApplicationException(string.Format("There is no wrapper for the given menu group '{0}'", menuGroup));
            }
        }
    }
}
