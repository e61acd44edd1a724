/*
 * Finds settings panels for automation callers, either by their long id or by a MenuGroup value. A
 * static constructor builds a settings form once, reads the short and long id of each of its
 * panels, and records them per MenuGroup according to the panel's type. Attach must supply the
 * live panel collection before any lookup. The MenuGroup path turns the group into its recorded
 * long id and then searches that collection the same way the string path does.
 */
using DVProjectAssistant.Forms;
using DVProjectAssistant.AutomationInterface.Data;
using DVProjectAssistant.SettingsPanels;
using System;
using System.Collections.Generic;

namespace DVProjectAssistant.AutomationInterface
{
    public class SettingsPanelsWrapper : ISettingsPanelsWrapper
    {
        private IEnumerable<ISettingsPanel> _settingsPanels;

        /// <summary>
        /// A panel whose type matches none of the listed types is left out of the mapping, so a
        /// later lookup of its group throws. Dictionary.Add throws if two panels of the same type
        /// map to the same group.
        /// </summary>
        static SettingsPanelsWrapper()
        {
            MenuGroupIdMapping = new Dictionary<MenuGroup, Pair<int, string>>();
            var app = new FrmPrjSettings();

            foreach (UcSettingsPanel panel in app.SettingsPanels)
            {
                var pair = new Pair<int, string>(panel.StepShortId, panel.StepLongId);

                if (panel is UcSetDvWs)
                    MenuGroupIdMapping.Add(MenuGroup.DaVinciDeveloperWorkspace, pair);
                else if (panel is UcSetGeneral)
                    MenuGroupIdMapping.Add(MenuGroup.General, pair);
                else if (panel is UcSetInputFiles)
                    MenuGroupIdMapping.Add(MenuGroup.InputFiles, pair);
                else if (panel is UcSetStartmenu)
                    MenuGroupIdMapping.Add(MenuGroup.Miscellaneaous, pair);
                else if (panel is UcSetOutput)
                    MenuGroupIdMapping.Add(MenuGroup.OutputPaths, pair);
                else if (panel is UcSetPrjFolder)
                    MenuGroupIdMapping.Add(MenuGroup.ProjectFolder, pair);
                else if (panel is UcSetSIP)
                    MenuGroupIdMapping.Add(MenuGroup.SoftwareIntegrationPackage, pair);
                else if (panel is UcSetTools)
                    MenuGroupIdMapping.Add(MenuGroup.Tools, pair);
            }
        }

        public static Dictionary<MenuGroup, Pair<int, string>> MenuGroupIdMapping;

        /// <summary>
        /// String lookups ignore case, so an id in any casing matches, while Get(MenuGroup)
        /// compares with case-sensitive InvariantCulture.
        /// </summary>
        public ISettingsPanel this[string id] => Get(id, StringComparison.InvariantCultureIgnoreCase);

        public ISettingsPanel this[MenuGroup menu] => Get(menu);

        public void Attach(IEnumerable<ISettingsPanel> settingsPanels)
        {
            _settingsPanels = settingsPanels;
        }

        /// <summary>
        /// Returns the first panel, in attach order, whose long id matches. An unattached wrapper
        /// throws instead of returning false.
        /// </summary>
        public bool TryGet(string id, StringComparison stringComparison, out ISettingsPanel settingsPanel)
        {
            if (_settingsPanels == null)
                throw new ApplicationException("SettingsPanels are not attached.");

            foreach (var panel in _settingsPanels)
            {
                if (panel.StepLongId.Equals(id, stringComparison))
                {
                    settingsPanel = panel;
                    return true;
                }
            }

            settingsPanel = null;
            return false;
        }

        public ISettingsPanel Get(string longId, StringComparison stringComparison)
        {
            ISettingsPanel result;
            if (TryGet(longId, stringComparison, out result))
                return result;

            throw new ApplicationException($"SettingsPanel with long id '{longId}' does not exist.");
        }

        public ISettingsPanel Get(MenuGroup menuGroup)
        {
            if (!MenuGroupIdMapping.ContainsKey(menuGroup))
                throw new ApplicationException($"MenuGroup '{menuGroup}' is not mapped to a long id");

            // Second holds the panel's long id as read in the static constructor, which is the
            // value TryGet compares against StepLongId.
            return Get(MenuGroupIdMapping[menuGroup].Second, StringComparison.InvariantCulture);
        }
    }
}
