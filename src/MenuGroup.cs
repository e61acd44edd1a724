namespace DVProjectAssistant
{
    /// <summary>
    /// The settings panels, as automation names them.
    /// </summary>
    public enum MenuGroup
    {
        General,
        ProjectFolder,
        SoftwareIntegrationPackage,
        OutputPaths,
        Tools,
        DaVinciDeveloperWorkspace,
        InputFiles,
        Miscellaneaous
    }
}
