/*
 * Declares the project's folder paths, with a change event for each folder and for the SIPUpdated
 * flag.
 */
namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// The project's folders.
    /// </summary>
    public interface ISecFolders
    {
        event StringSettingChangedHandler ECUCChanged;
        event StringSettingChangedHandler GenDataChanged;
        event StringSettingChangedHandler SourceChanged;
        event StringSettingChangedHandler SrvCompsChanged;
        event StringSettingChangedHandler LogsChanged;
        event StringSettingChangedHandler SIPChanged;
        event BoolSettingChangedHandler SIPUpdatedChanged;
        string ECUC { get; set; }
        string GenData { get; set; }
        /// <summary>
        /// GenDataInvalid and GenDataInitial sit beside GenData without an event of their own, as
        /// does StartMenuFolder.
        /// </summary>
        bool GenDataInvalid { get; set; }
        string GenDataInitial { get; set; }
        string Source { get; set; }
        string SrvComps { get; set; }
        string Logs { get; set; }
        string SIP { get; set; }
        string StartMenuFolder { get; set; }
        bool SIPUpdated { get; set; }
        /// <summary>
        /// Read-only, unlike SIP, so it can't be set directly.
        /// </summary>
        string SIPFullPath { get; }
    }
}
