namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// The general project data: name, author, version and description.
    /// </summary>
    public interface ISecGeneral
    {
        event StringSettingChangedHandler NameChanged;
        event StringSettingChangedHandler AuthorChanged;
        event StringSettingChangedHandler VersionChanged;
        event StringSettingChangedHandler DescriptionChanged;
        string Name { get; set; }
        string Version { get; set; }
        string Author { get; set; }
        string Description { get; set; }
    }
}
