/*
 * Parses project XML with external resolution turned off and checks that the root, every required
 * section and the required environment and folder entries exist. Only after all checks pass does
 * it write into Project.Instance, so a refused file leaves the model unchanged. Values are written
 * in a fixed order because the settings window reacts to each change. Input files, references and
 * the splitter section are read by helpers, and relative paths are resolved against the project
 * folder when there is one. Optional elements that are missing read as empty strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Forms.MultiConfig.LegacyModel;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Serialize
{
    /// <summary>
    /// Reads a project file, as Serializer and SerializerExisting write it, into the project
    /// model. The model keeps its objects, so the settings window hears every value through the
    /// model's events. A file that lacks a section, or whose environment or folders section is
    /// incomplete, is refused and ErrorMessage says why.
    /// </summary>
    public static class DeSerializer
    {
        /// <summary>
        /// Shared by all loads: Read clears it and Refuse sets it, so it reflects only the most
        /// recent call.
        /// </summary>
        private static string mErrorMessage;

        /// <summary>
        /// Why the last load was refused; null after a load that succeeded.
        /// </summary>
        public static string ErrorMessage
        {
            get { return mErrorMessage; }
        }

        /// <summary>
        /// Loads a project file. The project folder is the file's folder. Unless silent, a refusal
        /// is shown to the user.
        /// </summary>
        public static bool Load(string file, bool silent)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities are not fetched while loading.
            doc.XmlResolver = null;
            try
            {
                doc.Load(file);
            }
            catch (Exception ex)
            {
                // A parse error is refused with the parser's own message appended to the resource
                // text.
                return Refuse(Resources.MSG_ERR_INVALID_FILE + ex.Message, silent);
            }
            // The path is made full first, so a bare file name such as prj.dpa still gives an
            // absolute project folder instead of an empty one.
            return Read(doc, Path.GetDirectoryName(Path.GetFullPath(file)), false, silent);
        }

        /// <summary>
        /// Loads project XML such as the defaults a new project starts from; the project folder
        /// stays as it is.
        /// </summary>
        public static bool LoadXml(string xml, bool isDefault)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                doc.LoadXml(xml);
            }
            catch (Exception ex)
            {
                // isDefault doubles as the silent flag, so only XML that is not default shows a
                // message box.
                return Refuse(Resources.MSG_ERR_INVALID_FILE + ex.Message, isDefault);
            }
            // A null folder keeps ProjectFolder as it is and leaves relative paths unresolved.
            return Read(doc, null, isDefault, isDefault);
        }

        /// <summary>
        /// Always returns false, so callers can return its result directly.
        /// </summary>
        private static bool Refuse(string message, bool silent)
        {
            mErrorMessage = message;
            if (!silent)
            {
                MessageBox.Show(message, Resources.MSG_ERR_CAPTION_LOAD, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return false;
        }

        private static bool Read(XmlDocument doc, string prjFolder, bool isDefault, bool silent)
        {
            mErrorMessage = null;
            XmlNode root = doc.SelectSingleNode(Resources.XPATH_ROOT);
            if (root == null)
            {
                return Refuse(Resources.MSG_ERR_FILE_INVALID, silent);
            }

            // Each row pairs a section's path below the root with the message used when that
            // section is missing. The first missing section in this order decides the message.
            string[,] sections = {
                { Resources.XPATH_GENERAL, Resources.MSG_ERR_NO_GEN_SEC },
                { Resources.XPATH_ENV, Resources.MSG_ERR_NO_ENV_SEC },
                { Resources.XPATH_CUR_FOLDERS, Resources.MSG_ERR_NO_FOLDER_SEC },
                { Resources.XPATH_TOOLS, Resources.MSG_ERR_NO_TOOLS_SEC },
                { Resources.XPATH_INPUT, Resources.MSG_ERR_NO_INPUT_SEC },
                { Resources.XPATH_REFERENCES, Resources.MSG_ERR_NO_REFS_SEC } };
            for (int i = 0; i < sections.GetLength(0); i++)
            {
                if (doc.SelectSingleNode(Resources.XPATH_ROOT + sections[i, 0]) == null)
                {
                    return Refuse(sections[i, 1], silent);
                }
            }

            XmlNode env = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_ENV);
            // Any missing platform, compiler or derivative entry refuses the file. env is not null
            // here because the section check above passed.
            if (new[] { Resources.XPATH_CUR_PLATFORM, Resources.XPATH_CUR_COMPILER, Resources.XPATH_CUR_DERIVATIVE }.Any(n => env.SelectSingleNode(n) == null))
            {
                return Refuse(Resources.MSG_ERR_ENV_INCOMPLETE, silent);
            }
            XmlNode folders = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_CUR_FOLDERS);
            if (new[] { Resources.XPATH_CUR_ECUC, Resources.XPATH_CUR_GENDATA, Resources.XPATH_CUR_SOURCE, Resources.XPATH_CUR_LOGS, Resources.XPATH_CUR_SIP }.Any(n => folders.SelectSingleNode(n) == null))
            {
                return Refuse(Resources.MSG_ERR_FOLDER_INCOMPLETE, silent);
            }
            XmlNode general = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_GENERAL);
            // Defaults may have an empty name; a real project file may not.
            if (!isDefault && string.IsNullOrEmpty(Text(general, Resources.GENERAL_PRJ_NAME)))
            {
                return Refuse(Resources.MSG_ERR_PRJ_NAME, silent);
            }

            IDataModel prj = Project.Instance;
            // A missing version attribute sets Version to null instead of keeping the previous
            // value.
            XmlAttribute version = root.Attributes[Resources.ATTR_ROOT_VERSION];
            prj.Version = version != null ? version.Value : null;
            if (prjFolder != null)
            {
                prj.Additional.ProjectFolder = prjFolder;
            }

            // The SIP comes before the environment: in Edit, choosing the SIP in the settings
            // window refills the platform lists and clears their texts.
            prj.Folders.SIP = Text(folders, Resources.XPATH_CUR_SIP);
            prj.Environment.Controller = Text(env, Resources.XPATH_CUR_PLATFORM);
            prj.Environment.Compiler = Text(env, Resources.XPATH_CUR_COMPILER);
            prj.Environment.Derivative = Text(env, Resources.XPATH_CUR_DERIVATIVE);
            // Written by presence alone.
            prj.Environment.ConsiderSIPAsFBL = env.SelectSingleNode(Resources.CONSIDER_SIP_AS_FBL) != null;

            prj.Folders.ECUC = Text(folders, Resources.XPATH_CUR_ECUC);
            string genData = Text(folders, Resources.XPATH_CUR_GENDATA);
            prj.Folders.GenDataInitial = genData;
            // A path containing a character such as '<' is flagged invalid, but the raw text is
            // still stored in GenData and GenDataInitial.
            prj.Folders.GenDataInvalid = genData.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
            prj.Folders.GenData = genData;
            prj.Folders.Source = Text(folders, Resources.XPATH_CUR_SOURCE);
            prj.Folders.SrvComps = Text(folders, Resources.XPATH_CUR_SRVCOMP);
            prj.Folders.Logs = Text(folders, Resources.XPATH_CUR_LOGS);
            prj.Folders.StartMenuFolder = Text(folders, Resources.XPATH_CUR_STARTMENU);
            // Loading defaults leaves CreateStartmenuEntries as it is.
            if (!isDefault)
            {
                // A project has start menu entries when the file names their folder.
                prj.Additional.CreateStartmenuEntries = prj.Folders.StartMenuFolder.Length > 0;
            }

            // Not null, since the section check above passed; missing tool entries read as empty
            // strings.
            XmlNode tools = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_TOOLS);
            prj.Tools.DEV = Text(tools, Resources.TOOLS_DEV);
            prj.Tools.CFG = Text(tools, Resources.TOOLS_CFG);
            prj.Tools.GENy = Text(tools, Resources.TOOLS_GENY);

            // The general section comes after the folders: the settings window derives default
            // paths from the name and the ECUC folder.
            prj.General.Name = Text(general, Resources.GENERAL_PRJ_NAME);
            prj.General.Version = Text(general, Resources.GENERAL_PRJ_VERSION);
            prj.General.Author = Text(general, Resources.GENERAL_PRJ_AUTHOR);
            prj.General.Description = Text(general, Resources.GENERAL_PRJ_DESCRIPTION);

            // These helpers rely on the input and references sections, which the check above
            // guarantees exist.
            ReadInput(doc, prj, prjFolder);
            ReadReferences(doc, prj, prjFolder);
            ReadSplitter(doc, prj);

            // Stored as the raw node; null when the root has no ToolSettings child.
            XmlNode toolSettings = root.SelectSingleNode("ToolSettings");
            prj.Cfg5ProjectFileEntries.ToolSettings = toolSettings;
            return true;
        }

        private static void ReadInput(XmlDocument doc, IDataModel prj, string prjFolder)
        {
            XmlNode input = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_INPUT);
            // Display is optional, unlike the input section, and everything read from it is
            // skipped when it is absent.
            XmlNode display = doc.SelectSingleNode(Resources.XPATH_ROOT + "/Display");

            // The ECU type comes first: in the settings window, switching it clears the input
            // files and the definition file.
            string mecu = Text(input, Resources.INPUT_MECU);
            string imc = Text(input, Resources.INPUT_IMC);
            // The definition file wins: when both are written, the type is MultiEcu and Imc is not
            // set.
            prj.Input.EcuTypeValue = mecu.Length > 0 ? EcuType.MultiEcu : imc.Length > 0 ? EcuType.MulitConfig : EcuType.Single;
            if (mecu.Length > 0)
                prj.Input.Mecu = Resolve(prjFolder, mecu);
            else if (imc.Length > 0)
                prj.Input.Imc = Resolve(prjFolder, imc);

            List<string> ecuExs = new List<string>();
            foreach (string ecuEx in Texts(input, Resources.INPUT_ECUEX))
            {
                string path = Resolve(prjFolder, ecuEx);
                // A file with the FrTp extract extension is kept apart from ECUEXs. If there are
                // several, the last one wins.
                if (path.EndsWith(SettingsPanels.Resources.FILE_EXTENSION_FRTP_EXTRACT, StringComparison.OrdinalIgnoreCase))
                    prj.Input.GeneratedExtractsFrTp = path;
                else
                    ecuExs.Add(path);
            }
            prj.Input.ECUEXs = ecuExs.ToArray();
            // Instance names are taken as written, without path resolution.
            prj.Input.ECUEXsToCreate = Texts(input, Resources.INPUT_ECUINST).ToArray();

            // A flag read from presence alone.
            prj.Additional.OrderExtractsForGeneratingIdentities = input.SelectSingleNode(Resources.ORDER_EXTRACTS_FOR_MULTIPLE_IDENTITY_CREATION) != null;

            // An unknown or missing mode leaves PackageImportMode unchanged.
            string pkgMode = Text(input, Resources.INPUT_PKG_MODE);
            if (pkgMode == Resources.INPUT_PKG_MODE_VALUE_IMPORT_FROM_FILE)
                prj.Input.PackageImportMode = Properties.Resources.ASR_PKG_IMPORT_VAL_IMPORT_FILE;
            else if (pkgMode == Resources.INPUT_PKG_MODE_VALUE_DEFAULT_PKGS)
                prj.Input.PackageImportMode = Properties.Resources.ASR_PKG_IMPORT_VAL_DEFAULT_PKG;

            if (display != null)
            {
                List<XmlNode> files = display.SelectNodes(Resources.INPUT_FILE).Cast<XmlNode>().ToList();
                // Files are sorted by their order attribute, and a missing or non-numeric order
                // counts as 0. OrderBy is stable, so ties keep document order, e.g. orders 2,
                // none, 1 give none, 1, 2.
                prj.Input.DisplayFiles = files.OrderBy(f => Order(f)).Select(f => Resolve(prjFolder, f.InnerText)).ToArray();

                string tmpSys = Text(display, Resources.INPUT_FILE_TMP_SYS);
                string tmpEcuEx = Text(display, Resources.INPUT_FILE_TMP_ECUEX);
                // Set only when written: a temporary system description hands the displayed files
                // to the input panel once more.
                if (tmpSys.Length > 0)
                    prj.Input.TempSysDesc = Resolve(prjFolder, tmpSys);
                if (tmpEcuEx.Length > 0)
                    prj.Input.TempECUEX = Resolve(prjFolder, tmpEcuEx);

                XmlNode legacy = display.SelectSingleNode(Resources.INPUT_DISPLAY_LEGACY_FILE_ASSIGNMENT);
                if (legacy != null)
                {
                    // The legacy model is reset only when the file has an assignment; without one,
                    // the identities already in it remain.
                    LegacyModel.Instance.Reset();
                    foreach (XmlNode fileSet in legacy.SelectNodes(Resources.INPUT_DISPLAY_FILE_ASSIGNMENT_FILE_SET))
                    {
                        // Each file set becomes one identity named by its id attribute.
                        LegacyIdentity identity = LegacyModel.Instance.AddIdentity(fileSet.Attributes[Resources.INPUT_DISPLAY_FILE_ASSIGNMENT_FILE_SET_ATTRIBUTE_ID].Value);
                        foreach (XmlNode file in fileSet.SelectNodes(Resources.INPUT_FILE).Cast<XmlNode>().OrderBy(f => Order(f)))
                        {
                            // Legacy file paths are added as written, not resolved against the
                            // project folder.
                            identity.AddFile(file.InnerText);
                        }
                    }
                    prj.Input.LegacyAssignmentLoaded = true;
                }
            }
        }

        private static void ReadReferences(XmlDocument doc, IDataModel prj, string prjFolder)
        {
            XmlNode refs = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_REFERENCES);
            string dvws = Text(refs, Resources.REF_DVWS);
            prj.References.DvWs = dvws;
            prj.References.DvWsInvalid = dvws.IndexOfAny(Path.GetInvalidPathChars()) >= 0;
            // The extension is kept only for a usable path, e.g. Ws/Prj.dpa gives .dpa; an empty
            // or invalid path gives null.
            prj.References.DPAFileWsExtension = dvws.Length > 0 && !prj.References.DvWsInvalid ? Path.GetExtension(dvws) : null;
            // The existence check uses the resolved path, so a relative workspace is looked up
            // under the project folder.
            prj.Additional.DaVinciWorkspaceExists = dvws.Length > 0 && !prj.References.DvWsInvalid && File.Exists(Resolve(prjFolder, dvws));
            // Everything else below References belongs to other tools and is written back as read.
            prj.Cfg5ProjectFileEntries.ReferencesSubNodes = refs.ChildNodes.Cast<XmlNode>()
                .Where(n => n.NodeType == XmlNodeType.Element && n.Name != Resources.REF_DVWS).ToArray();
        }

        private static void ReadSplitter(XmlDocument doc, IDataModel prj)
        {
            XmlNode split = doc.SelectSingleNode(Resources.XPATH_ROOT + "/" + Resources.SPLIT_ROOT);
            prj.Additional.IsSplittedConfig = split != null;
            Dictionary<string, string[]> map = new Dictionary<string, string[]>();
            if (split != null)
            {
                prj.Additional.SplitterMaster = Text(split, Resources.SPLIT_MASTER);
                foreach (XmlNode file in split.SelectNodes(Resources.SPLIT_FILE))
                {
                    // Maps each split file to its module names. A repeated file attribute
                    // overwrites the earlier entry.
                    map[file.Attributes[Resources.SPLIT_FILE_ATTR_FILE].Value] = file.SelectNodes(Resources.SPLIT_MODULE).Cast<XmlNode>()
                        .Select(m => m.Attributes[Resources.SPLIT_MODULE_ATTR_NAME].Value).ToArray();
                }
            }
            // The map is always replaced, so a file without a splitter section clears any earlier
            // map, while SplitterMaster is written only when the section exists.
            prj.Additional.SplittedFileMap = map;
        }

        private static string Text(XmlNode parent, string name)
        {
            // A missing node reads as an empty string, never null, so callers can use Length
            // directly.
            XmlNode node = parent.SelectSingleNode(name);
            return node != null ? node.InnerText : string.Empty;
        }

        private static List<string> Texts(XmlNode parent, string name)
        {
            // Gives an empty list when no node matches.
            return parent.SelectNodes(name).Cast<XmlNode>().Select(n => n.InnerText).ToList();
        }

        private static int Order(XmlNode file)
        {
            XmlAttribute order = file.Attributes[Resources.INPUT_FILE_ORDER];
            int value;
            // For example, order="2" gives 2, while order="x" or no attribute gives 0.
            return order != null && int.TryParse(order.Value, out value) ? value : 0;
        }

        /// <summary>
        /// A relative path in the file is relative to the project folder.
        /// </summary>
        private static string Resolve(string prjFolder, string path)
        {
            // Without a project folder the path is returned as written.
            return prjFolder != null ? Helper.ResolvePath(prjFolder, path) : path;
        }
    }
}
