/*
 * Runs the external tool wrappers against tools found under StubSystem paths. ToolDBC2SysDescr is
 * built on a SIP folder and reports through Exists whether its tool is there. Call returns a
 * ReturnType and leaves its outputs in TemporaryDirectory, and an error line in the tool's log
 * turns the result into Error. Further tests check that EcucLocking sees a file held by another
 * process, and that ToolDvDevAccess finds the developer executable for releases 4 and 16.
 */
using System.IO;
using DVProjectAssistant.ExtTools;
using Xunit;

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The tool classes as the forms call them, against the stand-in tools.
    /// </summary>
    public class ToolTests
    {
        [Fact]
        public void TheLegacyConverterWritesTheSystemDescriptionAndAnExtractPerEcu()
        {
            ToolDBC2SysDescr tool = new ToolDBC2SysDescr(StubSystem.Sip);
            Assert.True(tool.Exists);
            // Call takes the input files, a project name, a flag and the ASR version; the name Prj
            // appears as the prefix of the output files checked below.
            Assert.Equal(ReturnType.Success, tool.Call(new[] { StubSystem.Input("Body.dbc") }, "Prj", true, ToolDBC2SysDescr.ASR_4_0_2));
            Assert.True(File.Exists(Path.Combine(tool.TemporaryDirectory, "Prj_SystemDescr.arxml")));
            // Each ECU gets an extract named Prj_SystemDescr_ plus the ECU name, and reading it
            // back yields the single instance Gateway.
            Assert.Equal(new[] { "Gateway" }, Misc.Helper.ExtractECUInstances(Path.Combine(tool.TemporaryDirectory, "Prj_SystemDescr_Gateway.arxml"), false));
        }

        [Fact]
        public void AToolsErrorLineMakesTheCallFail()
        {
            string input = Path.Combine(StubSystem.NewFolder(), "Broken.dbc");
            // The [stub:error] line in the input must lead to an Error result and a log line
            // starting with [error]; a null name and version are accepted here.
            File.WriteAllText(input, "BU_: Ecu1\n[stub:error]\n");
            ToolDBC2SysDescr tool = new ToolDBC2SysDescr(StubSystem.Sip);
            Assert.Equal(ReturnType.Error, tool.Call(new[] { input }, null, true, null));
            Assert.Contains(tool.GetLogSequence(), line => line.StartsWith("[error]"));
        }

        [Fact]
        public void AMissingToolIsReportedAsError()
        {
            // A fresh empty folder holds no tool, so Exists is false and Call returns Error rather
            // than throwing.
            ToolDBC2SysDescr tool = new ToolDBC2SysDescr(StubSystem.NewFolder());
            Assert.False(tool.Exists);
            Assert.Equal(ReturnType.Error, tool.Call(new[] { StubSystem.Input("Body.dbc") }, null, true, null));
        }

        [Fact]
        public void TheLockLibraryReportsAnEcucFileAnotherProcessHolds()
        {
            string ecuc = Path.Combine(StubSystem.NewFolder(), "Locked.ecuc.arxml");
            File.WriteAllText(ecuc, "<ECUC/>");
            Assert.False(EcucLocking.EcucLocking.IsEcucLocked(ecuc));
            // flock holds a lock on the file while sleep runs; the half-second wait lets it take
            // the lock before the check, and Kill ends the holder instead of waiting 30 seconds.
            using (System.Diagnostics.Process holder = System.Diagnostics.Process.Start("flock", "\"" + ecuc + "\" sleep 30"))
            {
                System.Threading.Thread.Sleep(500);
                Assert.True(EcucLocking.EcucLocking.IsEcucLocked(ecuc));
                holder.Kill();
            }
        }

        [Fact]
        public void TheDeveloperToolIsFoundThroughItsRegistryEntries()
        {
            string devExe = Path.Combine(StubSystem.Root, "Developer", "bin", "DaVinciDEV.exe");
            // The availability is kept from the first look; look again now the entries are there.
            typeof(ToolDvDEV).GetField("mIsDEVAvailableCalled", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
            // Instance is shared, so the finally block sets the release back to 4 for the tests
            // that follow.
            ToolDvDevAccess access = ToolDvDevAccess.Instance;
            try
            {
                access.SipReleaseVersion = 4;
                Assert.True(access.IsInstanceAvailable);
                Assert.Equal(devExe, access.GetPathToCurrentExe());
                // The install path is the Developer folder, the parent of the bin folder that
                // holds the executable.
                Assert.Equal(Path.Combine(StubSystem.Root, "Developer"), access.InstallPath);
                // From release 16 on the executable the Tools panel names is reached through its DLL.
                access.SipReleaseVersion = 16;
                // For release 16 the executable path is set directly and IsDllInstanceAvailable is
                // checked instead of IsInstanceAvailable.
                access.DevExecutable = devExe;
                Assert.True(access.IsDllInstanceAvailable);
                Assert.Equal(devExe, access.GetPathToCurrentExe());
            }
            finally
            {
                access.SipReleaseVersion = 4;
            }
        }
    }
}
