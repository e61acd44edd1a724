/*
 * Exposes the tool-path settings of a UcSetTools panel through the automation interface. Each of
 * the three properties reads and writes the matching panel field and raises a change notification
 * only when the panel's value really changes.
 */
using DVProjectAssistant.Properties;
using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    [Wrapper(MenuGroup.Tools)]
    public class ToolsWrapper : SettingsPanelWrapper<UcSetTools>, IToolsWrapper
    {
        public ToolsWrapper(UcSetTools basedSettingsPanel) : base (basedSettingsPanel) { }

        /// <summary>
        /// Path to the configuration tool.
        /// </summary>
        public string Configurator
        {
            get { return _basedPanel.CFG; }
            // The value is compared twice. The write is skipped when the new value equals the old
            // one, and after writing the panel is read again, so the notification fires only if
            // the panel now holds something other than the old value. The name raised is the panel
            // field's name, CFG, not the property's; Developer and GENy follow the same pattern.
            set
            {
                var oldValue = _basedPanel.CFG;
                if (oldValue != value)
                {
                    _basedPanel.CFG = value;

                    if (_basedPanel.CFG != oldValue)
                        OnPropertyChanged("CFG");
                }
            }
        }

        /// <summary>
        /// Path to the developer tool.
        /// </summary>
        public string Developer
        {
            get { return _basedPanel.DEV; }
            set
            {
                var oldValue = _basedPanel.DEV;
                if (oldValue != value)
                {
                    _basedPanel.DEV = value;

                    if (_basedPanel.DEV != oldValue)
                        OnPropertyChanged("DEV");
                }
            }
        }

        /// <summary>
        /// Path to the generator tool.
        /// </summary>
        public string GENy
        {
            get { return _basedPanel.GENy; }
            set
            {
                var oldValue = _basedPanel.GENy;
                if (oldValue != value)
                {
                    _basedPanel.GENy = value;

                    if (_basedPanel.GENy != oldValue)
                        OnPropertyChanged("GENy");
                }
            }
        }
    }
}
