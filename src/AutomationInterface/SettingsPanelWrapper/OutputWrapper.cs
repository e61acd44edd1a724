/*
 * Exposes the output-path settings of a UcSetOutput panel as read/write properties that forward to
 * the panel in _basedPanel. Every setter follows one pattern: skip if the new value equals the
 * current one, write it to the panel, then read it back and raise a change notification only if
 * the stored value really moved. The panel stays the only store of these values, and the wrapper
 * keeps no copy.
 */
namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    /// <summary>
    /// Tags the class with the same menu group the factory switches on to construct it.
    /// </summary>
    [Wrapper(MenuGroup.OutputPaths)]
    public class OutputWrapper : SettingsPanelWrapper<
        DVProjectAssistant.SettingsPanels.UcSetOutput>, IOutputWrapper
    {
        public OutputWrapper(DVProjectAssistant.SettingsPanels.UcSetOutput basedSettingsPanel) :
            base(basedSettingsPanel)
        { }


        public string Modules
        {
            get { return _basedPanel.Modules; }
            set
            {
                var oldValue = _basedPanel.Modules;
                // Strings compare by value here, so assigning an equal string never touches the
                // panel.
                if (oldValue != value)
                {
                    _basedPanel.Modules = value;
                    // Reads the panel again rather than trusting value, so if the panel keeps or
                    // restores the old value, listeners get no event for a change that did not
                    // stick.
                    if (_basedPanel.Modules != oldValue)
                        OnPropertyChanged("Modules");
                }
            }
        }
        public string Templates
        {
            get { return _basedPanel.Templates; }
            set
            {
                var oldValue = _basedPanel.Templates;
                if (oldValue != value)
                {
                    _basedPanel.Templates = value;
                    if (_basedPanel.Templates != oldValue)
                        OnPropertyChanged("Templates");
                }
            }
        }
        public string ASR
        {
            get { return _basedPanel.ASR; }
            set
            {
                var oldValue = _basedPanel.ASR;
                if (oldValue != value)
                {
                    _basedPanel.ASR = value;
                    if (_basedPanel.ASR != oldValue)
                        OnPropertyChanged("ASR");
                }
            }
        }
        public string Logs
        {
            get { return _basedPanel.Logs; }
            set
            {
                var oldValue = _basedPanel.Logs;
                if (oldValue != value)
                {
                    _basedPanel.Logs = value;
                    if (_basedPanel.Logs != oldValue)
                        OnPropertyChanged("Logs");
                }
            }
        }

        public string Path
        {
            get { return _basedPanel.Path; }
            set
            {
                var oldValue = _basedPanel.Path;
                if (oldValue != value)
                {
                    _basedPanel.Path = value;
                    if (_basedPanel.Path != oldValue)
                        OnPropertyChanged("Path");
                }
            }
        }

        public bool IsFBLSIP       
        {
            get { return _basedPanel.IsFBLSIP; }
            set
            {
                var oldValue = _basedPanel.IsFBLSIP;
                // Same pattern for a bool: setting true while the panel holds false writes it,
                // then notifies only if the panel now reports true.
                if (oldValue != value)
                {
                    _basedPanel.IsFBLSIP = value;
                    if (_basedPanel.IsFBLSIP != oldValue)
                        OnPropertyChanged("IsFBLSIP");
                }
            }
        }
        
    }
}
