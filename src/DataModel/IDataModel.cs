namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// One project, in the sections of its project file.
    /// </summary>
    public interface IDataModel
    {
        ISecGeneral General { get; set; }

        ISecEnvironment Environment { get; set; }

        ISecFolders Folders { get; set; }

        ISecTools Tools { get; set; }

        ISecInput Input { get; set; }

        ISecAdditional Additional { get; set; }

        ISecReferences References { get; set; }

        ISecCfg5ProjectFileEntries Cfg5ProjectFileEntries { get; set; }

        string Version { get; set; }
    }
}
