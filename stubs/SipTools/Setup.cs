// Part of the SIP tools stand-in: lays out on this machine what an installation would leave
// for the assistant: a SIP folder with its tools, a Developer tool installation, the shared tools
// (ECU extract generator and converter, ECUC splitter, SIP merger, installation manager), their registry entries in Mono's
// registry, the .dpa file association that RegisterDPA.exe would write, and two sample input files.
using System;
using System.IO;
using Microsoft.Win32;

namespace Stubs.SipTools
{
    public static class Setup
    {
        /// <summary>The registry key below HKLM that holds one subkey a registered SIP.</summary>
        internal const string SIPS_KEY = @"SOFTWARE\Vector\DaVinci\SIPs";
        private const string DEV_CLSID = "{5C1B4A2E-7D3F-4E8A-9B61-2F0C8D7E4A13}";

        /// <summary>
        /// setup folder assistant.exe developer.dll
        /// </summary>
        public static int Run(string[] args)
        {
            if (args.Length < 4 || args[0] != "setup")
            {
                Console.WriteLine("usage: SipTools.exe setup <folder> <DVProjectAssistant.exe> <DeveloperTool.dll>");
                return 2;
            }
            string root = Path.GetFullPath(args[1]);
            string assistant = Path.GetFullPath(args[2]);
            string self = typeof(Setup).Assembly.Location;

            // The SIP: its targets, its version and its tools below Generators.
            string sip = Path.Combine(root, "SIP");
            string components = Path.Combine(sip, "Generators", "Components");
            Directory.CreateDirectory(components);
            File.WriteAllText(Path.Combine(components, "SupportedTargets.xml"),
                "<platforms>\n  <platform name=\"Tricore\">\n    <compilers><compiler name=\"Tasking\"/><compiler name=\"HighTec\"/></compilers>\n" +
                "    <derivatives><derivative name=\"TC277\"/><derivative name=\"TC397\"/></derivatives>\n  </platform>\n" +
                "  <platform name=\"RH850\">\n    <compilers><compiler name=\"GreenHills\"/></compilers>\n    <derivatives><derivative name=\"F1KM\"/></derivatives>\n  </platform>\n</platforms>\n");
            File.WriteAllText(Path.Combine(components, "version.info"), "Sip=4.2.1\nSlp=MSR SELROZO\nCbd=CBD0000001\nRelease=R4\nFBL=false\nTelbevo=false\nEvlelix=false\n");
            Copy(self, Path.Combine(sip, "Generators", "GenTool_CsAsrInitialEcuC", "CsAsrInitialEcuC.exe"));
            Copy(self, Path.Combine(sip, "Generators", "GenTool_CsAsrDbUpdate", "CsAsrDbUpdate.exe"));
            Copy(self, Path.Combine(components, "GenTool_CsAsrLegacyDb2SystemDescr", "Dbc2SysDesc.exe"));
            Copy(self, Path.Combine(sip, "Generators", "GenTool_Appl2Fbl", "Appl2Fbl.exe"));
            Copy(self, Path.Combine(sip, "Generators", "GenTool_SystemDescriptionProcessor", "SystemDescriptionProcessor.exe"));
            Copy(self, Path.Combine(sip, "Generators", "GenTool_MecuOverlayUpdater", "MecuOverlayUpdater.exe"));

            // The Developer tool, with its DLL interface beside it. The assistant looks for it in
            // "Bin" and in "bin", which are one folder on Windows only.
            string developer = Path.Combine(root, "Developer");
            string devExe = Path.Combine(developer, "Bin", "DaVinciDEV.exe");
            foreach (string bin in new[] { "Bin", "bin" })
            {
                Copy(self, Path.Combine(developer, bin, "DaVinciDEV.exe"));
                Copy(Path.GetFullPath(args[3]), Path.Combine(developer, bin, "DVDevApp.dll"));
            }

            // The shared tools below the common program files folder, which the assistant takes
            // from the CommonProgramFiles variable off Windows: the ECU extract generator with the
            // converter beside it, the ECUC splitter, the SIP merger and the Developer installation
            // manager, which records how it is called.
            string common = Path.Combine(root, "CommonFiles", "Vector", "DaVinci");
            Copy(self, Path.Combine(common, "ProjectAssistant", "DVEcuExGen", "DVEcuExGen.exe"));
            Copy(self, Path.Combine(common, "ProjectAssistant", "DVEcuExGen", "DVEcuExCvt.exe"));
            Copy(self, Path.Combine(common, "ProjectAssistant", "EcucSplit.exe"));
            Copy(self, Path.Combine(common, "PackageMerger", "PackageMerger.exe"));
            Copy(self, Path.Combine(common, "ProjectAssistant", "DVInstallationManager.exe"));

            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Vector\DaVinci", "InstallPath", developer);
            Registry.SetValue(@"HKEY_CLASSES_ROOT\DaVinciDEV30.Application\CLSID", "", DEV_CLSID);
            Registry.SetValue(@"HKEY_CLASSES_ROOT\CLSID\" + DEV_CLSID + @"\LocalServer32", "", devExe);
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\" + SIPS_KEY + @"\StubSIP", "Path", sip);

            // The .dpa file association, as RegisterDPA.exe writes it.
            Registry.SetValue(@"HKEY_CLASSES_ROOT\Fabrikam.DVPA\shell\open\command", "", "\"" + assistant + "\" -a -p \"%1\"");
            Registry.SetValue(@"HKEY_CLASSES_ROOT\Fabrikam.DVPA\DefaultIcon", "", assistant + ",0");
            Registry.SetValue(@"HKEY_CLASSES_ROOT\.dpa", "", "Fabrikam.DVPA");

            // Sample inputs: an ECU extract and a CAN database.
            string input = Path.Combine(root, "Input");
            Directory.CreateDirectory(input);
            File.WriteAllText(Path.Combine(input, "Ecu1.arxml"),
                "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<AUTOSAR xmlns=\"http://autosar.org/schema/r4.0\"><AR-PACKAGES><AR-PACKAGE><SHORT-NAME>System</SHORT-NAME><ELEMENTS>\n" +
                "<ECU-INSTANCE><SHORT-NAME>Ecu1</SHORT-NAME></ECU-INSTANCE>\n</ELEMENTS></AR-PACKAGE></AR-PACKAGES></AUTOSAR>\n");
            File.WriteAllText(Path.Combine(input, "Body.dbc"), "VERSION \"\"\nBU_: Ecu1 Gateway\n");

            Console.WriteLine("SIP: " + sip);
            Console.WriteLine("Developer tool: " + devExe);
            Console.WriteLine("Inputs: " + input);
            Console.WriteLine("CommonProgramFiles=" + Path.Combine(root, "CommonFiles"));
            return 0;
        }

        private static void Copy(string source, string target)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(source, target, true);
        }
    }
}
