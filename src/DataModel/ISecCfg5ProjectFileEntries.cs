using System.Xml;

namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// Project file nodes that are kept as read and written back on save.
    /// </summary>
    public interface ISecCfg5ProjectFileEntries
    {
        XmlNode[] ReferencesSubNodes { get; set; }
        XmlNode ToolSettings { get; set; }
    }
}
