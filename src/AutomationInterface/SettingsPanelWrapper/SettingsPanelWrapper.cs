using System.ComponentModel;
using System;

namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    /// <summary>
    /// Abstract superclass of all setting panel wrapper classes.
    /// </summary>
    /// <typeparam name="T">Generic gefines type of based setting panel.</typeparam>
    public abstract class SettingsPanelWrapper<T> : ISettingsPanelWrapper, INotifyPropertyChanged where T : DVProjectAssistant.ISettingsPanel
    {
        #region Member variables

        /// <summary>
        /// Basic panel.
        /// </summary>
        protected T _basedPanel;

        #endregion

        #region Properties

        /// <summary>
        /// Get or set based settings panel.
        /// </summary>
        public T BasedSettingsPanel
        {
            get { return _basedPanel; }
            set
            {
                // The setter rejects null, so _basedPanel is never null once the constructor has
                // finished.
                if (value == null)
                {
                    throw new ArgumentNullException("basedPanel");
                }

                _basedPanel = value;
            }
        }

        #endregion

        #region Construction / Destruction

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="basedSettingsPanel">The basic setting panel.</param>
        public SettingsPanelWrapper(T basedSettingsPanel)
        {
            if (basedSettingsPanel == null)
            {
                throw new ArgumentNullException("basedSettingsPanel");
            }

            // Assignment goes through the property, so the same null rule applies to later
            // assignments.
            this.BasedSettingsPanel = basedSettingsPanel;
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Called if parameter changed to signalize update.
        /// Signalize trigger for property changed event.
        /// </summary>
        /// <param name="propertyName">Updated parameter name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // If there are no subscribers, nothing is raised and the change goes unnoticed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Is called when some property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
