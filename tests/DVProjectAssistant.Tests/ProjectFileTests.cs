/*
 * Checks the project file format end to end: a project built in memory is saved with Serializer,
 * the shared Project.Instance is reset, and DeSerializer reads the file back so its fields can be
 * compared. Broken XML snippets must make Load return false and leave the matching resource text
 * in DeSerializer.ErrorMessage. One test loads the built-in defaults. The last asks RegSIPSearcher
 * for a SIP and checks its platforms, compilers, derivatives, kind and release number.
 */
using System.IO;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Serialize;
using Xunit;

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The project file as Serializer writes it and DeSerializer reads it, and the SIP folder.
    /// </summary>
    public class ProjectFileTests
    {
        [Fact]
        public void ASavedProjectReadsBackWithTheSameValues()
        {
            IDataModel prj = StubSystem.NewProject("RoundTrip");
            prj.General.Author = "Tester";
            prj.General.Description = "Round trip";
            prj.Environment.Controller = "Tricore";
            prj.Environment.Compiler = "Tasking";
            prj.Environment.Derivative = "TC277";
            string file = Helper.GetPrjFilePath(prj);
            // The Config/System folder is made before saving, so Save runs against an existing
            // folder tree under the project folder.
            Directory.CreateDirectory(Path.Combine(prj.Additional.ProjectFolder, "Config", "System"));
            bool saved = Serializer.Save(file);
            // LogSequence is called before the check so a failed save shows the collected Logger
            // messages in the assertion text.
            Serializer.LogSequence();
            Assert.True(saved, string.Join("\n", Logger.Instance.GetMessages()));

            // Resetting the singleton makes sure the values checked below come from the file and
            // not from the project still in memory.
            Project.ResetProject();
            Assert.True(DeSerializer.Load(file, true));
            IDataModel read = Project.Instance;
            Assert.Equal("RoundTrip", read.General.Name);
            Assert.Equal("Tester", read.General.Author);
            Assert.Equal("Round trip", read.General.Description);
            Assert.Equal("TC277", read.Environment.Derivative);
            // Values never set above must still come back from the file: the ECUC folder, the
            // workspace reference named after the project, the single extract Ecu1 and the single
            // ECU type.
            Assert.Equal("./Config/ECUC", read.Folders.ECUC);
            Assert.Equal(Path.GetDirectoryName(file), read.Additional.ProjectFolder);
            Assert.Equal("./Config/Developer/RoundTrip.dcf", read.References.DvWs);
            Assert.Equal(".dcf", read.References.DPAFileWsExtension);
            Assert.Equal(new[] { "Ecu1" }, read.Input.ECUEXsToCreate);
            Assert.Equal(EcuType.Single, read.Input.EcuTypeValue);
            // The saved version is the version of the running Program assembly.
            Assert.Equal(typeof(Program).Assembly.GetName().Version.ToString(), read.Version);
        }

        /// <summary>
        /// Each case lacks one part: the first has no Folders section, the second an Environment
        /// with only Platform, the third a wrong root element; each must fail with its own message
        /// key.
        /// </summary>
        [Theory]
        [InlineData("<ProjectAssistant><General/><Environment><Platform/><Compiler/><Derivative/></Environment><Tools/><Input/><References/></ProjectAssistant>", "MSG_ERR_NO_FOLDER_SEC")]
        [InlineData("<ProjectAssistant><General><Name>P</Name></General><Environment><Platform/></Environment><Folders/><Tools/><Input/><References/></ProjectAssistant>", "MSG_ERR_ENV_INCOMPLETE")]
        [InlineData("<Other/>", "MSG_ERR_FILE_INVALID")]
        public void AnIncompleteFileIsRefusedWithItsMessage(string xml, string message)
        {
            string file = Path.Combine(StubSystem.NewFolder(), "Broken.dpa");
            File.WriteAllText(file, xml);
            Assert.False(DeSerializer.Load(file, true));
            // The expected text is read through the same resource manager, so a change of wording
            // does not break the test.
            Assert.Equal(Serialize.Resources.ResourceManager.GetString(message), DeSerializer.ErrorMessage);
        }

        [Fact]
        public void TheDefaultsLoad()
        {
            Project.ResetProject();
            // LoadXml takes the embedded defaults as a string rather than a path; the name and log
            // folder must equal the default constants.
            Assert.True(DeSerializer.LoadXml(Properties.Resources.Defaults, true));
            Assert.Equal(Properties.Resources.DEF_PROJECT_NAME, Project.Instance.General.Name);
            Assert.Equal(Properties.Resources.DEF_OUT_LOGS, Project.Instance.Folders.Logs);
        }

        [Fact]
        public void TheStandInSipGivesItsTargetsAndKind()
        {
            Assert.True(Directory.Exists(StubSystem.Sip));
            ISIP sip = new RegSIPSearcher().GetSIPByName("StubSIP");
            // The lists are compared in order, so the SIP must report its targets in exactly this
            // sequence.
            Assert.Equal(new[] { "Tricore", "RH850" }, sip.GetSupportedPlatforms());
            Assert.Equal(new[] { "Tasking", "HighTec" }, sip.GetSupportedCompilersByPlatform("Tricore"));
            Assert.Equal(new[] { "F1KM" }, sip.GetSupportedDerivativesByPlatform("RH850"));
            Assert.False(sip.IsFBLSIP);
            Assert.Equal(4, sip.RelNumber);
        }
    }
}
