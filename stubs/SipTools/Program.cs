// Stand-in for the command-line tools of a Software Integration Package (SIP), for the shared tools
// (ECU extract generator and converter, ECUC splitter, SIP merger) and for the machine setup an
// installation would leave. One program answers by the name it is started under: the setup copies
// it under each tool's file name. Each tool reads the arguments the assistant builds, writes the
// files the assistant then reads, derived from its inputs, prints tagged lines ([warning], [error],
// [fatal error]) and returns 0 on success. An input file that contains the text "[stub:error]" or
// "[stub:fatal]" makes a tool report an error or a fatal error, so failing runs can be tried.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Win32;

namespace Stubs.SipTools
{
    internal static class Program
    {
        private static readonly string[] ValueOptions = { "-p", "-o", "-l", "-mecu", "-imc", "-w", "-c", "-i", "-a", "-m" };
        private const string ASR3_NAMESPACE = "http://autosar.org/3.2.1";

        private static int Main(string[] args)
        {
            string name = Path.GetFileNameWithoutExtension(System.Reflection.Assembly.GetEntryAssembly().Location);
            Dictionary<string, string> options = new Dictionary<string, string>();
            List<string> files = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (ValueOptions.Contains(args[i]) && i + 1 < args.Length && !args[i + 1].StartsWith("-"))
                    options[args[i]] = args[++i];
                else if (args[i].StartsWith("-"))
                    options[args[i]] = null;
                else if (args[i] != "[" && args[i] != "]")
                    files.Add(args[i].Trim('[', ']'));
            }

            if (name == "SipTools")
                return Setup.Run(args);
            // The converter's second argument is the file it writes.
            if (name == "DVEcuExCvt" && files.Count == 2)
            {
                options["-o"] = files[1];
                files.RemoveAt(1);
            }

            try
            {
                Console.WriteLine("[info] " + name + " " + string.Join(" ", args));
                foreach (string file in files)
                {
                    if (!File.Exists(file))
                        return Fail("input file not found: " + file);
                }
                foreach (string file in files.Concat(options.Values.Where(v => v != null && File.Exists(v))))
                {
                    if (File.ReadAllText(file).Contains("[stub:fatal]"))
                    {
                        Console.WriteLine("[fatal error] the input asks for a fatal error: " + file);
                        // The caller reads the output asynchronously: give it time before exiting.
                        Console.Out.Flush();
                        System.Threading.Thread.Sleep(1000);
                        return 2;
                    }
                    if (File.ReadAllText(file).Contains("[stub:error]"))
                        return Fail("the input asks for an error: " + file);
                }

                switch (name)
                {
                    case "CsAsrInitialEcuC": return Initial(options, files);
                    case "CsAsrDbUpdate": return Update(options, files);
                    case "Dbc2SysDesc": return Dbc2SysDesc(options, files);
                    case "Appl2Fbl": return Appl2Fbl(files);
                    case "SystemDescriptionProcessor":
                    case "MecuOverlayUpdater": return Stamp(name, files);
                    case "PackageMerger": return MergeSips();
                    case "DVEcuExGen": return EcuExGen(options, files);
                    case "DVEcuExCvt": return EcuExCvt(options, files);
                    case "EcucSplit": return EcucSplit(files);
                    default: return Record(args);
                }
            }
            catch (Exception ex)
            {
                return Fail(ex.Message);
            }
        }

        private static int Fail(string message)
        {
            Console.WriteLine("[error] " + message);
            return 1;
        }

        /// <summary>
        /// Creates the project's ECU configuration from its extracts: name.ecuc.arxml lists the
        /// ECU instances of the inputs, name.ecuc.vdsxml is the configurator's project file.
        /// </summary>
        private static int Initial(Dictionary<string, string> options, List<string> files)
        {
            string output = Value(options, "-o");
            string name = Value(options, "-p") ?? Path.GetFileNameWithoutExtension(Value(options, "-mecu") ?? Value(options, "-imc") ?? "Project");
            if (output == null || (files.Count == 0 && !options.ContainsKey("-mecu") && !options.ContainsKey("-imc")))
                return Fail("usage: -p name -o folder -l log extract...");
            List<string> inputs = new List<string>(files);
            if (options.ContainsKey("-mecu")) inputs.Add(Value(options, "-mecu"));
            if (options.ContainsKey("-imc")) inputs.Add(Value(options, "-imc"));

            Directory.CreateDirectory(output);
            XmlDocument ecuc = new XmlDocument();
            XmlElement root = ecuc.CreateElement("ECUC-CONFIGURATION");
            root.SetAttribute("project", name);
            ecuc.AppendChild(root);
            foreach (string input in inputs)
            {
                XmlElement source = ecuc.CreateElement("SOURCE");
                source.SetAttribute("file", Path.GetFullPath(input));
                foreach (string ecu in EcuInstances(input))
                    source.AppendChild(ecuc.CreateElement("ECU-INSTANCE")).InnerText = ecu;
                root.AppendChild(source);
            }
            ecuc.Save(Path.Combine(output, name + ".ecuc.arxml"));
            File.WriteAllText(Path.Combine(output, name + ".ecuc.vdsxml"), "<Project name=\"" + name + "\" ecuc=\"" + name + ".ecuc.arxml\"/>");
            WriteLog(Value(options, "-l"), "initial configuration of " + name + " from " + string.Join(", ", inputs));
            Console.WriteLine("[info] created " + Path.Combine(output, name + ".ecuc.arxml"));
            return 0;
        }

        /// <summary>
        /// Updates the ECU configuration beside the configurator project (-w) from the extracts.
        /// </summary>
        private static int Update(Dictionary<string, string> options, List<string> files)
        {
            string work = Value(options, "-w");
            if (work == null || !File.Exists(work))
                return Fail("configurator project not found: " + work);
            string ecucFile = Path.Combine(Path.GetDirectoryName(work), Path.GetFileName(work).Replace(".ecuc.vdsxml", ".ecuc.arxml"));
            XmlDocument ecuc = new XmlDocument();
            ecuc.Load(ecucFile);
            XmlElement update = ecuc.CreateElement("UPDATE");
            update.SetAttribute("files", string.Join(";", files.Select(Path.GetFullPath)));
            ecuc.DocumentElement.AppendChild(update);
            ecuc.Save(ecucFile);
            WriteLog(Value(options, "-l"), "updated " + ecucFile);
            Console.WriteLine("[info] updated " + ecucFile);
            return 0;
        }

        /// <summary>
        /// Converts legacy files into name_SystemDescr.arxml with every ECU instance the DBC files
        /// name (their BU_ line), and with -e one name_SystemDescr_ECU.arxml a instance.
        /// </summary>
        private static int Dbc2SysDesc(Dictionary<string, string> options, List<string> files)
        {
            string output = Value(options, "-o");
            if (output == null || files.Count == 0)
                return Fail("usage: -o folder [-p name] [-e] [-a version] file...");
            string name = Value(options, "-p") ?? Path.GetFileNameWithoutExtension(files[0]);
            List<string> ecus = new List<string>();
            foreach (string file in files)
            {
                Match bu = Regex.Match(File.ReadAllText(file), @"^BU_\s*:(.*)$", RegexOptions.Multiline);
                if (bu.Success)
                    ecus.AddRange(bu.Groups[1].Value.Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries));
            }
            if (ecus.Count == 0)
                ecus.Add(Path.GetFileNameWithoutExtension(files[0]));
            ecus = ecus.Distinct().ToList();

            Directory.CreateDirectory(output);
            WriteSystemDescription(Path.Combine(output, name + "_SystemDescr.arxml"), ecus, Value(options, "-a"));
            if (options.ContainsKey("-e"))
            {
                foreach (string ecu in ecus)
                    WriteSystemDescription(Path.Combine(output, name + "_SystemDescr_" + ecu + ".arxml"), new List<string> { ecu }, Value(options, "-a"));
            }
            return 0;
        }

        /// <summary>
        /// Writes the bootloader's DBC extract beside each application extract.
        /// </summary>
        private static int Appl2Fbl(List<string> files)
        {
            foreach (string file in files)
            {
                string fbl = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), Path.GetFileNameWithoutExtension(file) + "_FBL.dbc");
                File.WriteAllText(fbl, "VERSION \"\"\nBU_: " + string.Join(" ", EcuInstances(file)) + "\n");
                Console.WriteLine("[info] created " + fbl);
            }
            return 0;
        }

        /// <summary>
        /// Any other tool, such as the Developer tool or a configurator the launcher starts,
        /// records how it was called in a file beside itself: name.calls.txt.
        /// </summary>
        private static int Record(string[] args)
        {
            string self = System.Reflection.Assembly.GetEntryAssembly().Location;
            File.AppendAllText(self + ".calls.txt", string.Join(" ", args.Select(a => a.Contains(" ") ? "\"" + a + "\"" : a)) + Environment.NewLine);
            return 0;
        }

        /// <summary>
        /// The ECU extract generator, which also merges extracts: writes the extract (-a) with the
        /// ECU instance that -m names first, or without -m with every ECU instance of the inputs.
        /// </summary>
        private static int EcuExGen(Dictionary<string, string> options, List<string> files)
        {
            string output = Value(options, "-a");
            if (output == null || files.Count == 0)
                return Fail("usage: file... -a extract [-m ecu] [-o folder] [-l log]");
            List<string> ecus = files.SelectMany(EcuInstances).Distinct().ToList();
            string ecu = Value(options, "-m");
            if (ecu != null)
            {
                ecu = ecu.Split(' ')[0];
                if (!ecus.Contains(ecu))
                    return Fail("no ECU instance " + ecu + " in the inputs");
                ecus = new List<string> { ecu };
            }
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(output)));
            WriteSystemDescription(output, ecus, null);
            WriteLog(Value(options, "-l"), "extract " + output + " from " + string.Join(", ", files));
            Console.WriteLine("[info] created " + output);
            return 0;
        }

        /// <summary>
        /// The ECU extract converter: writes the extract's elements under the AUTOSAR 3 schema
        /// namespace to the output (-o). No other part of the schema is converted.
        /// </summary>
        private static int EcuExCvt(Dictionary<string, string> options, List<string> files)
        {
            string output = Value(options, "-o");
            if (output == null || files.Count != 1)
                return Fail("usage: input output");
            XDocument extract = XDocument.Load(files[0]);
            extract.Descendants().Attributes().Where(a => a.IsNamespaceDeclaration).Remove();
            foreach (XElement element in extract.Descendants())
                element.Name = XName.Get(element.Name.LocalName, ASR3_NAMESPACE);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(output)));
            extract.Save(output);
            Console.WriteLine("[info] created " + output);
            return 0;
        }

        /// <summary>
        /// The ECUC splitter: writes each ECUC-MODULE-CONFIGURATION-VALUES of the ECUC file as
        /// name_MODULE_ecuc.arxml and the rest as name_ecuc.arxml beside it, name being the file's
        /// name up to its first dot. A configurator project (.vdsxml) stands for the ECUC file it
        /// names, or else the one of its own name.
        /// </summary>
        private static int EcucSplit(List<string> files)
        {
            if (files.Count != 1)
                return Fail("usage: ecuc-file");
            string ecucFile = Path.GetFullPath(files[0]);
            if (ecucFile.EndsWith(".vdsxml", StringComparison.OrdinalIgnoreCase))
            {
                XmlDocument project = new XmlDocument();
                project.Load(ecucFile);
                string named = project.DocumentElement.GetAttribute("ecuc");
                ecucFile = Path.Combine(Path.GetDirectoryName(ecucFile), named != "" ? named : Path.ChangeExtension(Path.GetFileName(ecucFile), ".arxml"));
            }
            string prefix = Path.Combine(Path.GetDirectoryName(ecucFile), Path.GetFileName(ecucFile).Split('.')[0]);
            XmlDocument ecuc = new XmlDocument();
            ecuc.Load(ecucFile);
            foreach (XmlNode module in ecuc.SelectNodes("//*[local-name()='ECUC-MODULE-CONFIGURATION-VALUES']").Cast<XmlNode>().ToList())
            {
                // The module with its enclosing elements and their short names.
                XmlDocument part = new XmlDocument();
                XmlNode target = part;
                foreach (XmlNode ancestor in module.SelectNodes("ancestor::*"))
                {
                    target = target.AppendChild(part.ImportNode(ancestor, false));
                    XmlNode shortName = ancestor.SelectSingleNode("*[local-name()='SHORT-NAME']");
                    if (shortName != null)
                        target.AppendChild(part.ImportNode(shortName, true));
                }
                target.AppendChild(part.ImportNode(module, true));
                string file = prefix + "_" + module.SelectSingleNode("*[local-name()='SHORT-NAME']").InnerText + "_ecuc.arxml";
                part.Save(file);
                module.ParentNode.RemoveChild(module);
                Console.WriteLine("[info] created " + file);
            }
            ecuc.Save(prefix + "_ecuc.arxml");
            return 0;
        }

        /// <summary>
        /// The SIP merger: merges the registered SIPs into a new folder beside the first one, a
        /// later SIP's files replacing an earlier one's, and registers it as MergedSIP1, 2, ...
        /// </summary>
        private static int MergeSips()
        {
            using (RegistryKey sips = Registry.LocalMachine.CreateSubKey(Setup.SIPS_KEY))
            {
                string[] names = sips.GetSubKeyNames();
                string[] paths = names.Select(n => (string)sips.OpenSubKey(n).GetValue("Path")).Where(Directory.Exists)
                    .Select(p => p.TrimEnd(Path.DirectorySeparatorChar)).ToArray();
                if (paths.Length == 0)
                    return Fail("no SIP is registered");
                int number = 1;
                while (names.Contains("MergedSIP" + number, StringComparer.OrdinalIgnoreCase))
                    number++;
                string merged = Path.Combine(Path.GetDirectoryName(paths[0]), "MergedSIP" + number);
                foreach (string sip in paths)
                {
                    foreach (string file in Directory.GetFiles(sip, "*", SearchOption.AllDirectories))
                    {
                        string target = Path.Combine(merged, file.Substring(sip.Length + 1));
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        File.Copy(file, target, true);
                    }
                }
                sips.CreateSubKey("MergedSIP" + number).SetValue("Path", merged);
                Console.WriteLine("[info] merged " + string.Join(", ", paths) + " into " + merged);
            }
            return 0;
        }

        /// <summary>
        /// Marks each file as processed by the tool.
        /// </summary>
        private static int Stamp(string name, List<string> files)
        {
            foreach (string file in files)
            {
                File.AppendAllText(file, Environment.NewLine + "<!-- processed by " + name + " -->" + Environment.NewLine);
                Console.WriteLine("[info] processed " + file);
            }
            return 0;
        }

        private static void WriteSystemDescription(string file, List<string> ecus, string asrVersion)
        {
            string ns = asrVersion != null && asrVersion.StartsWith("3") ? ASR3_NAMESPACE : "http://autosar.org/schema/r4.0";
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("AUTOSAR", ns);
            doc.AppendChild(root);
            XmlElement elements = (XmlElement)root.AppendChild(doc.CreateElement("AR-PACKAGES", ns)).AppendChild(doc.CreateElement("AR-PACKAGE", ns)).AppendChild(doc.CreateElement("ELEMENTS", ns));
            foreach (string ecu in ecus)
                elements.AppendChild(doc.CreateElement("ECU-INSTANCE", ns)).AppendChild(doc.CreateElement("SHORT-NAME", ns)).InnerText = ecu;
            doc.Save(file);
        }

        private static IEnumerable<string> EcuInstances(string file)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(file);
                return doc.SelectNodes("//*[local-name()='ECU-INSTANCE']/*[local-name()='SHORT-NAME']").Cast<XmlNode>().Select(n => n.InnerText).ToList();
            }
            catch (XmlException)
            {
                return new string[0];
            }
        }

        private static void WriteLog(string log, string text)
        {
            if (log != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(log)));
                File.AppendAllText(log, DateTime.Now.ToString("s") + " " + text + Environment.NewLine);
            }
        }

        private static string Value(Dictionary<string, string> options, string key)
        {
            string value;
            return options.TryGetValue(key, out value) ? value : null;
        }
    }
}
