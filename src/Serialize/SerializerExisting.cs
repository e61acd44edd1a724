/*
 * Writes the current project data model to an XML project file by filling a template taken from
 * the application resources. Save creates a fresh message list, loads the template, then runs the
 * section writers in a fixed order. Each writer reads the shared Project.Instance singleton and
 * either sets text on nodes the template already holds or appends new elements. The document is
 * written to disk only after every writer has finished without an exception. Any exception stops
 * the sequence, is recorded in the message list and makes Save return false, and LogSequence later
 * passes the recorded messages to the logger.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using DVProjectAssistant.Properties;
using DVProjectAssistant.DataModel;
using System.Reflection;

namespace DVProjectAssistant.Serialize
{
    public static class SerializerExisting
    {
        /// <summary>
        /// Messages from the most recent Save; null until Save first runs, which is why LogSequence
        /// checks for null.
        /// </summary>
        private static List<string> mMessages = null;

        public static bool Save(string file)
        {
            try
            {
                // Replaced on every call, so LogSequence only reports errors of the latest Save.
                mMessages = new List<string>();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(Properties.Resources.TemplPrjFile);

                // Several writers look up template nodes with SelectSingleNode and use the result
                // directly, so a template lacking an expected node yields a null reference
                // exception that lands in the catch below.
                SerializeGeneral(doc);
                SerializeEnvironment(doc);
                SerializeFolders(doc);
                SerializeTools(doc);
                SerializeInput(doc);
                SerializeReferences(doc);
                SerializeMisc(doc);
                SerializeSplitter(doc);
                SerializeLegacyECUProject(doc);

                // Because saving comes last, an exception in any writer returns false before the
                // file is touched.
                doc.Save(file);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; callers learn of it only through the false result
                // and LogSequence.
                mMessages.Add(ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The name element is always appended, even when empty, while version, author and
        /// description are appended only when non-empty, all under the template's General node in
        /// that order.
        /// </summary>
        private static void SerializeGeneral(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            // Select the node to serialize
            XmlNode oNodeGeneral = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_GENERAL);

            XmlNode oNodeName = doc.CreateElement(Resources.GENERAL_PRJ_NAME);
            oNodeName.InnerText = data.General.Name;
            oNodeGeneral.AppendChild(oNodeName);

            if (!string.IsNullOrEmpty(data.General.Version))
            {
                // Do not create new node if there is no data for it
                XmlNode oNodeVersion = doc.CreateElement(Resources.GENERAL_PRJ_VERSION);
                oNodeVersion.InnerText = data.General.Version;
                oNodeGeneral.AppendChild(oNodeVersion);
            }

            if (!string.IsNullOrEmpty(data.General.Author))
            {
                // Do not create new node if there is no data for it
                XmlNode oNodeAuthor = doc.CreateElement(Resources.GENERAL_PRJ_AUTHOR);
                oNodeAuthor.InnerText = data.General.Author;
                oNodeGeneral.AppendChild(oNodeAuthor);
            }

            if (!string.IsNullOrEmpty(data.General.Description))
            {
                // Do not create new node if there is no data for it
                XmlNode oNodeDescription = doc.CreateElement(Resources.GENERAL_PRJ_DESCRIPTION);
                oNodeDescription.InnerText = data.General.Description;
                oNodeGeneral.AppendChild(oNodeDescription);
            }
        }

        private static void SerializeEnvironment(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            XmlNode oNodeEnvironment = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_ENV);

            // Unlike General, these nodes already exist in the template and only their text is
            // replaced, so running this twice on one document overwrites rather than duplicates.
            XmlNode oNodePlatform = oNodeEnvironment.SelectSingleNode(Resources.XPATH_CUR_PLATFORM);
            oNodePlatform.InnerText = data.Environment.Controller;

            XmlNode oNodeCompiler = oNodeEnvironment.SelectSingleNode(Resources.XPATH_CUR_COMPILER);
            oNodeCompiler.InnerText = data.Environment.Compiler;

            XmlNode oNodeDerivative = oNodeEnvironment.SelectSingleNode(Resources.XPATH_CUR_DERIVATIVE);
            oNodeDerivative.InnerText = data.Environment.Derivative;
        }

        private static void SerializeFolders(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            XmlNode oNodeFolders = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_CUR_FOLDERS);

            XmlNode oNodeECUC = oNodeFolders.SelectSingleNode(Resources.XPATH_CUR_ECUC);
            oNodeECUC.InnerText = data.Folders.ECUC;

            XmlNode oNodeGenData = oNodeFolders.SelectSingleNode(Resources.XPATH_CUR_GENDATA);

            // When the generated-data folder is flagged invalid, its initial value is written
            // instead of the current one.
            if (!data.Folders.GenDataInvalid)
            {
                oNodeGenData.InnerText = data.Folders.GenData;

            }
            else
            {
                oNodeGenData.InnerText = data.Folders.GenDataInitial;
            }

            XmlNode oNodeSource = oNodeFolders.SelectSingleNode(Resources.XPATH_CUR_SOURCE);
            oNodeSource.InnerText = data.Folders.Source;

            XmlNode oNodeSrvComp = oNodeFolders.SelectSingleNode(Resources.XPATH_CUR_SRVCOMP);
            oNodeSrvComp.InnerText = data.Folders.SrvComps;

            XmlNode oNodeLogs = oNodeFolders.SelectSingleNode(Resources.XPATH_CUR_LOGS);
            oNodeLogs.InnerText = data.Folders.Logs;

            XmlNode oNodeSIP = oNodeFolders.SelectSingleNode(Resources.XPATH_CUR_SIP);
            oNodeSIP.InnerText = data.Folders.SIP;

            XmlNode oNodeMenu = oNodeFolders.SelectSingleNode(Resources.XPATH_CUR_STARTMENU);
            // A null start menu folder is written as an empty string, leaving the node present but
            // empty.
            oNodeMenu.InnerText = string.IsNullOrEmpty(data.Folders.StartMenuFolder) ? string.Empty : data.Folders.StartMenuFolder;
        }

        /// <summary>
        /// Tool elements are optional and appended in the fixed order DEV, CFG, GENy, each only
        /// when its value is non-empty.
        /// </summary>
        private static void SerializeTools(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            XmlNode oNodeTools = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_TOOLS);

            if (!string.IsNullOrEmpty(data.Tools.DEV))
            {
                XmlNode oNodeDEV = doc.CreateElement(Resources.TOOLS_DEV);
                oNodeDEV.InnerText = data.Tools.DEV;
                oNodeTools.AppendChild(oNodeDEV);
            }

            if (!string.IsNullOrEmpty(data.Tools.CFG))
            {
                var devCFG = data.Tools.CFG;
                XmlNode oNodeCFG = doc.CreateElement(Resources.TOOLS_CFG);
                oNodeCFG.InnerText = devCFG;
                oNodeTools.AppendChild(oNodeCFG);
            }

            if (!string.IsNullOrEmpty(data.Tools.GENy))
            {
                var devGENy = data.Tools.GENy;
                XmlNode oNodeGENy = doc.CreateElement(Resources.TOOLS_GENY);
                oNodeGENy.InnerText = devGENy;
                oNodeTools.AppendChild(oNodeGENy);
            }
        }

        private static void SerializeInput(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            XmlNode oNodeInput = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_INPUT);

            XmlNode DisplaysElt = null;
            // The Display element goes under the document root rather than under the Input node
            // found above, and it is added even when there are no display files.
            DisplaysElt = doc.CreateElement("Display");
            doc.DocumentElement.AppendChild(DisplaysElt);

            for (int i = 0; i < data.Input.DisplayFiles.Length; i++)
            {
                XmlNode oNodeDispFile = doc.CreateElement(Resources.INPUT_FILE);
                // Only the file name of each display file is kept; GetTargetFilePath places it
                // under the folder derived from ECUC.
                oNodeDispFile.InnerText = GetTargetFilePath(data.Input.DisplayFiles[i]);

                XmlAttribute orderAttribute = doc.CreateAttribute(Resources.INPUT_FILE_ORDER);
                // The order attribute is the zero-based position in DisplayFiles, e.g. the third
                // file gets order 2.
                orderAttribute.Value = i.ToString();
                oNodeDispFile.Attributes.Append(orderAttribute);

                DisplaysElt.AppendChild(oNodeDispFile);
            }

            // some logic to find mecu files
            string mecuFile = null;
            // The first display file whose extension is .mecu in any letter case wins; e.g. for
            // a.arxml, b.MECU, c.mecu, mecuFile becomes b.MECU and the ECU extract branch below is
            // skipped.
            foreach (string file in data.Input.DisplayFiles)
            {
                if (!string.IsNullOrEmpty(file))
                {
                    string extension = System.IO.Path.GetExtension(file);
                    if (!string.IsNullOrEmpty(extension) && (extension.ToLower().Equals(".mecu")))
                    {
                        mecuFile = file;
                        break;
                    }
                }
            }

            // Without a mecu file the existing ECU extract is written instead, and nothing is
            // added when that is empty too.
            if (string.IsNullOrEmpty(mecuFile))
            {
                if (!string.IsNullOrEmpty(data.Input.ExistingEcuExtractFile))
                {
                    XmlNode oNodeECUEx = doc.CreateElement(Resources.INPUT_ECUEX);
                    oNodeECUEx.InnerText = GetTargetFilePath(data.Input.ExistingEcuExtractFile);
                    oNodeInput.AppendChild(oNodeECUEx);

                    String ecuName = Misc.Helper.getECUInstance(data.Input.ExistingEcuExtractFile, false);
                    // The ECU instance element is added only when the helper returns a non-empty
                    // name.
                    if (!string.IsNullOrEmpty(ecuName))
                    {
                        XmlNode oNodeEcuName = doc.CreateElement(Resources.INPUT_ECUINST);
                        oNodeEcuName.InnerText = ecuName;
                        oNodeInput.AppendChild(oNodeEcuName);
                    }

                    // The extra system file is written only when the external tool instance is
                    // available and reports needing it; only the first system file ending in
                    // frtp.arxml in any case is used, as a second element of the ECU extract type.
                    if (ExtTools.ToolDvDevAccess.Instance.IsInstanceAvailable && ExtTools.ToolDvDevAccess.Instance.NeedsFrTp)
                    {
                        foreach (string file in data.Input.ExistingSystemFiles)
                        {
                            if ((!string.IsNullOrEmpty(file)) && (file.ToLower().EndsWith("frtp.arxml")))
                            {
                                XmlNode oNodeSysEx = doc.CreateElement(Resources.INPUT_ECUEX);
                                oNodeSysEx.InnerText = GetTargetFilePath(file);
                                oNodeInput.AppendChild(oNodeSysEx);
                                break;
                            }
                        }
                    }
                }
            }
            else
            {
                XmlNode oNodeMecu = doc.CreateElement(Resources.INPUT_MECU);
                oNodeMecu.InnerText = GetTargetFilePath(mecuFile);
                oNodeInput.AppendChild(oNodeMecu);
            }
        }

        private static void SerializeReferences(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            XmlNode oNodeReferences = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_REFERENCES);

            if (!string.IsNullOrEmpty(data.References.DvWs))
            {
                XmlNode oNodeDvWs = doc.CreateElement(Resources.REF_DVWS);
                string dvWsRoot = Misc.Helper.GetResultingExistingDvWsPathRoot();
                string dvWsFileName = System.IO.Path.GetFileName(data.References.DvWs);
                // The stored workspace path contributes only its file name; the directory comes
                // from the helper, e.g. a stored path ending in p.dvws becomes p.dvws under the
                // returned root.
                oNodeDvWs.InnerText = System.IO.Path.Combine(dvWsRoot, dvWsFileName);
                oNodeReferences.AppendChild(oNodeDvWs);
            }
        }

        private static void SerializeMisc(XmlDocument doc)
        {
            try
            {
                // ROOT
                XmlNode oNodeRoot = doc.SelectSingleNode(Resources.XPATH_ROOT);
                XmlAttribute oAttributeRootVersion = doc.CreateAttribute(Resources.ATTR_ROOT_VERSION);
                oAttributeRootVersion.Value = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                oNodeRoot.Attributes.Append(oAttributeRootVersion);
            }
            catch
            {
            }
        }

        private static void SerializeSplitter(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            // The splitter section is added only for a split configuration and is appended to the
            // document root, not to a template node.
            if (data.Additional.IsSplittedConfig)
            {
                XmlNode oNodeSplitter = doc.CreateElement(Resources.SPLIT_ROOT);

                XmlNode oNodeMaster = doc.CreateElement(Resources.SPLIT_MASTER);
                oNodeMaster.InnerText = data.Additional.SplitterMaster;
                oNodeSplitter.AppendChild(oNodeMaster);

                // One file element per map key, in the map's enumeration order, each holding one
                // module element per module listed for that file.
                foreach (string file in data.Additional.SplittedFileMap.Keys)
                {
                    XmlNode oNodeFile = doc.CreateElement(Resources.SPLIT_FILE);
                    XmlAttribute oAttributeName = doc.CreateAttribute(Resources.SPLIT_FILE_ATTR_FILE);
                    oAttributeName.Value = file;
                    oNodeFile.Attributes.Append(oAttributeName);

                    foreach (string module in data.Additional.SplittedFileMap[file])
                    {
                        XmlNode oNodeModule = doc.CreateElement(Resources.SPLIT_MODULE);
                        XmlAttribute moduleAttribut = doc.CreateAttribute(Resources.SPLIT_MODULE_ATTR_NAME);
                        moduleAttribut.Value = module;
                        oNodeModule.Attributes.Append(moduleAttribut);
                        oNodeFile.AppendChild(oNodeModule);
                    }

                    oNodeSplitter.AppendChild(oNodeFile);
                }

                doc.DocumentElement.AppendChild(oNodeSplitter);
            }
        }

        private static void SerializeLegacyECUProject(XmlDocument doc)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            // The legacy section is created only when at least one of the two lists has entries.
            if ((data.Input.ExistingEcucFiles.Length > 0) || (data.Input.ExistingSystemFiles.Length > 0))
            {
                XmlNode oNodeLegacyECUroot = doc.CreateElement(Resources.LEGACY_ECU_ROOT);

                // ECUC files are written before system files under the same element name, so only
                // their position tells them apart; these paths are written as stored, without
                // GetTargetFilePath.
                foreach (string ecucFile in data.Input.ExistingEcucFiles)
                {
                    XmlNode oNodeEcuFile = doc.CreateElement(Resources.LEGACY_ECU_FILE);
                    oNodeEcuFile.InnerText = ecucFile;
                    oNodeLegacyECUroot.AppendChild(oNodeEcuFile);
                }

                foreach (string ecuFile in data.Input.ExistingSystemFiles)
                {
                    XmlNode oNodeEcuFile = doc.CreateElement(Resources.LEGACY_ECU_FILE);
                    oNodeEcuFile.InnerText = ecuFile;
                    oNodeLegacyECUroot.AppendChild(oNodeEcuFile);
                }

                doc.DocumentElement.AppendChild(oNodeLegacyECUroot);
            }
        }

        /// <summary>
        /// Keeps only the file name of orgFilePath and builds its directory from the ECUC folder.
        /// </summary>
        public static string GetTargetFilePath(string orgFilePath)
        {
            IDataModel data = DVProjectAssistant.DataModel.Project.Instance;

            string resultPath = string.Empty;

            // Appending a separator makes GetDirectoryName return the folder itself, e.g. C:\P\Cfg
            // gives C:\P\Cfg rather than C:\P.
            string ecucRoot = System.IO.Path.GetDirectoryName(data.Folders.ECUC + System.IO.Path.DirectorySeparatorChar);

            // This case-sensitive check picks between two layouts: a folder not ending in ECUC
            // holds the file directly, e.g. C:\P\Cfg with x\a.arxml gives C:\P\Cfg\a.arxml.
            if (!data.Folders.ECUC.EndsWith("ECUC"))
            {
                resultPath = System.IO.Path.GetDirectoryName(((ecucRoot) + System.IO.Path.DirectorySeparatorChar)) + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(orgFilePath);
            }
            else
            {
                // For a folder ending in ECUC the file goes to a PATH_SYSTEM folder beside it,
                // e.g. C:\P\ECUC gives C:\P, then the system folder name, then a.arxml.
                resultPath = System.IO.Path.GetDirectoryName(ecucRoot) + System.IO.Path.DirectorySeparatorChar + Properties.Resources.PATH_SYSTEM + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(orgFilePath);
            }

            return resultPath;
        }

        /// <summary>
        /// Does nothing before the first Save; otherwise sends each message of the latest Save to
        /// the logger in the order recorded.
        /// </summary>
        public static void LogSequence()
        {
            if (mMessages != null)
            {
                foreach (string message in mMessages)
                {
                    Misc.Logger.Instance.LogMessage(message);
                }
            }
        }
    }
}
