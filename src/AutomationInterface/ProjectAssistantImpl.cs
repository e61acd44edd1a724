using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Serialize;
using DVProjectAssistant.SupportRequest;

namespace DVProjectAssistant.AutomationInterface
{
    /// <summary>
    /// The whole operations automation runs on a project file, by the program's own classes: the
    /// procedures run their progress forms, which close by themselves when done; forms are shown
    /// as the ControllableFormManager says.
    /// </summary>
    public class ProjectAssistantImpl
    {
        /// <summary>
        /// Creates an empty project from the defaults with the given presets, as the -n switches
        /// give them, and the first installed SIP, since the caller names none. prjFile names the
        /// project file to create (its folder and name), or is empty for a project "NewProject" in
        /// prjFolder; it returns the project file written.
        /// </summary>
        public void CreateNewProject(string prjFolder, string dev, string cfg, string geny, string devWs, ref string prjFile)
        {
            Project.ResetProject();
            IDataModel prj = Project.Instance;
            DeSerializer.LoadXml(Properties.Resources.Defaults, true);
            if (!string.IsNullOrEmpty(prjFile))
            {
                prjFolder = Path.GetDirectoryName(Path.GetFullPath(prjFile));
                prj.General.Name = Path.GetFileNameWithoutExtension(prjFile);
            }
            RegSIPSearcher sips = new RegSIPSearcher();
            string[] names = sips.SIPNames;
            string sip = names.Length > 0 ? sips.GetSIPByName(names[0]).Path : null;
            SetArgsToProject.SetProject(new ArgumentsInterpreter(new Arguments(new[] { "-n", "-f", prjFolder, "-d", dev, "-c", cfg, "-g", geny, "-w", devWs, "-s", sip })));
            if (!string.IsNullOrEmpty(devWs))
                prj.Additional.CreateDaVinciWorkspace = true;
            // No input files are given: an empty project, as the settings window makes one.
            prj.Input.EmptyInput = true;
            Run(new FrmPerformCreate());
            prjFile = Helper.GetPrjFilePath(prj);
        }

        public void UpdateProject(string prjFile)
        {
            if (DeSerializer.Load(prjFile, true))
                Run(new FrmPerformUpdate());
        }

        /// <summary>
        /// Checks the project file; errMsg lists what is wrong, empty when nothing is.
        /// </summary>
        public void CheckProjectFile(string prjFile, out string errMsg)
        {
            PrjFileChecker checker = new PrjFileChecker(prjFile);
            errMsg = checker.Check() ? string.Empty : checker.GetErrorMessages();
        }

        public void UpdateProjectDEV(string prjFile, Interop.DaVinciDEVMAPLib.IApplication devAppl)
        {
            UseDeveloper(devAppl);
            UpdateProject(prjFile);
        }

        public void EditProjectSettings(string prjFile)
        {
            if (DeSerializer.Load(prjFile, true))
                Run(new FrmPerformEdit());
        }

        /// <summary>
        /// Lets the ECUC splitter put the module into the file at path.
        /// </summary>
        public void AddEcucSplitter(string prjFile, string module, string path, out string errMsg)
        {
            ChangeSplitter(prjFile, out errMsg, map =>
            {
                string[] modules;
                map.TryGetValue(path, out modules);
                map[path] = (modules ?? new string[0]).Union(new[] { module }).ToArray();
            });
        }

        /// <summary>
        /// Takes the module out of every file of the ECUC splitter; files left without a module go.
        /// </summary>
        public void RemoveEcucSplitter(string prjFile, string module, out string errMsg)
        {
            ChangeSplitter(prjFile, out errMsg, map =>
            {
                foreach (string file in map.Keys.ToList())
                {
                    map[file] = map[file].Where(m => m != module).ToArray();
                    if (map[file].Length == 0)
                        map.Remove(file);
                }
            });
        }

        public void EditProjectDEV(string projectFile, Interop.DaVinciDEVMAPLib.IApplication devAppl)
        {
            UseDeveloper(devAppl);
            EditProjectSettings(projectFile);
        }

        public void EditProjectRTEConfig(string projectFile, Interop.DVRteConfigMAPLib.IApplication rteAppl)
        {
            UseRteConfigurator(rteAppl);
            EditProjectSettings(projectFile);
        }

        public void UpdateProjectRTEConfig(string prjFile, Interop.DVRteConfigMAPLib.IApplication rteAppl)
        {
            UseRteConfigurator(rteAppl);
            UpdateProject(prjFile);
        }

        /// <summary>
        /// Builds a package with every part beside the project file, named after the project.
        /// </summary>
        public void CreateSupportRequestPackage(string projectFile)
        {
            DialogModel model = new DialogModel();
            model.HWInfo = model.ToolVersionInfo = model.SIPInfo = true;
            model.ECUCFiles = model.DvWs = model.InputFiles = model.GeneratedFiles = model.LogFiles = true;
            model.TargetPath = Path.ChangeExtension(Path.GetFullPath(projectFile), ".zip");
            new RequestPackageGenerator(model).BuildPackage(projectFile);
        }

        /// <summary>
        /// Runs a procedure's progress form to its end; it closes by itself.
        /// </summary>
        private static void Run(FrmPerformBase form)
        {
            form.ShowDialogAsForm = false;
            form.AutoClose = true;
            form.AutoCloseDialogResult = DialogResult.OK;
            form.ShowDialog();
        }

        private static void ChangeSplitter(string prjFile, out string errMsg, Action<Dictionary<string, string[]>> change)
        {
            errMsg = string.Empty;
            if (!DeSerializer.Load(prjFile, true))
            {
                errMsg = DeSerializer.ErrorMessage;
                return;
            }
            IDataModel prj = Project.Instance;
            Dictionary<string, string[]> map = new Dictionary<string, string[]>(prj.Additional.SplittedFileMap ?? new Dictionary<string, string[]>());
            change(map);
            prj.Additional.SplittedFileMap = map;
            prj.Additional.IsSplittedConfig = map.Count > 0;
            if (string.IsNullOrEmpty(prj.Additional.SplitterMaster))
                prj.Additional.SplitterMaster = Helper.GetECUCFileName(false);
            if (!Serializer.Save(prjFile))
                errMsg = "The project file could not be saved: " + prjFile;
        }

        /// <summary>
        /// The workspace steps go to the caller's Developer tool.
        /// </summary>
        private static void UseDeveloper(Interop.DaVinciDEVMAPLib.IApplication devAppl)
        {
            ToolDvDEV.Instance.Tool = devAppl;
            ToolDvManager.IsCOMSet = true;
            ToolDvManager.SetActive(ToolDvManager.DvType.DEV);
        }

        private static void UseRteConfigurator(Interop.DVRteConfigMAPLib.IApplication rteAppl)
        {
            ToolDVRTEConfig.Instance.Tool = rteAppl;
            ToolDvManager.IsCOMSet = true;
            ToolDvManager.SetActive(ToolDvManager.DvType.RTEConfig);
        }
    }
}
