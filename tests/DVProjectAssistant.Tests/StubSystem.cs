using System;
using System.IO;
using DVProjectAssistant.DataModel;
using Xunit;

// The project model is one instance for the whole program, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DVProjectAssistant.Tests
{
    /// <summary>
    /// The stand-in installation (stubs/SipTools setup) laid out once for all tests, and a fresh
    /// project folder per test.
    /// </summary>
    internal static class StubSystem
    {
        private static readonly Lazy<string> mRoot = new Lazy<string>(() =>
        {
            string root = Path.Combine(Path.GetTempPath(), "dvpa_stubs_" + Guid.NewGuid().ToString("N"));
            Stubs.SipTools.Setup.Run(new[] { "setup", root, typeof(Program).Assembly.Location, typeof(Interop.DaVinciDEVMAPLib.ApplicationClass).Assembly.Location });
            // Where the shared tools are found off Windows, as the start command sets it.
            Environment.SetEnvironmentVariable("CommonProgramFiles", Path.Combine(root, "CommonFiles"));
            return root;
        });

        public static string Root
        {
            get { return mRoot.Value; }
        }

        public static string Sip
        {
            get { return Path.Combine(Root, "SIP", "Generators", "Components"); }
        }

        public static string Input(string name)
        {
            return Path.Combine(Root, "Input", name);
        }

        /// <summary>
        /// A copy of the stand-in SIP whose version names an AUTOSAR 3 release.
        /// </summary>
        public static string Asr3Sip()
        {
            string original = Path.Combine(Root, "SIP");
            string sip = Path.Combine(NewFolder(), "SIP");
            foreach (string file in Directory.GetFiles(original, "*", SearchOption.AllDirectories))
            {
                Directory.CreateDirectory(Path.GetDirectoryName(sip + file.Substring(original.Length)));
                File.Copy(file, sip + file.Substring(original.Length));
            }
            File.WriteAllText(Path.Combine(sip, "Generators", "Components", "version.info"), "Sip=3.1.0\nSlp=MSR3\n");
            return Path.Combine(sip, "Generators", "Components");
        }

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "dvpa_test_" + Guid.NewGuid().ToString("N"))).FullName;
        }

        /// <summary>
        /// A project from the defaults in a new folder, with the stand-in SIP and one ECU extract.
        /// </summary>
        public static IDataModel NewProject(string name)
        {
            Project.ResetProject();
            Serialize.DeSerializer.LoadXml(Properties.Resources.Defaults, true);
            IDataModel prj = Project.Instance;
            prj.Additional.ProjectFolder = NewFolder();
            prj.General.Name = name;
            prj.Folders.SIP = Sip;
            prj.Environment.Controller = "Tricore";
            prj.Environment.Compiler = "Tasking";
            prj.Environment.Derivative = "TC277";
            // As the settings window's SIP panel reports the stand-in SIP.
            prj.Environment.SIPType = SIPType.Normal;
            prj.Input.EcuTypeValue = EcuType.Single;
            prj.Input.ECUEXs = new[] { Input("Ecu1.arxml") };
            prj.Input.DisplayFiles = new[] { Input("Ecu1.arxml") };
            prj.Input.ECUEXsToCreate = new[] { "Ecu1" };
            prj.References.DvWs = "./Config/Developer/" + name + ".dcf";
            prj.Additional.CreateStartmenuEntries = false;
            return prj;
        }
    }
}
