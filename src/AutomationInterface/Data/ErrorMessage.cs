/*
 * Holds one validation failure: the settings panel it belongs to, the control that caused it, and
 * the message text. The three values are set by the constructor and can be replaced later through
 * the properties.
 */
using System.Windows.Forms;
using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.AutomationInterface.Data
{
    public class ErrorMessage
    {
        private UcSettingsPanel _settingsPanel;
        private Control _control;
        private string _errorText;

        public UcSettingsPanel SettingsPanel
        {
            get { return _settingsPanel; }
            set { _settingsPanel = value; }
        }
        public Control Control
        {
            get { return _control; }
            set { _control = value; }
        }
        public string ErrorText
        {
            get { return _errorText; }
            set { _errorText = value; }
        }

        public ErrorMessage(UcSettingsPanel settingsPanel, Control control, string errorText)
        {
            SettingsPanel = settingsPanel;
            Control = control;
            ErrorText = errorText;
        }

        /// <summary>
        /// Produces one tab-separated row made of the panel's StepLongId, the control's Text and
        /// the message, so SettingsPanel and Control must both be set before this is called.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}\t{1}\t{2}", SettingsPanel.StepLongId, Control.Text, ErrorText);
        }
    }
}
