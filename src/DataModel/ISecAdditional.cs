/*
 * Declares the run-wide project settings: project folder, start-menu entries, split configuration
 * and workspace creation. Most flags have a change event; SplitterMaster, SplittedFileMap,
 * AppOpMode and OrderExtractsForGeneratingIdentities have none here.
 */
namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// The project folder and the options of a run.
    /// </summary>
    public interface ISecAdditional
    {
        event BoolSettingChangedHandler CreateStartmenuEntriesChanged;
        event StringSettingChangedHandler ProjectFolderChanged;
        event BoolSettingChangedHandler CreateDBCForFBLChanged;
        event BoolSettingChangedHandler IsSplittedConfigChanged;
        event BoolSettingChangedHandler CreateDvWsChanged;
        event BoolSettingChangedHandler DaVinciWorkspaceExistsChanged;
        string ProjectFolder { get; set; }
        bool CreateStartmenuEntries { get; set; }
        bool CreateDBCForFBL { get; set; }
        bool IsSplittedConfig { get; set; }
        string SplitterMaster { get; set; }
        /// <summary>
        /// Maps each key to several file names; the setter replaces the whole dictionary.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string[]> SplittedFileMap { get; set; }
        bool CreateDaVinciWorkspace { get; set; }
        bool DaVinciWorkspaceExists { get; set; }
        OperationMode AppOpMode { get; set; }
        bool OrderExtractsForGeneratingIdentities { get; set; }
    }
}
