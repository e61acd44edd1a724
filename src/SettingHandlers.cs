using System;

namespace DVProjectAssistant
{
    // Change notifications of the project model and the settings panels.
    public delegate void StringSettingChangedHandler(object sender, SettingChangedEventArgs<string> e);

    public delegate void BoolSettingChangedHandler(object sender, SettingChangedEventArgs<bool> e);

    public delegate void StringListSettingChangedHandler(object sender, SettingChangedEventArgs<string[]> e);

    public delegate void EcuTypeChangedHandler(object sender, SettingChangedEventArgs<EcuType> e);

    public delegate void SIPTypeChangedHandler(object sender, SettingChangedEventArgs<SIPType> e);

    /// <summary>
    /// A settings panel asks its form to elapse or collapse it.
    /// </summary>
    public delegate void ElapseRequestHandler(object sender, EventArgs e);
}
