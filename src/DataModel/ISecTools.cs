/*
 * Declares the tool paths DEV, CFG and GENy, each with a change event, plus a ToolUpdated flag
 * that has its own event.
 */
namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// The paths of the configuration tools.
    /// </summary>
    public interface ISecTools
    {
        event StringSettingChangedHandler DEVChanged;
        event StringSettingChangedHandler CFGChanged;
        event StringSettingChangedHandler GENyChanged;
        event BoolSettingChangedHandler ToolUpdatedChanged;
        string DEV { get; set; }
        string CFG { get; set; }
        string GENy { get; set; }
        bool ToolUpdated { get; set; }
    }
}
