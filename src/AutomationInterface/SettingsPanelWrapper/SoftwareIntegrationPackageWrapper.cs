/*
 * Exposes the software integration package settings panel to the automation interface. Merging and
 * the package list go straight to the panel, and four string settings are passed through with
 * change notification. Each setter compares the new value with the panel's current one and writes
 * only on a difference. It raises the notification only if reading the panel back shows the change
 * was kept, so a rejected write stays silent.
 */
using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    [Wrapper(MenuGroup.SoftwareIntegrationPackage)]
    public class SoftwareIntegrationPackageWrapper : SettingsPanelWrapper<UcSetSIP>, ISoftwareIntegrationPackageWrapper
    {
        public SoftwareIntegrationPackageWrapper(UcSetSIP basedSettingsPanel)
            : base(basedSettingsPanel)
        {
        }

        #region ISoftwareIntegrationPackageWrapper Members

        public void MergeSips()
        {
            BasedSettingsPanel.MergeSips();
        }

        public string[] Sips
        {
            get { return BasedSettingsPanel.Sips; }
        }

        public string Path
        {
            get { return _basedPanel.Path; }
            // String comparison is ordinal and case-sensitive, so "C:\a" to "c:\a" counts as a
            // change; null and empty are also different values here.
            set { var temp = _basedPanel.Path; if (temp != value) { _basedPanel.Path = value; if (_basedPanel.Path != temp) { OnPropertyChanged("Path"); } } }
        }

        public string Compiler
        {
            get { return _basedPanel.Compiler; }
            set { var temp = _basedPanel.Compiler; if (temp != value) { _basedPanel.Compiler = value; if (_basedPanel.Compiler != temp) { OnPropertyChanged("Compiler"); } } }
        }

        public string Derivative
        {
            get { return _basedPanel.Derivative; }
            set { var temp = _basedPanel.Derivative; if (temp != value) { _basedPanel.Derivative = value; if (_basedPanel.Derivative != temp) { OnPropertyChanged("Derivative"); } } }
        }

        public string Controller
        {
            get { return _basedPanel.Controller; }
            set { var temp = _basedPanel.Controller; if (temp != value) { _basedPanel.Controller = value; if (_basedPanel.Controller != temp) { OnPropertyChanged("Controller"); } } }
        }

        #endregion
    }
}
