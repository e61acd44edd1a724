/*
 * Exposes the General settings panel's project name, author, version and description to the
 * automation interface by forwarding each property to the wrapped panel. Setters write through to
 * the panel and raise a change notification only when the panel's stored value actually differs
 * afterwards.
 */
using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    [Wrapper(MenuGroup.General)]
    public class GeneralWrapper : SettingsPanelWrapper<UcSetGeneral>, IGeneralWrapper
    {
        /// <summary>
        /// The panel is handed to the base class, which keeps it as _basedPanel for all four
        /// properties.
        /// </summary>
        public GeneralWrapper(UcSetGeneral general) : base(general)
        {
        }

        public string Name
        {
            get { return _basedPanel.PrjName; }
            set
            {
                var oldValue = _basedPanel.PrjName;
                if (oldValue != value)
                {
                    _basedPanel.PrjName = value;
                    // Re-reads the panel after assigning, so no event fires if the panel kept the
                    // old value. The event carries the panel's property name, "PrjName", not
                    // "Name".
                    if (_basedPanel.PrjName != oldValue)
                        OnPropertyChanged("PrjName");
                }
            }
        }
        public string Author
        {
            get { return _basedPanel.PrjAuthor; }
            set
            {
                var oldValue = _basedPanel.PrjAuthor;
                if (oldValue != value)
                {
                    _basedPanel.PrjAuthor = value;
                    if (_basedPanel.PrjAuthor != oldValue)
                        OnPropertyChanged("PrjAuthor");
                }
            }
        }
        public string Version
        {
            get { return _basedPanel.PrjVersion; }
            set
            {
                var oldValue = _basedPanel.PrjVersion;
                if (oldValue != value)
                {
                    _basedPanel.PrjVersion = value;
                    if (_basedPanel.PrjVersion != oldValue)
                        OnPropertyChanged("PrjVersion");
                }
            }
        }
        public string Description
        {
            get { return _basedPanel.PrjDescription; }
            set
            {
                var oldValue = _basedPanel.PrjDescription;
                if (oldValue != value)
                {
                    _basedPanel.PrjDescription = value;
                    if (_basedPanel.PrjDescription != oldValue)
                        OnPropertyChanged("PrjDescription");
                }
            }
        }
    }
}
