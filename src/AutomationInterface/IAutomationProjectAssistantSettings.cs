using System;
using System.Collections.Generic;

namespace DVProjectAssistant.AutomationInterface
{
    public interface IAutomationProjectAssistantSettings
    {
        bool ShowForms { get; set; }
    }

    /// <summary>
    /// The settings panels of the running settings window, by step id or menu group.
    /// </summary>
    public interface ISettingsPanelsWrapper
    {
        ISettingsPanel this[string id] { get; }

        ISettingsPanel this[MenuGroup menu] { get; }

        void Attach(IEnumerable<ISettingsPanel> settingsPanels);

        bool TryGet(string id, StringComparison stringComparison, out ISettingsPanel settingsPanel);

        ISettingsPanel Get(string longId, StringComparison stringComparison);

        ISettingsPanel Get(MenuGroup menuGroup);
    }
}
