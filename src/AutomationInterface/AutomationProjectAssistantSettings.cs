using DVProjectAssistant.Misc;

namespace DVProjectAssistant.AutomationInterface
{
    /// <summary>
    /// Settings of the Project Assistant for automation.
    /// </summary>
    public class AutomationProjectAssistantSettings : IAutomationProjectAssistantSettings
    {
        /// <summary>
        /// Gets or sets whether forms are shown.
        /// </summary>
        public bool ShowForms
        {
            get
            {
                // The setting is not stored here; reads and writes go to the shared form manager,
                // so every instance sees the same value.
                return ControllableFormManager.Instance.ShowForms;
            }

            set
            {
                ControllableFormManager.Instance.ShowForms = value;
            }
        }
    }
}
