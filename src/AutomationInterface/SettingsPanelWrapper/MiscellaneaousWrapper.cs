/*
 * Exposes the start-menu settings panel to the automation interface as one flag, passed straight
 * through, with a change notification raised only when the panel actually takes a new value.
 */
using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    [Wrapper(MenuGroup.Miscellaneaous)]
    public class MiscellaneaousWrapper : SettingsPanelWrapper<UcSetStartmenu>, IMiscellaneaousWrapper
    {
        public MiscellaneaousWrapper(UcSetStartmenu basedSettingsPanel)
            : base(basedSettingsPanel)
        {
        }

        #region IMiscellaneaousWrapper Members

        public bool CreateStartmenuEntries
        {
            get { return _basedPanel.CreateEntries; }
            // Reads the panel back after writing, so no event fires if the panel keeps its old
            // value; the event carries the panel's property name.
            set { var temp = _basedPanel.CreateEntries; if (temp != value) { _basedPanel.CreateEntries = value; if (_basedPanel.CreateEntries != temp) { OnPropertyChanged("CreateEntries"); } } }
        }

        #endregion
    }
}
