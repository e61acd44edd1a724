/*
 * Drives the project procedures and the settings dialogs as the application does, with the shared
 * ControllableFormManager hooked so that every progress window closes itself with OK. Create
 * writes a new project through the Create procedure and is the starting point the other tests and
 * JobTests reuse. Show replays a user's clicks inside a modal window by chaining WinForms timers.
 * Open, Click and Marked find windows and controls by type or by name. The project, logger and
 * form manager are process-wide singletons, so tests reset the project before loading a file and
 * reset the logger before reading its messages.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Misc;
using DVProjectAssistant.PerformSteps;
using DVProjectAssistant.Serialize;
using Xunit;

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The procedures as Apply in the settings window starts them, through PerformFactory; the
    /// progress windows close by themselves as they do for automation.
    /// </summary>
    public class ProcedureTests
    {
        /// <summary>
        /// Runs a procedure as Apply does; its progress window closes by itself, as for automation.
        /// </summary>
        internal static bool Perform(Procedure procedure)
        {
            // PerformFactory picks the performer for the procedure; its Perform result is returned
            // unchanged.
            return WithAutoClose(() => PerformFactory.GetPerformer(procedure).Perform());
        }

        internal static DialogResult Show(ControllableForm form, params Action[] steps)
        {
            // Each action is wrapped as a step that always succeeds, so none is ever retried.
            return Show(form, steps.Select(step => (Func<bool>)(() => { step(); return true; })).ToArray());
        }

        /// <summary>
        /// Shows the window as a dialog, as Program does, and runs the user's steps once it is
        /// shown, each from a timer message, as a user's clicks come (Mono ends a modal loop only
        /// after a dispatched message). A step that opens a dialog leaves the next steps to run in
        /// it (each tick has a timer of its own: Mono does not fire a timer whose Tick is still
        /// running); a step that answers false is tried again. The window the steps leave open is
        /// closed. Returns how it closed.
        /// </summary>
        internal static DialogResult Show(ControllableForm form, params Func<bool>[] steps)
        {
            // The closures below share these locals. result and failure carry out what happened
            // inside the modal loop, next is the index of the step to run, and running counts
            // steps still on the call stack.
            DialogResult result = DialogResult.None;
            Exception failure = null;
            int next = 0;
            int running = 0;
            Action schedule = null;
            schedule = () =>
            {
                // A fresh 50 ms timer is made each time. It is disposed first thing in its Tick,
                // so each timer fires once.
                Timer timer = new Timer { Interval = 50 };
                timer.Tick += (s, e) =>
                {
                    timer.Dispose();
                    // Once all steps have run, no further timer is scheduled, which ends the
                    // chain.
                    if (next >= steps.Length)
                        return;
                    // The next timer starts before this step runs. If the step opens a modal
                    // dialog and blocks, that timer fires in the dialog's message loop and runs
                    // the following step inside the dialog.
                    schedule();
                    int step = next++;
                    running++;
                    try
                    {
                        // A false answer sets next back to this step, so it is tried again on the
                        // next tick, for example until the window it looks for has opened.
                        if (!steps[step]())
                            next = step;
                    }
                    catch (Exception ex)
                    {
                        // The first exception stops all further steps; it is rethrown once
                        // ShowDialog returns.
                        failure = ex;
                        next = steps.Length;
                    }
                    running--;
                    // Only the outermost level closes the window: no step may be running, all
                    // steps must have run, and the window must not have closed on its own. Abort
                    // tells a test that the harness closed it, not its own steps.
                    if (running == 0 && next >= steps.Length && form.DialogResult == DialogResult.None)
                        form.CloseDialog(DialogResult.Abort);
                };
                timer.Start();
            };
            // Forced modal, so ShowDialog blocks until the window closes.
            form.ShowDialogAsForm = false;
            // The steps start only after the window is shown.
            form.Shown += (s, e) => schedule();
            // The auto-close hook stays attached for the whole modal run, so progress windows that
            // the steps open close themselves.
            WithAutoClose(() => { result = form.ShowDialog(); return true; });
            if (failure != null)
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
            return result;
        }

        /// <summary>
        /// The shown window of a type, or null.
        /// </summary>
        internal static T Open<T>() where T : Form
        {
            // Only visible windows count, so a hidden dialog still listed in OpenForms is skipped.
            // The first match is returned.
            return Application.OpenForms.OfType<T>().FirstOrDefault(form => form.Visible);
        }

        internal static void Click(Control parent, string button)
        {
            ((Button)parent.Controls.Find(button, true).Single()).PerformClick();
        }

        /// <summary>
        /// Whether a panel shows its caption in the error colour.
        /// </summary>
        internal static bool Marked(SettingsPanels.UcSettingsPanel panel)
        {
            return panel.Controls.Find("lblStepName", true).Single().ForeColor == panel.ErrorColor;
        }

        private static bool WithAutoClose(Func<bool> run)
        {
            // Runs for every form registered with the manager while run executes.
            ControllableFormManager.ControllableFormDelegate autoClose = form =>
            {
                // Dialogs stay dialogs, whatever an automation object of another test asks.
                form.ShowDialogAsForm = false;
                FrmPerformBase perform = form as FrmPerformBase;
                if (perform != null)
                {
                    // Progress windows close on their own with OK, so a procedure never waits for
                    // a user.
                    perform.AutoClose = true;
                    perform.AutoCloseDialogResult = DialogResult.OK;
                }
            };
            // The manager is a shared instance. The handler is removed in finally, so it never
            // outlives this call, even when run throws.
            ControllableFormManager.Instance.FormRegister += autoClose;
            try
            {
                return run();
            }
            finally
            {
                ControllableFormManager.Instance.FormRegister -= autoClose;
            }
        }

        internal static string Create(string name)
        {
            // The workspace flag makes Create also write the Developer workspace, the .dcf the
            // first test checks.
            IDataModel prj = StubSystem.NewProject(name);
            prj.Additional.CreateDaVinciWorkspace = true;
            // Clears earlier messages from the shared logger before the run.
            Logger.Instance.ResetMessages();
            Assert.True(Perform(Procedure.Create));
            // No line of the written log file may be the LogMessages.LOG_NOK marker.
            Assert.DoesNotContain(LogMessages.LOG_NOK, File.ReadAllLines(Path.Combine(prj.Additional.ProjectFolder, "Logs", "DVPA.log")));
            return Helper.GetPrjFilePath(prj);
        }

        [Fact]
        public void CreateWritesTheFoldersTheEcucFilesTheWorkspaceTheProjectFileAndTheLog()
        {
            string dpa = Create("Demo");
            string folder = Path.GetDirectoryName(dpa);
            Assert.True(File.Exists(dpa));
            // The ECUC file and the workspace take the project's name.
            Assert.True(File.Exists(Path.Combine(folder, "Config", "ECUC", "Demo.ecuc.arxml")));
            Assert.True(File.Exists(Path.Combine(folder, "Config", "System", "Ecu1.arxml")));
            Assert.True(File.Exists(Path.Combine(folder, "Config", "Developer", "Demo.dcf")));
            Assert.True(File.Exists(Path.Combine(folder, "Logs", "DVPA.log")));
        }

        [Fact]
        public void EditWritesAChangedSettingAndSavesTheWorkspaceInItsNewFormat()
        {
            string dpa = Create("Edited");
            Project.ResetProject();
            Assert.True(DeSerializer.Load(dpa, true));
            Project.Instance.General.Author = "New Author";
            // Only the reference changes. Edit must save the workspace under the new .dev name and
            // write the changed author into the project file.
            Project.Instance.References.DvWs = "./Config/Developer/Edited.dev";

            Assert.True(Perform(Procedure.Edit));

            Project.ResetProject();
            Assert.True(DeSerializer.Load(dpa, true));
            Assert.Equal("New Author", Project.Instance.General.Author);
            Assert.Contains("format=\"DEV\"", File.ReadAllText(Path.Combine(Path.GetDirectoryName(dpa), "Config", "Developer", "Edited.dev")));
        }

        [Fact]
        public void UpdateRunsTheUpdateToolOnTheEcucFile()
        {
            string dpa = Create("Updated");
            Project.ResetProject();
            Assert.True(DeSerializer.Load(dpa, true));

            Assert.True(Perform(Procedure.Update));

            // The update tool leaves an UPDATE element in the ECUC file it worked on.
            Assert.Contains("<UPDATE", File.ReadAllText(Path.Combine(Path.GetDirectoryName(dpa), "Config", "ECUC", "Updated.ecuc.arxml")));
        }

        [Fact]
        public void UpdateMakesTheExtractOfASystemDescriptionAndMergesItWithTheProjectsExtract()
        {
            string dpa = Create("FromSystem");
            string folder = Path.GetDirectoryName(dpa);
            string system = Path.Combine(folder, "System.arxml");
            // Two ECU instances; only Ecu1, the project's ECU, is expected in the merged extract.
            File.WriteAllText(system, "<AUTOSAR xmlns=\"http://autosar.org/schema/r4.0\"><ECU-INSTANCE><SHORT-NAME>Ecu1</SHORT-NAME></ECU-INSTANCE>" +
                "<ECU-INSTANCE><SHORT-NAME>Gateway</SHORT-NAME></ECU-INSTANCE></AUTOSAR>");
            Project.ResetProject();
            Assert.True(DeSerializer.Load(dpa, true));
            Project.Instance.Input.SysDescs = new[] { system };

            Perform(Procedure.Update);

            string merged = Path.Combine(folder, "Config", "System", "MergedFiles.arxml");
            Assert.Equal(new[] { "Ecu1" }, Helper.ExtractECUInstances(merged, false));
            // The ECUC file refers to the merged extract by its full path.
            Assert.Contains(merged, File.ReadAllText(Path.Combine(folder, "Config", "ECUC", "FromSystem.ecuc.arxml")));
        }

        [Fact]
        public void AFailingUpdateStepRestoresTheProjectFile()
        {
            string dpa = Create("Restored");
            string before = File.ReadAllText(dpa);
            // The stand-in update tool reports a fatal error for this configurator project.
            File.AppendAllText(Path.Combine(Path.GetDirectoryName(dpa), "Config", "ECUC", "Restored.ecuc.vdsxml"), "<!-- [stub:fatal] -->");
            Project.ResetProject();
            Assert.True(DeSerializer.Load(dpa, true));
            // The changed author exists only in memory. After the failed update, the file must be
            // exactly the one Create wrote.
            Project.Instance.General.Author = "Lost";

            Perform(Procedure.Update);

            Assert.Equal(before, File.ReadAllText(dpa));
        }

        [Fact]
        public void CloseClosesALogWindowOpenedWithShow()
        {
            using (FrmLog log = new FrmLog())
            {
                // Shown modeless, so the Close button must hide a window that runs no dialog loop.
                log.Show();
                Click(log, "btnClose");
                Assert.False(log.Visible);
            }
        }

        [Fact]
        public void UpdateWithAnAutosar3SipConvertsTheExtractBeforeTheEcucUpdate()
        {
            string dpa = Create("Asr3");
            Project.ResetProject();
            Assert.True(DeSerializer.Load(dpa, true));
            Project.Instance.Folders.SIP = StubSystem.Asr3Sip();
            Logger.Instance.ResetMessages();

            Perform(Procedure.Update);

            string[] log = Logger.Instance.GetMessages();
            // SkipWhile starts the sequence at the conversion message, and ElementAt(1) is the
            // line right after it, which must be LOG_OK. ElementAt throws if the conversion
            // message is missing.
            Assert.Equal(LogMessages.LOG_OK, log.SkipWhile(line => line != LogMessages.LOG_CVT_INPUT_FILES).ElementAt(1));
            // The converted extract replaces the project's copy, which the ECUC update then reads.
            string extract = Path.Combine(Path.GetDirectoryName(dpa), "Config", "System", "Ecu1.arxml");
            Assert.False(Helper.IsASR4(extract));
            Assert.Equal(new[] { "Ecu1" }, Helper.ExtractECUInstances(extract, false));
            Assert.Contains(extract, File.ReadAllText(Path.Combine(Path.GetDirectoryName(dpa), "Config", "ECUC", "Asr3.ecuc.arxml")));
        }

        [Fact]
        public void CreateFromAnExistingConfigurationCopiesAndSplitsItAndWritesTheProjectFile()
        {
            string old = StubSystem.NewFolder();
            string ecuc = Path.Combine(old, "Converted.ecuc.arxml");
            // An existing configuration holding two module configurations, EcuC and Com.
            File.WriteAllText(ecuc, "<AUTOSAR><SHORT-NAME>Old</SHORT-NAME><ELEMENTS>" +
                "<ECUC-MODULE-CONFIGURATION-VALUES><SHORT-NAME>EcuC</SHORT-NAME></ECUC-MODULE-CONFIGURATION-VALUES>" +
                "<ECUC-MODULE-CONFIGURATION-VALUES><SHORT-NAME>Com</SHORT-NAME></ECUC-MODULE-CONFIGURATION-VALUES></ELEMENTS></AUTOSAR>");
            IDataModel prj = StubSystem.NewProject("Converted");
            prj.References.DvWs = string.Empty;
            prj.Input.ExistingEcucFiles = new[] { ecuc };
            prj.Input.ExistingSystemFiles = new[] { StubSystem.Input("Ecu1.arxml") };
            // Splitting writes one file per module beside a master file.
            prj.Additional.IsSplittedConfig = true;
            Logger.Instance.ResetMessages();

            // If the procedure fails, the logger's messages become the failure text.
            Assert.True(Perform(Procedure.CreateOutOfExisting), string.Join("\n", Logger.Instance.GetMessages()));

            string folder = prj.Additional.ProjectFolder;
            Assert.True(File.Exists(Path.Combine(folder, "Config", "System", "Ecu1.arxml")));
            string ecucFolder = Path.Combine(folder, "Config", "ECUC");
            // Ordinal order is fixed by character codes, whatever the culture: "_Com" (C = 67)
            // comes before "_EcuC" (E = 69), which comes before "_ecuc" (e = 101).
            Assert.Equal(new[] { "Converted_Com_ecuc.arxml", "Converted_EcuC_ecuc.arxml", "Converted_ecuc.arxml" },
                Directory.GetFiles(ecucFolder).Select(Path.GetFileName).OrderBy(name => name, StringComparer.Ordinal));
            string module = File.ReadAllText(Path.Combine(ecucFolder, "Converted_Com_ecuc.arxml"));
            Assert.Contains("<SHORT-NAME>Com</SHORT-NAME>", module);
            // A module file holds only its own module, not EcuC.
            Assert.DoesNotContain("EcuC", module);
            Project.ResetProject();
            Assert.True(DeSerializer.Load(Path.Combine(folder, "Converted.dpa"), true));
            Assert.EndsWith("Converted_ecuc.arxml", Project.Instance.Additional.SplitterMaster);
            // Each split file maps to exactly one module; Single throws otherwise.
            Assert.Equal(new[] { "Com", "EcuC" }, Project.Instance.Additional.SplittedFileMap.Values.Select(modules => modules.Single()).OrderBy(name => name, StringComparer.Ordinal));
        }
    }
}
