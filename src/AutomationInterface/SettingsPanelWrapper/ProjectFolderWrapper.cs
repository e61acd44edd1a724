using System;
using DVProjectAssistant.SettingsPanels;
using System.IO;

namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
    /// <summary>
    /// Project folder setting panel wrapper.
    /// </summary>
    [Wrapper(MenuGroup.ProjectFolder)]
    public class ProjectFolderWrapper : SettingsPanelWrapper<UcSetPrjFolder>, IProjectFolderWrapper
    {
        #region Constructor

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="basedSettingsPanel">The project folder setting panel.</param>
        public ProjectFolderWrapper(UcSetPrjFolder basedSettingsPanel)
            : base(basedSettingsPanel)
        {
        }

        #endregion

        #region IProjectFolderWrapper Members

        /// <summary>
        /// Returns or set project folder path.
        /// </summary>
        public String Path
        {
            get { return _basedPanel.Path; }
            set
            {
                var oldPath = _basedPanel.Path;
                if (oldPath != value)
                {
                    _basedPanel.Path = value;
                    // The panel may change or refuse the assigned value. The event fires only when
                    // the stored path really differs from the old one.
                    if (_basedPanel.Path != oldPath)
                    {
                        OnPropertyChanged("Path");
                    }
                }
            }
        }
        #endregion
    }
}
