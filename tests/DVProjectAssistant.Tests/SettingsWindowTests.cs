/*
 * The project settings window is driven here the way Program sets it up, along with its panels on
 * their own. A test either loads a file made by ProcedureTests.Create or starts from the built-in
 * defaults. It then sets values on panels it finds by type and clicks buttons through
 * ProcedureTests. Results are read back from the panels, from Project.Instance, from the files
 * written and from the registry. Tests that change the registered SIP paths or add a merged SIP
 * put the registry back in finally blocks, because later tests read the same keys.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Misc;
using DVProjectAssistant.SettingsPanels;
using Microsoft.Win32;
using Xunit;

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The settings window as Program joins it, with its new panels.
    /// </summary>
    public class SettingsWindowTests
    {
        private static T Panel<T>(FrmPrjSettings form)
        {
            // Single throws when the window holds none or several panels of type T, so every
            // lookup also checks the panel set.
            return form.SettingsPanels.OfType<T>().Single();
        }

        [Fact]
        public void LoadingAProjectFileFillsThePanelsAndTheModel()
        {
            // Loading in Edit mode must fill the folder and output panels from the file and set
            // the project name in the model.
            string dpa = ProcedureTests.Create("Loaded");
            Project.ResetProject();
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                form.OpMode = OperationMode.Edit;
                Assert.True(form.LoadProjectFile(dpa, false));
                Assert.Equal(Path.GetDirectoryName(dpa), Panel<UcSetPrjFolder>(form).Path);
                Assert.Equal("./Config/ECUC", Panel<UcSetOutput>(form).Path);
                Assert.Equal("./Logs", Panel<UcSetOutput>(form).Logs);
                Assert.Equal("Loaded", Project.Instance.General.Name);
                // The extract, named in the input and in the display list, is taken once.
                Assert.Single(Project.Instance.Input.ECUEXs);
            }
        }

        [Fact]
        public void TheNewPanelsRefuseBadValues()
        {
            // The bad values are an empty path, a relative path and a folder that already holds a
            // .dpa file, written on the next line.
            string folder = StubSystem.NewFolder();
            File.WriteAllText(Path.Combine(folder, "Other.dpa"), "<ProjectAssistant/>");
            UcSetPrjFolder prjFolder = new UcSetPrjFolder();
            prjFolder.OpMode = OperationMode.Create;
            foreach (string bad in new[] { "", "relative/folder", folder })
            {
                prjFolder.Path = bad;
                Assert.False(prjFolder.Check(), bad);
            }
            // A fresh, empty, absolute folder is the one value that passes.
            prjFolder.Path = StubSystem.NewFolder();
            Assert.True(prjFolder.Check());

            UcSetOutput output = new UcSetOutput();
            output.Path = "./Config/ECUC";
            output.Templates = output.ASR = output.Logs = "./x";
            Assert.True(output.Check());
            output.Logs = "";
            Assert.False(output.Check());
            // Each error pairs a control with its message, and Second holds the message.
            Assert.Equal(SettingsPanels.Resources.TTIP_ERROR_OUT_PATH_EMPTY, output.Errors.Single().Second);
        }

        [Fact]
        public void ApplyInANewProjectCreatesItFromThePanels()
        {
            // The Gui subfolder does not exist yet, so Create must make it.
            string folder = Path.Combine(StubSystem.NewFolder(), "Gui");
            Project.ResetProject();
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                form.OpMode = OperationMode.Create;
                form.LoadProjectXml(Properties.Resources.Defaults, true);
                Panel<UcSetGeneral>(form).PrjName = "Gui";
                Panel<UcSetPrjFolder>(form).Path = folder;
                UcSetSIP sip = Panel<UcSetSIP>(form);
                sip.Path = StubSystem.Sip;
                sip.Controller = "Tricore";
                sip.Compiler = "Tasking";
                sip.Derivative = "TC277";
                UcSetInputFiles input = Panel<UcSetInputFiles>(form);
                // As the Add button does with the chosen file.
                input.AddFilesByHandleExtrAdd(new[] { StubSystem.Input("Ecu1.arxml") });
                // The ECU instance to configure, as the user ticks it.
                ((CheckedListBox)input.Controls.Find("ckbLstEcuInst", true).Single()).SetItemChecked(0, true);
                // With start menu entries turned off, applying creates nothing outside the project
                // folder.
                Panel<UcSetStartmenu>(form).CreateEntries = false;

                Assert.Equal(DialogResult.OK, ProcedureTests.Show(form, () => ProcedureTests.Click(form, "btnApply")));
            }
            // If the file is missing, the logger messages become the failure text, showing why
            // creation stopped.
            Assert.True(File.Exists(Path.Combine(folder, "Gui.dpa")), string.Join("\n", Logger.Instance.GetMessages()));
            Assert.True(File.Exists(Path.Combine(folder, "Config", "ECUC", "Gui.ecuc.arxml")));
        }

        [Fact]
        public void ASecondEcuInstanceTickedInSingleModeReplacesTheFirstAndIsKeptAcrossApproaches()
        {
            // Each of the two ECU instances is written as a bare element, so the list gets Front
            // at index 0 and Rear at index 1.
            string system = Path.Combine(StubSystem.NewFolder(), "Vehicle.arxml");
            File.WriteAllText(system, "<AUTOSAR xmlns=\"http://autosar.org/schema/r4.0\"><ECU-INSTANCE><SHORT-NAME>Front</SHORT-NAME></ECU-INSTANCE>" +
                "<ECU-INSTANCE><SHORT-NAME>Rear</SHORT-NAME></ECU-INSTANCE></AUTOSAR>");
            Project.ResetProject();
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                form.OpMode = OperationMode.Create;
                form.LoadProjectXml(Properties.Resources.Defaults, true);
                UcSetInputFiles input = Panel<UcSetInputFiles>(form);
                input.AddFilesByHandleExtrAdd(new[] { system });
                CheckedListBox instances = (CheckedListBox)input.Controls.Find("ckbLstEcuInst", true).Single();
                instances.SetItemChecked(0, true);
                instances.SetItemChecked(1, true);
                // In single mode, ticking Rear clears Front, so only index 1 stays checked.
                Assert.Equal(new[] { 1 }, instances.CheckedIndices.Cast<int>());
                ((RadioButton)input.Controls.Find("radMulti", true).Single()).Checked = true;
                ((RadioButton)input.Controls.Find("radSingle", true).Single()).Checked = true;
                // Switching to multi and back to single must not clear or change the choice.
                Assert.Equal(new[] { 1 }, instances.CheckedIndices.Cast<int>());
            }
        }

        /// <summary>
        /// The settings window in Update or Edit on a project made by Create, as Program sets it
        /// up: loaded, the project file locked while the window is open.
        /// </summary>
        private static DialogResult ShowLoaded(FrmPrjSettings form, OperationMode mode, string dpa, params Action[] steps)
        {
            Project.ResetProject();
            form.OpMode = mode;
            Assert.True(form.LoadProjectFile(dpa, false));
            // Loading the file must not reset the mode that was set before it.
            Assert.Equal(mode, form.OpMode);
            Assert.True(ProjectFileHandler.LockFile(dpa));
            try
            {
                return ProcedureTests.Show(form, steps);
            }
            finally
            {
                // Unlocking is in finally, so a failing step does not leave the file locked for
                // other tests.
                ProjectFileHandler.UnLockFile();
            }
        }

        [Fact]
        public void EditShowsTheSavedEnvironmentKeepsTheWindowOnAFailedCheckAndSavesOnApply()
        {
            string dpa = ProcedureTests.Create("EditGui");
            bool keptOpen = false;
            bool marked = false;
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                UcSetOutput output = Panel<UcSetOutput>(form);
                DialogResult result = ShowLoaded(form, OperationMode.Edit, dpa, () =>
                {
                    UcSetSIP sip = Panel<UcSetSIP>(form);
                    // These are the target values that Create saved. The platform list also has
                    // RH850, taken from the SIP's SupportedTargets.xml.
                    Assert.Equal(new[] { "Tricore", "Tasking", "TC277" }, new[] { sip.Controller, sip.Compiler, sip.Derivative });
                    Assert.Contains("RH850", ((ComboBox)sip.Controls.Find("cmbPlatform", true).Single()).Items.Cast<string>());
                    output.Logs = "";
                    ProcedureTests.Click(form, "btnApply");
                }, () =>
                {
                    // This step runs after the failed Apply, so the window must still be open with
                    // no result set.
                    keptOpen = form.Visible && form.DialogResult == DialogResult.None;
                    marked = ProcedureTests.Marked(output);
                    output.Logs = "./Logs";
                    Panel<UcSetGeneral>(form).PrjAuthor = "Edited";
                    ProcedureTests.Click(form, "btnApply");
                });
                Assert.True(keptOpen);
                Assert.True(marked);
                Assert.Equal(DialogResult.OK, result);
                Assert.Equal(OperationMode.Edit, form.OpMode);
            }
            // The second Apply saves the project, so the author change reaches the file.
            Assert.Contains("<Author>Edited</Author>", File.ReadAllText(dpa));
        }

        [Fact]
        public void UpdateKeepsItsModeAndRunsTheUpdateOnApply()
        {
            string dpa = ProcedureTests.Create("UpdateGui");
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                Assert.Equal(DialogResult.OK, ShowLoaded(form, OperationMode.Update, dpa, () => ProcedureTests.Click(form, "btnApply")));
                Assert.Equal(OperationMode.Update, form.OpMode);
            }
            Assert.True(File.Exists(dpa));
            // The UPDATE text in the ECUC file is the test's sign that the update ran on Apply.
            Assert.Contains("<UPDATE", File.ReadAllText(Path.Combine(Path.GetDirectoryName(dpa), "Config", "ECUC", "UpdateGui.ecuc.arxml")));
        }

        private static void SetSipPath(string name, object path)
        {
            // Mono writes a key for another process to read when the key is closed.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Misc.Resources.REG_PATH_SIPS_CFG + "\\" + name))
                key.SetValue("Path", path);
        }

        [Fact]
        public void MergingSipsSelectsTheSipTheMergerRegisteredAndAFailedMergeKeepsTheChoice()
        {
            Assert.True(Directory.Exists(StubSystem.Sip));
            using (UcSetSIP panel = new UcSetSIP())
            {
                panel.OpMode = OperationMode.Create;
                panel.Path = StubSystem.Sip;
                panel.Controller = "Tricore";
                // The merger fails (exit code 1) when no registered SIP folder exists.
                string[] names = new RegSIPSearcher().SIPNames;
                // The current paths are saved so that the finally block below can restore each
                // one.
                object[] paths = names.Select(name => Registry.GetValue(@"HKEY_LOCAL_MACHINE\" + Misc.Resources.REG_PATH_SIPS_CFG + "\\" + name, "Path", null)).ToArray();
                try
                {
                    // Every registered SIP is pointed at a folder that does not exist, so the
                    // merger fails.
                    foreach (string name in names)
                        SetSipPath(name, Path.Combine(StubSystem.Root, "Missing"));
                    ProcedureTests.Click(panel, "btnSIPNew");
                }
                finally
                {
                    for (int i = 0; i < names.Length; i++)
                        SetSipPath(names[i], paths[i]);
                }
                // The controller chosen before the failed merge is still selected.
                Assert.Equal("Tricore", panel.Controller);

                ProcedureTests.Click(panel, "btnSIPNew");
                ComboBox installed = (ComboBox)panel.Controls.Find("cmbPathReg", true).Single();
                try
                {
                    // After a good merge the panel shows the SIP that the merger registered, whose
                    // name starts with mergedsip.
                    Assert.StartsWith("mergedsip", installed.Text, System.StringComparison.OrdinalIgnoreCase);
                    Assert.True(File.Exists(Path.Combine(new RegSIPSearcher().GetSIPByName(installed.Text).Path, "SupportedTargets.xml")));
                }
                finally
                {
                    // The merged SIP's key is removed even when an assertion fails, and false
                    // stops an error if the key is already gone.
                    Registry.LocalMachine.DeleteSubKeyTree(Misc.Resources.REG_PATH_SIPS_CFG + "\\" + installed.Text, false);
                }
            }
        }

        [Fact]
        public void ChoosingTheDeveloperToolRunsTheInstallationManagerAndShowsTheActiveTool()
        {
            // This is where Setup installs the installation manager, which records its arguments
            // beside itself in a .calls.txt file.
            string manager = Path.Combine(StubSystem.Root, "CommonFiles", "Vector", "DaVinci", "ProjectAssistant", "DVInstallationManager.exe");
            using (UcSetTools panel = new UcSetTools())
            {
                Button choose = (Button)panel.Controls.Find("btnOpenDEV", true).Single();
                Assert.True(choose.Enabled);
                choose.PerformClick();
                // The manager must be called with just -noPACheck.
                Assert.Equal("-noPACheck", File.ReadAllText(manager + ".calls.txt").Trim());
                // After the manager runs, the panel shows the path that the tool access reports as
                // the active executable.
                Assert.Equal(ExtTools.ToolDvDevAccess.Instance.GetPathToCurrentExe(), panel.DEV);
                Assert.True(File.Exists(panel.DEV));
            }
        }

        [Fact]
        public void CommandLinePresetsLockTheirFields()
        {
            string folder = StubSystem.NewFolder();
            Project.ResetProject();
            using (FrmPrjSettings form = new FrmPrjSettings())
            {
                form.OpMode = OperationMode.Create;
                form.LoadProjectXml(Properties.Resources.Defaults, true);
                form.PreInit();
                // SetProject returns the lock flags as an int, and SetLockMode applies them. The
                // asserts below link -f to the project folder and -w to the workspace reference.
                int locks = SetArgsToProject.SetProject(new ArgumentsInterpreter(new Arguments(new[] { "-n", "-f", folder, "-w", "./Ws.dcf" })));
                form.SetLockMode(locks);

                UcSetPrjFolder prjFolder = Panel<UcSetPrjFolder>(form);
                Assert.Equal(folder, prjFolder.Path);
                // The folder that was preset from the command line ends up read-only in the panel.
                Assert.True(prjFolder.Controls.OfType<TextBox>().Single().ReadOnly);
                Assert.Equal("./Ws.dcf", Project.Instance.References.DvWs);
            }
        }
    }
}
