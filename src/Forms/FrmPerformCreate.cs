using System.Collections.Generic;
using System.IO;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Misc.LastEntry;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Creates a new project: its folders, the system description from legacy input files, the
    /// initial ECU configuration, the start menu entries and shell links, the project file, the
    /// Developer workspace and the DBC extract for the bootloader, each when asked for.
    /// </summary>
    public class FrmPerformCreate : FrmPerformSteps
    {
        public FrmPerformCreate()
            : base(LogMessages.LOG_CRT)
        {
        }

        protected override bool DoPerformImpl()
        {
            IDataModel prj = Project.Instance;
            Logger.Instance.LogMessage(LogMessages.LOG_CRT);
            string prjFile = Helper.GetPrjFilePath(prj);
            string[] legacyFiles = GetLegacyFiles(prj);

            int folders = AddStep(LogMessages.LOG_CRT_FOLDERS);
            int legacy = AddStep(LogMessages.LOG_CRT_LEGACY_SYSTEM_DESCRIPTION);
            int ecuc = AddStep(LogMessages.LOG_CRT_ECUC);
            int startMenu = AddStep(LogMessages.LOG_CRT_STARTMENU);
            int links = AddStep(LogMessages.LOG_CRT_SHLNK);
            int prjFileStep = AddStep(LogMessages.LOG_CRT_PRJ_FILE);
            int dvws = AddStep(LogMessages.LOG_DVWS_CRT);
            int dbcForFbl = AddStep(LogMessages.LOG_CRT_DBC_FOR_FBL);

            RunStep(folders, LogMessages.LOG_CRT_FOLDERS, () => PerformHelper.CreateFolders() ? ReturnType.Success : ReturnType.Error);

            if (legacyFiles.Length > 0)
                RunStep(legacy, LogMessages.LOG_CRT_LEGACY_SYSTEM_DESCRIPTION, () => ConvertLegacyFiles(prj, legacyFiles));
            else
                SkipStep(legacy);

            // An empty project, as the input panel's user agreed to, has no input to make the ECU
            // configuration from.
            if (prj.Input.EmptyInput)
                SkipStep(ecuc);
            else
                RunStep(ecuc, LogMessages.LOG_CRT_ECUC, () => CreateEcuc(prj));

            if (prj.Additional.CreateStartmenuEntries)
            {
                CreateStartMenuEntries(prj, startMenu, links);
            }
            else
            {
                SkipStep(startMenu);
                SkipStep(links);
            }

            RunStep(prjFileStep, LogMessages.LOG_CRT_PRJ_FILE, () => SaveProjectFile(prjFile));

            if (prj.Additional.CreateDaVinciWorkspace)
            {
                RunStep(dvws, LogMessages.LOG_DVWS_CRT, () =>
                {
                    IToolCall tool = ToolFactory.GetCaller(ApplicationType.DVWorkspace_New, null);
                    ReturnType result = tool.Call(Helper.GetECUType(prj), prj.Input.ECUEXs, prjFile);
                    tool.LogSequence();
                    return result;
                });
            }
            else
            {
                SkipStep(dvws);
            }

            if (prj.Additional.CreateDBCForFBL)
                RunStep(dbcForFbl, LogMessages.LOG_CRT_DBC_FOR_FBL, () => CreateDbcForFbl(prj));
            else
                SkipStep(dbcForFbl);

            FinishSteps();
            return !WorkflowError;
        }

        protected override void OnClosedWithOK()
        {
            LastEntrySettingsHandler.ClearSettings();
        }

        /// <summary>
        /// The DBC, FIBEX, LDF and VSDE files among the input files.
        /// </summary>
        private static string[] GetLegacyFiles(IDataModel prj)
        {
            List<string> files = new List<string>();
            foreach (string file in prj.Input.DisplayFiles ?? new string[0])
            {
                string ext = Path.GetExtension(file).ToLower();
                if (ext == ".dbc" || ext == ".ldf" || ext == ".vsde" || (ext == ".xml" && Helper.IsFibexFile(file)))
                    files.Add(file);
            }
            return files.ToArray();
        }

        /// <summary>
        /// Converts the legacy files; the system description made for the first ECU instance to
        /// create becomes the extract the initial configuration is made from.
        /// </summary>
        private static ReturnType ConvertLegacyFiles(IDataModel prj, string[] legacyFiles)
        {
            ToolDBC2SysDescr tool = new ToolDBC2SysDescr(prj.Folders.SIPFullPath);
            ReturnType result = tool.Call(legacyFiles, prj.General.Name, true, prj.Input.LegacyASRVersion);
            foreach (string line in tool.GetLogSequence())
                Logger.Instance.LogMessage(line);
            if ((result == ReturnType.Success || result == ReturnType.Warning) && prj.Input.ECUEXsToCreate.Length > 0)
            {
                string sysDesc = Path.Combine(tool.TemporaryDirectory, prj.General.Name + "_SystemDescr_" + prj.Input.ECUEXsToCreate[0] + ".arxml");
                prj.Input.GeneratedExtracts = new string[] { sysDesc };
                prj.Input.ECUEXs = new string[] { sysDesc };
            }
            return result;
        }

        /// <summary>
        /// Runs the SIP's initial configuration tool on the ECU extracts.
        /// </summary>
        private static ReturnType CreateEcuc(IDataModel prj)
        {
            string generators = Directory.GetParent(Helper.ResolvePath(prj.Folders.SIPFullPath)).FullName;
            IToolCall tool = ToolFactory.GetCaller(ApplicationType.Initial, generators);
            string logFile = Path.Combine(Helper.ResolvePath(prj.Folders.Logs), Properties.Resources.LOG_FILE_TOOL_INITAL);
            // The project file names the definition file of a multiple ECU or configuration project
            // in the system folder; the update copies it there too.
            string definition = prj.Input.EcuTypeValue == EcuType.MultiEcu ? prj.Input.Mecu
                : prj.Input.EcuTypeValue == EcuType.MulitConfig ? prj.Input.Imc : null;
            if (!string.IsNullOrEmpty(definition))
            {
                string source = Helper.ResolvePath(definition);
                string target = Path.Combine(Helper.GetSystemTargetPath(), Path.GetFileName(definition));
                if (!source.ToLower().Equals(target.ToLower()))
                    Helper.CopyFile(source, target);
            }
            ReturnType result = tool.Call(Helper.GetECUType(prj), prj.Input.ECUEXs,
                prj.General.Name, logFile, Helper.ResolvePath(prj.Input.Mecu), Helper.ResolvePath(prj.Folders.ECUC), Helper.ResolvePath(prj.Input.Imc));
            tool.LogSequence();
            return result;
        }

        /// <summary>
        /// Lets the SIP's bootloader data generator make the DBC extract of each ECU extract.
        /// </summary>
        private static ReturnType CreateDbcForFbl(IDataModel prj)
        {
            ToolApplToFbl tool = new ToolApplToFbl(prj.Folders.SIPFullPath);
            ReturnType result = ReturnType.Error;
            foreach (string ecuEx in prj.Input.ECUEXs)
            {
                result = tool.Call(ecuEx);
                if (result == ReturnType.Error)
                    break;
            }
            tool.LogSequence();
            return result;
        }
    }
}
