/*
 * Exposes the input files panel to automation. Each property passes straight through to the
 * wrapped UcSetInputFiles, and each setter calls OnPropertyChanged with the property's name after
 * writing the value.
 */
namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    [Wrapper(MenuGroup.InputFiles)]
    public class InputFilesWrapper : SettingsPanelWrapper<SettingsPanels.UcSetInputFiles>, IInputFilesWrapper
    {
        public InputFilesWrapper(SettingsPanels.UcSetInputFiles basedSettingsPanel)
            : base(basedSettingsPanel)
        {
        }

        public string[] EcuExs
        {
            get { return _basedPanel.EcuExs; }
            set { _basedPanel.EcuExs = value; OnPropertyChanged("EcuExs"); }
        }

        public string[] SysDesc
        {
            get { return _basedPanel.SysDesc; }
            set { _basedPanel.SysDesc = value; OnPropertyChanged("SysDesc"); }
        }

        public EcuType EcuTypeValue
        {
            get { return _basedPanel.EcuTypeValue; }
            set
            {
                // Only a real change is written and announced; the two list setters above announce
                // every assignment, even of the same array.
                if (_basedPanel.EcuTypeValue != value)
                {
                    _basedPanel.EcuTypeValue = value;
                    OnPropertyChanged("EcuTypeValue");
                }
            }
        }
    }
}
