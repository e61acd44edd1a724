/*
 * Three things are tested here, each on a project that ProcedureTests.Create writes: the support
 * request package, the launcher and the automation interface. The package tests build a zip either
 * straight from a DialogModel or through the request window, and then read back what it holds or
 * what it left behind. The launcher test points the project at the Developer tool that Setup
 * installs. It then waits for the file in which that tool records how it was called. The
 * automation tests call AutomationProjectAssistant on broken, created and loaded project files,
 * and read the error text it hands back.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.MiniAppLinks;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Serialize;
using DVProjectAssistant.SupportRequest;
using Ionic.Zip;
using Xunit;

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The support request package, the launcher and the automation interface, each on a project
    /// made by Create.
    /// </summary>
    public class JobTests
    {
        [Fact]
        public void ThePackageHoldsTheChosenPartsAndNotTheOthers()
        {
            // Only ECUC files and log files are chosen, so each of the three folder prefixes
            // checked at the end must be missing from the zip.
            string dpa = ProcedureTests.Create("Packaged");
            DialogModel model = new DialogModel();
            model.ECUCFiles = true;
            model.LogFiles = true;
            model.TargetPath = Path.Combine(StubSystem.NewFolder(), "Packaged.zip");

            new RequestPackageGenerator(model).BuildPackage(dpa);

            using (ZipFile zip = ZipFile.Read(model.TargetPath))
            {
                string[] entries = zip.EntryFileNames.ToArray();
                Assert.Contains("ECUC/Packaged.ecuc.arxml", entries);
                Assert.Contains("Logs/DVPA.log", entries);
                Assert.DoesNotContain(entries, e => e.StartsWith("Input/") || e.StartsWith("Developer/") || e.StartsWith("GenData/"));
            }
        }

        [Fact]
        public void ThePackageWindowStaysOpenAndMarksTheContactDataWhenTheyAreMissingAndCancelWritesNoPackage()
        {
            string dpa = ProcedureTests.Create("Asked");
            // Enough generated data that the package is still being written when Cancel is clicked.
            string big = Path.Combine(Path.GetDirectoryName(dpa), "Config", "Modules", "Big.bin");
            // 32 << 20 is 33,554,432 bytes, or 32 MiB. A fixed seed gives the same bytes on every
            // run, and random bytes compress poorly, so writing them keeps the packager busy.
            byte[] data = new byte[32 << 20];
            new System.Random(1).NextBytes(data);
            File.WriteAllBytes(big, data);
            bool keptOpen = false;
            bool marked = false;
            using (FrmRequestPackage form = new FrmRequestPackage(dpa))
            {
                // The first step applies with the contact data empty. The second records that the
                // window stayed open and that the contact panel is marked, then fills the contact
                // data and applies again. The third clicks Close on the progress window, which is
                // the cancel that must leave neither a zip nor a temporary file.
                ProcedureTests.Show(form, () => ProcedureTests.Click(form, "btnApply"), () =>
                {
                    keptOpen = form.Visible && form.DialogResult == DialogResult.None;
                    marked = ProcedureTests.Marked((SettingsPanels.UcSettingsPanel)Find(form, "ucSetCI"));
                    Find(form, "txtFirstName").Text = Find(form, "txtLastName").Text = "Tester";
                    Find(form, "txtMail").Text = "tester@example.org";
                    ProcedureTests.Click(form, "btnApply");
                }, () => ProcedureTests.Click(ProcedureTests.Open<FrmProgressRequestPackage>(), "btnClose"));
            }
            File.Delete(big);
            Assert.True(keptOpen);
            Assert.True(marked);
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(dpa), "*.zip"));
            Assert.Empty(Directory.GetFiles(Path.GetDirectoryName(dpa), "*.tmp"));
        }

        private static Control Find(Form form, string name)
        {
            // The search also covers nested controls, and Single throws on zero or several
            // matches, so a renamed or duplicated control fails the test right here.
            return form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void TheLauncherEnablesTheLinksOfTheConfiguredToolsAndStartsThemWithTheProject()
        {
            string dpa = ProcedureTests.Create("Launched");
            // Setup copies the tool into both Bin and bin, so this lowercase path exists on any
            // platform.
            string dev = Path.Combine(StubSystem.Root, "Developer", "bin", "DaVinciDEV.exe");
            Project.ResetProject();
            Assert.True(DeSerializer.Load(dpa, true));
            Project.Instance.Tools.DEV = dev;
            Assert.True(Serializer.Save(dpa));
            // Old output is removed, so the polling loop below only sees the file written by this
            // launch.
            File.Delete(dev + ".calls.txt");

            using (FrmMiniAppLinks launcher = new FrmMiniAppLinks())
            {
                Assert.True(launcher.LoadProjectFile(dpa));
                // No configurator is set; the Developer tool and its workspace are.
                Assert.False(Find(launcher, "btnConfigureBSW").Enabled);
                Assert.True(Find(launcher, "btnConfigureSWC_RTE").Enabled);
                Assert.True(Find(launcher, "btnEditProjectSettings").Enabled);

                // linkClicked is non-public and is reached through reflection, with the link label
                // as sender and null event arguments, as a real click on the link would pass them.
                typeof(FrmMiniAppLinks).GetMethod("linkClicked", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(launcher, new object[] { Find(launcher, "llblConfSWC_RTE"), null });
            }
            // The tool is started as a separate process, so the test polls up to 100 times at 100
            // ms, about 10 seconds, for the file with its arguments.
            for (int i = 0; i < 100 && !File.Exists(dev + ".calls.txt"); i++)
                System.Threading.Thread.Sleep(100);
            // Whitespace and surrounding quotes are trimmed off, so a quoted project path still
            // compares equal to dpa.
            Assert.Equal(dpa, File.ReadAllText(dev + ".calls.txt").Trim().Trim('"'));
        }

        [Fact]
        public void AutomationChecksAProjectFileAndChangesItsEcucSplitter()
        {
            AutomationProjectAssistant assistant = new AutomationProjectAssistant();
            string broken = Path.Combine(StubSystem.NewFolder(), "Broken.dpa");
            File.WriteAllText(broken, "<ProjectAssistant><General/></ProjectAssistant>");
            string errMsg;
            assistant.CheckProjectFile(broken, out errMsg);
            // A file with only a General section must be reported as missing its environment
            // section.
            Assert.Contains(Serialize.Resources.MSG_ERR_NO_ENV_SEC, errMsg);

            string dpa = ProcedureTests.Create("Split");
            // Adding puts an empty Module element for CanIf into the file, and removing it takes
            // away the whole EcucSplitter section.
            assistant.AddEcucSplitter(dpa, "CanIf", "./Config/ECUC/Split_Com.arxml", out errMsg);
            Assert.Equal(string.Empty, errMsg);
            Assert.Contains("<Module Name=\"CanIf\" />", File.ReadAllText(dpa));
            assistant.RemoveEcucSplitter(dpa, "CanIf", out errMsg);
            Assert.DoesNotContain("EcucSplitter", File.ReadAllText(dpa));
        }

        [Fact]
        public void AutomationCreatesAnEmptyProjectWithTheInstalledSipThatPassesTheCheck()
        {
            Assert.True(Directory.Exists(StubSystem.Sip));
            string folder = Path.Combine(StubSystem.NewFolder(), "NewPrj");
            string prjFile = string.Empty;
            AutomationProjectAssistant assistant = new AutomationProjectAssistant();

            // The three empty strings leave those settings to their defaults, and prjFile receives
            // the path of the file that was written.
            assistant.CreateNewProject(folder, string.Empty, string.Empty, string.Empty, "./Config/Developer/NewProject.dcf", ref prjFile);

            Assert.Equal(Path.Combine(folder, "NewProject.dpa"), prjFile);
            Assert.Contains("<SIP>" + StubSystem.Sip + "</SIP>", File.ReadAllText(prjFile));
            Assert.True(File.Exists(Path.Combine(folder, "Config", "Developer", "NewProject.dcf")));
            string errMsg;
            assistant.CheckProjectFile(prjFile, out errMsg);
            Assert.Equal(string.Empty, errMsg);
        }

        [Fact]
        public void AutomationErrorsListTheChecksThatFailed()
        {
            string dpa = ProcedureTests.Create("Checked");
            // The association as this process checks it at start.
            Microsoft.Win32.Registry.SetValue(FileExtension.APPL, "", FileExtension.APPL_VALUE);
            Microsoft.Win32.Registry.SetValue(FileExtension.ICON, "", FileExtension.ICON_VALUE);
            AutomationProjectAssistant assistant = new AutomationProjectAssistant();
            // Edit, so that Cancel keeps no last entries for the next start.
            assistant.Run(new[] { "-e", "-p", dpa });
            try
            {
                // ExecuteChecks answers whether a check failed.
                Assert.False(assistant.ExecuteChecks());
                Assert.Empty(assistant.Errors);
                // An empty log path is enough to make the output check fail.
                assistant.Output.Logs = "";
                Assert.True(assistant.ExecuteChecks());
                // Each error entry joins the section, the field and the message with tabs.
                Assert.Equal("Output Paths\tLogs:\t" + SettingsPanels.Resources.TTIP_ERROR_OUT_PATH_EMPTY, assistant.Errors.Single());
            }
            finally
            {
                // Cancel runs in finally, so a failed assertion still ends the edit session
                // started by Run.
                assistant.Cancel();
            }
        }
    }
}
