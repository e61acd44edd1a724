/*
 * Lets automation code read and set the developer workspace path by forwarding to the wrapped
 * settings panel.
 */
namespace DVProjectAssistant.AutomationInterface.SettingsPanelWrapper
{
  [Wrapper(MenuGroup.DaVinciDeveloperWorkspace)]
  public class DeveloperWorkspaceWrapper : SettingsPanelWrapper<SettingsPanels.UcSetDvWs>, IDeveloperWorkspaceWrapper
  {
    #region Constructors

    public DeveloperWorkspaceWrapper(SettingsPanels.UcSetDvWs basedSettingsPanel)
      : base(basedSettingsPanel)
    {

    }

    #endregion

    #region --- Properties ---

    public string Path
    {
      get
      {
        return _basedPanel.Path;
      }
      set
      {
        // Only a changed value is written and raises a Path change notification, so reassigning
        // the same path stays silent.
        if (_basedPanel.Path != value)
        {
          _basedPanel.Path = value;
          OnPropertyChanged("Path");
        }
      }
    }

    #endregion
  }
}
