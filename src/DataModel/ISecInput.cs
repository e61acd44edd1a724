/*
 * Declares the input side of the project data. It covers the system descriptions, ECU extracts and
 * legacy bus files given, and the files found in an existing project. It also holds the last
 * entries made and intermediate results such as merged and generated extracts. Most settings have
 * a change event whose handler type matches the value: a string, a string list, a bool or an
 * EcuType.
 */
namespace DVProjectAssistant.DataModel
{
    /// <summary>
    /// The input files and the state of their processing.
    /// </summary>
    public interface ISecInput
    {
        event StringListSettingChangedHandler ECUEXsChanged;
        event StringSettingChangedHandler MecuChanged;
        event EcuTypeChangedHandler EcuTypeValueChanged;
        event BoolSettingChangedHandler CreateNewChanged;
        event StringSettingChangedHandler MasterFileChanged;
        event StringListSettingChangedHandler SysDescsChanged;
        event StringListSettingChangedHandler ECUEXsToCreateChanged;
        event StringListSettingChangedHandler DBCsChanged;
        event StringListSettingChangedHandler FIBEXsChanged;
        event StringListSettingChangedHandler LDFsChanged;
        event StringListSettingChangedHandler DisplayFilesChanged;
        event StringSettingChangedHandler TempSysDescChanged;
        event StringSettingChangedHandler TempEUCEXChanged;
        event StringListSettingChangedHandler ExistingEcucFilesChanged;
        event StringSettingChangedHandler ExistingEcucPrjNameChanged;
        event StringListSettingChangedHandler ExistingSystemFilesChanged;
        event StringSettingChangedHandler ExistingEcuExtractFileChanged;
        event StringSettingChangedHandler ImcChanged;
        event BoolSettingChangedHandler CreateNewImcChanged;
        event StringListSettingChangedHandler LastEntryDisplayInputFilesChanged;
        event StringSettingChangedHandler LastEntryEcuInstanceChanged;
        event EcuTypeChangedHandler LastEntryEcuTypeChanged;
        event StringSettingChangedHandler LastEntryMecuChanged;
        event StringSettingChangedHandler LastEntryImcChanged;
        event StringSettingChangedHandler ExistingDpaFileChanged;
        event StringListSettingChangedHandler VSDEsChanged;
        event StringSettingChangedHandler PackageImportModeChanged;
        event BoolSettingChangedHandler LegacyAssignmentLoadedChanged;
        /// <summary>
        /// Getter only: the dictionary reference can't be replaced through this interface.
        /// </summary>
        System.Collections.Generic.Dictionary<string, string> ConvertedFilesMap { get; }
        string LegacyASRVersion { get; set; }
        string[] ECUEXs { get; set; }
        string Mecu { get; set; }
        EcuType EcuTypeValue { get; set; }
        bool CreateNew { get; set; }
        string MasterFile { get; set; }
        bool LockEvents { get; set; }
        string[] SysDescs { get; set; }
        string[] ECUEXsToCreate { get; set; }
        /// <summary>
        /// DBCs, FIBEXs, LDFs and VSDEs are the legacy file kinds that FrmLegacyFilesAvailable asks
        /// about.
        /// </summary>
        string[] DBCs { get; set; }
        string[] FIBEXs { get; set; }
        /// <summary>
        /// TemporaryDirectory, GeneratedExtracts, the merged files and GeneratedExtractsFrTp have
        /// no change event.
        /// </summary>
        string TemporaryDirectory { get; set; }
        string[] LDFs { get; set; }
        string[] VSDEs { get; set; }
        string[] GeneratedExtracts { get; set; }
        string MergedSystemDescription { get; set; }
        string MergedEcuExtract { get; set; }
        string GeneratedExtractsFrTp { get; set; }
        string[] DisplayFiles { get; set; }
        string TempSysDesc { get; set; }
        string TempECUEX { get; set; }
        string[] ExistingEcucFiles { get; set; }
        string ExistingEcucPrjName { get; set; }
        string[] ExistingSystemFiles { get; set; }
        string ExistingEcuExtractFile { get; set; }
        string ExistingDpaFile { get; set; }
        /// <summary>
        /// AlreadyCopiedFiles, like EmptyInput below, has no change event.
        /// </summary>
        string[] AlreadyCopiedFiles { get; set; }
        string Imc { get; set; }
        bool CreateNewImc { get; set; }
        /// <summary>
        /// The LastEntry properties are write-only; beside them stand only their
        /// LastEntry...Changed events.
        /// </summary>
        string[] LastEntryDisplayInputFiles { set; }
        string LastEntryEcuInstance { set; }
        EcuType LastEntryEcuType { set; }
        string LastEntryMecu { set; }
        string LastEntryImc { set; }
        bool EmptyInput { get; set; }
        string PackageImportMode { get; set; }
        bool LegacyAssignmentLoaded { get; set; }
    }
}
