/*
 * Declares the workspace reference settings. DvWsInvalid, DPAFileWsExtension and DvWsIsPreSet have
 * no change event, and LastEntryDvWs is write-only.
 */
namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// The Developer workspace reference.
    /// </summary>
    public interface ISecReferences
    {
        event StringSettingChangedHandler DvWsChanged;
        event BoolSettingChangedHandler CreateNewChanged;
        event StringSettingChangedHandler LastEntryDvWsChanged;
        string DvWs { get; set; }
        bool CreateNew { get; set; }
        bool DvWsInvalid { get; set; }
        string DPAFileWsExtension { get; set; }
        bool DvWsIsPreSet { get; set; }
        string LastEntryDvWs { set; }
    }
}
