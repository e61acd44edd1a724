/*
 * Checks how command lines are taken apart and judged. Arguments throws on input it cannot parse,
 * ArgumentsInterpreter flags forbidden or incomplete combinations, and SetArgsToProject writes a
 * new project's presets into the shared Project singleton and returns the matching Arg bits. Each
 * test instance gets its own temporary folder. Dispose removes that folder and resets the project,
 * so no preset reaches the next test.
 */
using System;
using System.IO;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;
using Xunit;

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The command-line rules as Program applies them: Arguments parses, ArgumentsInterpreter
    /// checks the combination, and SetArgsToProject puts the -n presets into the project.
    /// </summary>
    public class CommandLineTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a fresh, uniquely named
        /// folder.
        /// </summary>
        private readonly string mDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dvpa_cmd_" + Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose()
        {
            Directory.Delete(mDir, true);
            Project.ResetProject();
        }

        private static ArgumentsInterpreter Interpret(params string[] args)
        {
            return new ArgumentsInterpreter(new Arguments(args));
        }

        [Fact]
        public void EmptyCommandLineOpensANewProjectWithoutChecks()
        {
            ArgumentsInterpreter interpreter = Interpret();
            Assert.True(interpreter.IsEmpty);
            Assert.False(interpreter.ContainsError);
        }

        [Theory]
        [InlineData("-n", "-u")]
        [InlineData("-n", "-e")]
        [InlineData("-u", "-e")]
        public void OnlyOneOfNewUpdateAndEditAtATime(string first, string second)
        {
            // Any pair of the three mode switches is refused.
            Assert.True(Interpret(first, second).ContainsError);
        }

        [Fact]
        public void NewProjectWithProjectFileIsAnError()
        {
            string dpa = Path.Combine(mDir, "a.dpa");
            File.WriteAllText(dpa, "<ProjectAssistant/>");
            // -n alone passes, but the same switch with an existing project file is refused.
            Assert.False(Interpret("-n").ContainsError);
            Assert.True(Interpret("-n", "-p", dpa).ContainsError);
        }

        [Fact]
        public void UpdateAndEditNeedAnExistingProjectFile()
        {
            string dpa = Path.Combine(mDir, "a.dpa");
            // -u without -p fails, and so does -e with a path whose file does not exist yet. Once
            // the file is written, -u with it passes and keeps that path.
            Assert.True(Interpret("-u").ContainsError);
            Assert.True(Interpret("-e", "-p", dpa).ContainsError);
            File.WriteAllText(dpa, "<ProjectAssistant/>");
            ArgumentsInterpreter update = Interpret("-u", "-p", dpa);
            Assert.False(update.ContainsError);
            Assert.True(update.UpdateProject);
            Assert.Equal(dpa, update.PathProjectFile);
        }

        [Theory]
        [InlineData("-x")]
        [InlineData("file.dpa")]
        [InlineData("-p")]
        [InlineData("-n", "-n")]
        public void UnparsableInputThrowsSoProgramShowsTheUsage(params string[] args)
        {
            // An unknown switch, a bare file name, -p without its value and a repeated switch each
            // make the Arguments constructor throw.
            Assert.Throws<ArgumentException>(() => new Arguments(args));
        }

        [Fact]
        public void NewProjectPresetsGoIntoTheProjectAndReturnTheirLockBits()
        {
            string sip = Path.Combine(mDir, "Sip");
            Directory.CreateDirectory(Path.Combine(sip, "Generators", "Components"));
            File.WriteAllText(Path.Combine(sip, "Generators", "Components", "SupportedTargets.xml"), "<Targets/>");
            Project.ResetProject();

            // The SIP folder comes with the SupportedTargets.xml file below it, which the folder
            // in SipFolderThatIsNoSipIsIgnored lacks.
            int bits = SetArgsToProject.SetProject(Interpret("-n", "-f", mDir, "-w", "ws.dcf", "-s", sip));

            // Only the folder and workspace presets come back as bits; the SIP path adds none.
            Assert.Equal((int)(Arg.PathProjectFolder | Arg.PathToDvWs), bits);
            Assert.Equal(mDir, Project.Instance.Additional.ProjectFolder);
            Assert.Equal("ws.dcf", Project.Instance.References.DvWs);
            Assert.True(Project.Instance.References.DvWsIsPreSet);
            // A folder inside which the SIP root lies is reduced to that root.
            Assert.Equal(Path.Combine(sip, "Generators", "Components"), Project.Instance.Folders.SIP);
        }

        [Fact]
        public void SipFolderThatIsNoSipIsIgnored()
        {
            Project.ResetProject();
            // mDir holds no SupportedTargets.xml, so the SIP stays empty while the -d preset still
            // returns its bit.
            int bits = SetArgsToProject.SetProject(Interpret("-n", "-d", "dev.exe", "-s", mDir));
            Assert.Equal((int)Arg.PathToDEV, bits);
            Assert.True(string.IsNullOrEmpty(Project.Instance.Folders.SIP));
        }
    }
}
