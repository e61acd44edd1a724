/*
 * Writes the in-memory project model into a project XML file. Save loads an XML template from the
 * resources, then runs a fixed sequence of section writers, and finally saves the document to the
 * given path. Each writer reads the Project.Instance singleton and either fills template nodes
 * found by XPath or appends new elements. The input section also copies referenced input files
 * into a folder derived from the ECUC folder, and per-call lists of copied sources and already
 * present file names stop the same file from being copied twice. Save does not throw: it catches
 * any exception, records its message in a static list and returns false, and LogSequence later
 * forwards the recorded messages to the logger.
 */
namespace DVProjectAssistant.Serialize
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml;
    using DVProjectAssistant.DataModel;
    using DVProjectAssistant.Forms.MultiConfig.LegacyModel;
    using DVProjectAssistant.Forms.MultiConfig.Model;
    using DVProjectAssistant.Misc;
    using DVProjectAssistant.Properties;

    /// <summary>
    /// Class Serializer
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// Saves apbw data model into file xml format.
        /// </summary>
        /// <returns><b>true</b> if save operation was successfull; otherwise <b>false</b></returns>
        public static bool Save(string file)
        {
            // Everything runs inside this try, including the file copies made by SerializeInput
            // and the final write. The first exception from any step ends the save: later sections
            // are not written, files copied before the failure stay in place, and a failure before
            // doc.Save leaves the target file untouched.
            try
            {
                // A fresh list is created per call, so messages from an earlier Save are dropped
                // and LogSequence afterwards reports only this attempt.
                mMessages = new List<string>();
                // The template must already contain the root and every section node that the
                // writers look up with SelectSingleNode. If a lookup finds nothing it returns
                // null, the next member access throws, and Save returns false.
                var doc = new XmlDocument();

                // workaround for xml document without BOM
                doc.LoadXml(DVProjectAssistant.Properties.Resources.TemplPrjFile);

                // The call order fixes the order of children. SerializeInput appends a Display
                // element to the document element before SerializeSplitter adds the split element
                // and SerializeCfg5Settings adds the tool settings. SerializeCfg5Settings also
                // appends its imported reference nodes after the workspace entry written by
                // SerializeReferences. Reordering these calls changes the layout of the saved
                // file.
                SerializeGeneral(doc);
                SerializeEnvironment(doc);
                SerializeFolders(doc);
                SerializeTools(doc);
                SerializeInput(doc);
                SerializeReferences(doc);
                SerializeSplitter(doc);
                SerializeMisc(doc);
                SerializeCfg5Settings(doc);

                // Writes the finished document to the given path. The input files have already
                // been copied by now, so a failure here still leaves those copies in place.
                doc.Save(file);
            }
            catch (Exception e)
            {
                // Only the message text is kept; callers read it through LogSequence, not through
                // the return value.
                mMessages.Add(e.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Serializes the general project information.
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeGeneral(XmlDocument doc)
        {
            var model = Project.Instance;
            // The XPath expression is built by concatenating the root path with the section path,
            // both taken from resources.
            XmlNode nodGeneral = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_GENERAL);

            // project executable name
            XmlNode nodPrjName = doc.CreateElement(Resources.GENERAL_PRJ_NAME);
            // The name element is appended unconditionally. Version, author and description below
            // are written only when they hold text, so an empty optional field produces no element
            // at all.
            nodPrjName.InnerText = model.General.Name;
            nodGeneral.AppendChild(nodPrjName);

            //// PrjVersion
            if (!string.IsNullOrEmpty(model.General.Version))
            {
                XmlNode nodPrjVersion = doc.CreateElement(Resources.GENERAL_PRJ_VERSION);
                nodPrjVersion.InnerText = model.General.Version;
                nodGeneral.AppendChild(nodPrjVersion);
            }

            // Author
            if (!string.IsNullOrEmpty(model.General.Author))
            {
                XmlNode nodPrjAuthor = doc.CreateElement(Resources.GENERAL_PRJ_AUTHOR);
                nodPrjAuthor.InnerText = model.General.Author;
                nodGeneral.AppendChild(nodPrjAuthor);
            }

            // Description
            if (!string.IsNullOrEmpty(model.General.Description))
            {
                XmlNode nodPrjDescription = doc.CreateElement(Resources.GENERAL_PRJ_DESCRIPTION);
                nodPrjDescription.InnerText = model.General.Description;
                nodGeneral.AppendChild(nodPrjDescription);
            }
        }

        /// <summary>
        /// Serializes the environment.
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeEnvironment(XmlDocument doc)
        {
            var model = Project.Instance;
            // Unlike the general section, the environment values overwrite the text of nodes the
            // template already provides instead of appending new elements.
            XmlNode nodEnv = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_ENV);

            XmlNode nodEnvController = nodEnv.SelectSingleNode(Resources.XPATH_CUR_PLATFORM);
            nodEnvController.InnerText = model.Environment.Controller;

            XmlNode nodEnvCompiler = nodEnv.SelectSingleNode(Resources.XPATH_CUR_COMPILER);
            nodEnvCompiler.InnerText = model.Environment.Compiler;

            XmlNode nodEnvDerivative = nodEnv.SelectSingleNode(Resources.XPATH_CUR_DERIVATIVE);
            nodEnvDerivative.InnerText = model.Environment.Derivative;

            // The flag is stored as an empty element whose presence means true; when the flag is
            // false nothing is written.
            if (model.Environment.ConsiderSIPAsFBL)
            {
                XmlElement consider = nodEnv.OwnerDocument.CreateElement(Resources.CONSIDER_SIP_AS_FBL);
                nodEnv.AppendChild(consider);
            }
        }

        /// <summary>
        /// Serializes the folders.
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeFolders(XmlDocument doc)
        {
            var model = Project.Instance;
            XmlNode nodFolders = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_CUR_FOLDERS);

            // ECUC
            XmlNode nodEcuc = nodFolders.SelectSingleNode(Resources.XPATH_CUR_ECUC);
            nodEcuc.InnerText = model.Folders.ECUC;

            // GENDATA
            XmlNode nodGenData = nodFolders.SelectSingleNode(Resources.XPATH_CUR_GENDATA);
            // When the generated-data folder is marked invalid, the initial value is written
            // instead of the current one, so the file keeps the folder the project started with.
            if (model.Folders.GenDataInvalid == false)
            {
                nodGenData.InnerText = model.Folders.GenData;
            }
            else
            {
                // genData is invalid, so write the genData value to config file:
                nodGenData.InnerText = model.Folders.GenDataInitial;
            }

            // Source
            XmlNode nodSource = nodFolders.SelectSingleNode(Resources.XPATH_CUR_SOURCE);
            nodSource.InnerText = model.Folders.Source;

            // Service Components
            XmlNode nodSrvComps;
            // The service components folder is written only when no SIP type is specified; for any
            // other SIP type the template node keeps its template text.
            if (model.Environment.SIPType == SIPType.NotSpecified)
            {
                nodSrvComps = nodFolders.SelectSingleNode(Resources.XPATH_CUR_SRVCOMP);
                nodSrvComps.InnerText = model.Folders.SrvComps;
            }

            // logs
            XmlNode nodLogs = nodFolders.SelectSingleNode(Resources.XPATH_CUR_LOGS);
            nodLogs.InnerText = model.Folders.Logs;

            // SIP
            XmlNode nodSIP = nodFolders.SelectSingleNode(Resources.XPATH_CUR_SIP);
            // There are two copies of the SIP folder. sipDir is resolved to an absolute path only
            // for the IsDirSIP check, while tempSipDir keeps the value as entered (possibly
            // relative) and is what ends up in the file.
            var sipDir = model.Folders.SIP;
            var tempSipDir = model.Folders.SIP;
            if (!Path.IsPathRooted(sipDir))
            {
                sipDir = Helper.ResolvePath(model.Folders.SIP);
            }

            // If the resolved folder is not itself a SIP directory, the written value becomes
            // whatever GetDirSIPRoot returns for the unresolved value; otherwise the entered value
            // is written unchanged.
            if (!Misc.SIP.IsDirSIP(sipDir))
            {
                tempSipDir = Misc.SIP.GetDirSIPRoot(tempSipDir);
            }

            nodSIP.InnerText = tempSipDir;

            // StartMenu-Folder (string.Empty: No folder)
            var nodStartMenu = nodFolders.SelectSingleNode(Resources.XPATH_CUR_STARTMENU);
            // Null and empty both become an empty string, which the comment above defines as no
            // start menu folder.
            nodStartMenu.InnerText = string.IsNullOrEmpty(model.Folders.StartMenuFolder) ? string.Empty : model.Folders.StartMenuFolder;
        }

        /// <summary>
        /// Serializes the development tools.
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeTools(XmlDocument doc)
        {
            var model = Project.Instance;
            XmlNode nodTools = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_TOOLS);

            // DEV
            if (!string.IsNullOrEmpty(model.Tools.DEV) && (model.Environment.SIPType == SIPType.NotSpecified))
            {
                // The DEV tool path is written only when it is set and no SIP type is specified,
                // the same condition that controls the service components folder.
                XmlNode nodToolDev = doc.CreateElement(Resources.TOOLS_DEV);
                nodToolDev.InnerText = model.Tools.DEV;
                nodTools.AppendChild(nodToolDev);
            }

            // CFG
            if (!string.IsNullOrEmpty(model.Tools.CFG))
            {
                // The CFG tool path is written whenever it is set, regardless of SIP type or
                // configurator kind.
                string tmp = model.Tools.CFG;

                XmlNode nodToolCfg = doc.CreateElement(Resources.TOOLS_CFG);
                nodToolCfg.InnerText = tmp;
                nodTools.AppendChild(nodToolCfg);
            }

            // GENy
            if (!string.IsNullOrEmpty(model.Tools.GENy))
            {
                // A set GENy path is still left out of the file when Helper.IsCfg5 reports a Cfg5
                // setup.
                if (!Misc.Helper.IsCfg5())
                {
                    string tmp = model.Tools.GENy;

                    XmlNode nodToolGeny = doc.CreateElement(Resources.TOOLS_GENY);
                    nodToolGeny.InnerText = tmp;
                    nodTools.AppendChild(nodToolGeny);
                }
            }
        }

        /// <summary>
        /// Serializes the input section.
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeInput(XmlDocument doc)
        {
            var model = Project.Instance;

            // This writer appends elements to the Input node and to a new Display element. As a
            // side effect it copies referenced input files to the location computed by
            // GetTargetFilePath, or inline with the same rules. A copy is skipped when the source
            // already equals the target or a file of that name is known to be present.
            XmlNode nodInput = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_INPUT);

            // Display
            XmlNode nodDisplay = null;

            // The Display element is created on every save and appended to the document element,
            // not to the Input node, even when no entries follow.
            nodDisplay = doc.CreateElement("Display");
            doc.DocumentElement.AppendChild(nodDisplay);

            // remove last sub-directory (*ECUC)
            var copiedFiles = new List<string>();
            // transportedFiles holds bare file names and is compared against Path.GetFileName of a
            // target, whereas copiedFiles collects source paths copied during this call. Copies
            // after the display loop check both lists, so a file listed in several inputs is
            // copied only once.
            var transportedFiles = new List<string>(model.Input.AlreadyCopiedFiles); // Already created files
            // Appending a separator and taking GetDirectoryName yields the ECUC folder itself. For
            // example, C:\P\Config\ECUC stays C:\P\Config\ECUC. The target paths below then either
            // use it directly or take its parent.
            string ecucPathWithoutExtract = System.IO.Path.GetDirectoryName(model.Folders.ECUC + System.IO.Path.DirectorySeparatorChar);
            // Display files and temporary extracts are handled here only for a single ECU. The
            // multi-ECU and multi-config branches below write their display files through
            // SerializeLegacyFiles instead.
            if (model.Input.EcuTypeValue == EcuType.Single)
            {
                // Additional files (workspace, tools, utilities)
                for (int i = 0; i < model.Input.DisplayFiles.Length; i++)
                {
                    string docp = model.Input.DisplayFiles[i];
                    // The XML records the target path as computed, while the copy uses its
                    // resolved form. The order attribute is the index in DisplayFiles, so the
                    // first entry gets order 0.
                    var displayFile = GetTargetFilePath(docp);

                    XmlNode nodFile = doc.CreateElement(Resources.INPUT_FILE);
                    nodFile.InnerText = displayFile;
                    XmlAttribute attrDisplayOrder = doc.CreateAttribute(Resources.INPUT_FILE_ORDER);
                    attrDisplayOrder.Value = i.ToString();
                    nodFile.Attributes.Append(attrDisplayOrder);
                    nodDisplay.AppendChild(nodFile);

                    // Copy only when the source string differs exactly from the resolved target.
                    // Display files are checked only against the list of already transported
                    // names.
                    if (!docp.Equals(Helper.ResolvePath(displayFile)))
                    {
                        if (!transportedFiles.Contains(System.IO.Path.GetFileName(displayFile)))
                        {
                            Helper.CopyFile(model.Input.DisplayFiles[i], Helper.ResolvePath(displayFile));
                            copiedFiles.Add(model.Input.DisplayFiles[i]);
                        }
                    }
                }

                // With a temporary directory set, the temporary system description and extract are
                // picked from the input lists. Without one, the block further below uses
                // TempSysDesc and TempECUEX instead. Exactly one of the two blocks runs.
                if (!string.IsNullOrEmpty(model.Input.TemporaryDirectory))
                {
                    // A single system description is used wherever it lives. With several, only
                    // the first one whose path starts with the temporary directory is written, and
                    // if none matches no temporary system description element is produced.
                    if (model.Input.SysDescs.Length == 1)
                    {
                        // Only one component description is available. We assume, that then this is the extracted one, but not really the AR4/MDF one
                        string csinst = model.Input.SysDescs[0];
                        var systemDescrPath = GetTargetFilePath(csinst);
                        // The XML keeps the unresolved target path; only the copy works with the
                        // resolved one.
                        XmlNode nodTmpSysDesc = doc.CreateElement(Resources.INPUT_FILE_TMP_SYS);
                        nodTmpSysDesc.InnerText = systemDescrPath;
                        nodDisplay.AppendChild(nodTmpSysDesc);

                        if (!csinst.Equals(Helper.ResolvePath(systemDescrPath)))
                        {
                            // copiedFiles is checked here so that a system description that was
                            // also a display file is not copied a second time.
                            if (!copiedFiles.Contains(csinst) && !transportedFiles.Contains(System.IO.Path.GetFileName(systemDescrPath)))
                            {
                                Helper.CopyFile(csinst, Helper.ResolvePath(systemDescrPath));
                                copiedFiles.Add(csinst);
                            }
                        }
                    }
                    else
                    {
                        // more than one component description available: Search for the one in tmp folder
                        foreach (string path in model.Input.SysDescs)
                        {
                            if (path.StartsWith(model.Input.TemporaryDirectory))
                            {
                                string csinst = path;
                                string systemDescrPath = GetTargetFilePath(csinst);
                                var nodTmpSysDesc = doc.CreateElement(Resources.INPUT_FILE_TMP_SYS);
                                nodTmpSysDesc.InnerText = systemDescrPath;
                                nodDisplay.AppendChild(nodTmpSysDesc);

                                if (!csinst.Equals(Helper.ResolvePath(systemDescrPath)))
                                {
                                    if (!copiedFiles.Contains(csinst) && !transportedFiles.Contains(System.IO.Path.GetFileName(systemDescrPath)))
                                    {
                                        Helper.CopyFile(csinst, Helper.ResolvePath(systemDescrPath));
                                        copiedFiles.Add(csinst);
                                    }
                                }

                                // csinst already found 
                                break;
                            }
                        }
                    }

                    // The single-extract shortcut also requires that no generated extracts exist.
                    // With one ECUEX and any generated extract, the search branch runs and writes
                    // that extract only if it lies under the temporary directory.
                    if (model.Input.ECUEXs.Length == 1 && model.Input.GeneratedExtracts.Length == 0)
                    {
                        // Only one extract is available. We assume, that then this is the extracted one, but not really the AR4/MDF one
                        string path = model.Input.ECUEXs[0];

                        var extractPath = GetTargetFilePath(path);
                        XmlNode nodTmpEcuEx = doc.CreateElement(Resources.INPUT_FILE_TMP_ECUEX);
                        nodTmpEcuEx.InnerText = extractPath;
                        nodDisplay.AppendChild(nodTmpEcuEx);
                        if (!path.Equals(Helper.ResolvePath(extractPath)))
                        {
                            if (!copiedFiles.Contains(path) && !transportedFiles.Contains(System.IO.Path.GetFileName(extractPath)))
                            {
                                Helper.CopyFile(path, Helper.ResolvePath(extractPath));
                                copiedFiles.Add(path);
                            }
                        }
                    }
                    else
                    {
                        // more than one extract available: Search for the one in tmp folder
                        foreach (string path in model.Input.ECUEXs)
                        {
                            // This follows the same first-match rule as for system descriptions:
                            // the loop stops after the first extract found under the temporary
                            // directory.
                            if (path.StartsWith(model.Input.TemporaryDirectory))
                            {
                                var extractPath = GetTargetFilePath(path);
                                var nodTmpEcuEx = doc.CreateElement(Resources.INPUT_FILE_TMP_ECUEX);
                                nodTmpEcuEx.InnerText = extractPath;
                                nodDisplay.AppendChild(nodTmpEcuEx);
                                if (!path.Equals(Helper.ResolvePath(extractPath)))
                                {
                                    if (!copiedFiles.Contains(path) && !transportedFiles.Contains(System.IO.Path.GetFileName(extractPath)))
                                    {
                                        Helper.CopyFile(path, Helper.ResolvePath(extractPath));
                                        copiedFiles.Add(path);
                                    }
                                }

                                break;
                            }
                        }
                    }
                }

                // Without a temporary directory, the explicitly set temporary system description
                // and extract are each written and copied independently, if present.
                if (string.IsNullOrEmpty(model.Input.TemporaryDirectory))
                {
                    if (!string.IsNullOrEmpty(model.Input.TempSysDesc))
                    {
                        string csinst = model.Input.TempSysDesc;
                        string systemDescrPath = GetTargetFilePath(csinst);
                        var nodTmpSysDesc = doc.CreateElement(Resources.INPUT_FILE_TMP_SYS);
                        nodTmpSysDesc.InnerText = systemDescrPath;
                        nodDisplay.AppendChild(nodTmpSysDesc);

                        if (!csinst.Equals(Helper.ResolvePath(systemDescrPath)))
                        {
                            if (!copiedFiles.Contains(csinst) && !transportedFiles.Contains(System.IO.Path.GetFileName(systemDescrPath)))
                            {
                                Helper.CopyFile(csinst, Helper.ResolvePath(systemDescrPath));
                                copiedFiles.Add(csinst);
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(model.Input.TempECUEX))
                    {
                        string extendsExtractPath = model.Input.TempECUEX;
                        string systemExtendedExtractPath = GetTargetFilePath(extendsExtractPath);
                        var nodTmpEcuEx = doc.CreateElement(Resources.INPUT_FILE_TMP_ECUEX);
                        nodTmpEcuEx.InnerText = systemExtendedExtractPath;
                        nodDisplay.AppendChild(nodTmpEcuEx);

                        if (!extendsExtractPath.Equals(Helper.ResolvePath(systemExtendedExtractPath)))
                        {
                            if (!copiedFiles.Contains(extendsExtractPath) && !transportedFiles.Contains(System.IO.Path.GetFileName(systemExtendedExtractPath)))
                            {
                                Helper.CopyFile(extendsExtractPath, Helper.ResolvePath(systemExtendedExtractPath));
                                copiedFiles.Add(extendsExtractPath);
                            }
                        }
                    }
                }
            }

            if (model.Input.EcuTypeValue == EcuType.Single)
            {
                // Extracts still to be created are listed as ECU instance entries in the Input
                // node, by path only; nothing is copied for them.
                foreach (string path in model.Input.ECUEXsToCreate)
                {
                    XmlNode nodEcuInst = doc.CreateElement(Resources.INPUT_ECUINST);
                    nodEcuInst.InnerText = path;
                    nodInput.AppendChild(nodEcuInst);
                }
            }

            // MultiSUB support; serialize MECU path, if MultiSUB was selected
            if (model.Input.EcuTypeValue == EcuType.MultiEcu)
            {
                // The MECU entry points at the file of the same name in the system target folder
                // and is stored relative to the project folder. The MECU file itself is not copied
                // here.
                XmlNode nodMecu = doc.CreateElement(Resources.INPUT_MECU);

                // create absolute path from mecu file
                var mecu = Misc.Helper.GetSystemTargetPath() + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(model.Input.Mecu);

                nodMecu.InnerText = Misc.Helper.MakeFolderRelative(mecu, model.Additional.ProjectFolder);
                nodInput.AppendChild(nodMecu);
                // Legacy display files are written in this branch rather than in the Single branch
                // above.
                var lst = SerializeLegacyFiles(doc, nodDisplay);
                // The source paths copied by SerializeLegacyFiles are merged into this save's list
                // of copies.
                copiedFiles.AddRange(lst);
            }

            // MultiConfig support; serialize IMC map path, if MultiConfig was selected
            else if (model.Input.EcuTypeValue == EcuType.MulitConfig)
            {
                // The IMC path is built the same way as the MECU path, from the IMC file name and
                // the system target folder, then made relative to the project folder.
                XmlNode nodImc = doc.CreateElement(Resources.INPUT_IMC);

                // create absolute path from imc file
                var imc = Misc.Helper.GetSystemTargetPath() + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(model.Input.Imc);

                nodImc.InnerText = Misc.Helper.MakeFolderRelative(imc, model.Additional.ProjectFolder);
                nodInput.AppendChild(nodImc);
                var lst = SerializeLegacyFiles(doc, nodDisplay);
                copiedFiles.AddRange(lst);
                // This flag element's presence requests ordered extracts for identity generation;
                // it is absent when the option is off.
                if (model.Additional.OrderExtractsForGeneratingIdentities)
                {
                    var orderExtractsElem = nodInput.OwnerDocument.CreateElement(Resources.ORDER_EXTRACTS_FOR_MULTIPLE_IDENTITY_CREATION);
                    nodInput.AppendChild(orderExtractsElem);
                }

                // Identity file sets are written only when the legacy model takes part in the
                // workflow; otherwise Display holds just the legacy display files.
                if (LegacyModel.Instance.UsedInWorkflow)
                {
                    var legacyModel = LegacyModel.Instance;
                    // Legacy identities are grouped under one assignment element, added only if
                    // there is at least one identity. Each identity becomes a file set with an ID
                    // attribute and one file entry per file, ordered from 0 in array order.
                    if (legacyModel.Identities.Length > 0)
                    {
                        var inputDisplayLegacyAssignmentElement = doc.CreateElement(Resources.INPUT_DISPLAY_LEGACY_FILE_ASSIGNMENT);
                        var legacyIdentities = legacyModel.Identities;
                        foreach (var legacyIdentity in legacyIdentities)
                        {
                            var legacyIdentityElement = doc.CreateElement(Resources.INPUT_DISPLAY_FILE_ASSIGNMENT_FILE_SET);
                            var nameAttr = doc.CreateAttribute(Resources.INPUT_DISPLAY_FILE_ASSIGNMENT_FILE_SET_ATTRIBUTE_ID);
                            nameAttr.Value = legacyIdentity.IdentityName;
                            legacyIdentityElement.Attributes.Append(nameAttr);
                            var filesOfIdentity = legacyIdentity.Files;
                            for (int j = 0; j < filesOfIdentity.Length; j++)
                            {
                                XmlNode nodFile = doc.CreateElement(Resources.INPUT_FILE);
                                XmlAttribute attrDisplayOrder = doc.CreateAttribute(Resources.INPUT_FILE_ORDER);
                                attrDisplayOrder.Value = j.ToString();
                                nodFile.Attributes.Append(attrDisplayOrder);
                                nodFile.InnerText = filesOfIdentity[j];
                                legacyIdentityElement.AppendChild(nodFile);
                            }

                            inputDisplayLegacyAssignmentElement.AppendChild(legacyIdentityElement);
                        }

                        nodDisplay.AppendChild(inputDisplayLegacyAssignmentElement);
                    }

                    // Identities from the multi-config model are appended directly to Display, not
                    // inside the legacy assignment element. Each cluster's ToString() becomes the
                    // file text, and the order counter restarts at 0 for every identity.
                    var identities = DVProjectAssistant.Forms.MultiConfig.Model.Model.Instance.GetAllIdentities();
                    foreach (Identity identity in identities)
                    {
                        var nodIdentityElement = doc.CreateElement(Resources.INPUT_DISPLAY_FILE_ASSIGNMENT_FILE_SET);
                        var nameAttr = doc.CreateAttribute(Resources.INPUT_DISPLAY_FILE_ASSIGNMENT_FILE_SET_ATTRIBUTE_ID);
                        nameAttr.Value = identity.Name;
                        nodIdentityElement.Attributes.Append(nameAttr);
                        var tmpClusters = identity.Clusters;
                        int index = 0;
                        foreach (var cluster in tmpClusters)
                        {
                            XmlNode nodFile = doc.CreateElement(Resources.INPUT_FILE);
                            XmlAttribute attrDisplayOrder = doc.CreateAttribute(Resources.INPUT_FILE_ORDER);
                            attrDisplayOrder.Value = index.ToString();
                            nodFile.Attributes.Append(attrDisplayOrder);
                            nodFile.InnerText = cluster.ToString();
                            index++;
                            nodIdentityElement.AppendChild(nodFile);
                        }

                        nodDisplay.AppendChild(nodIdentityElement);
                    }
                }
            }
            else
            {
                // This branch runs for every ECU type other than multi-ECU and multi-config. A
                // single-ECU project therefore passes through both the display block above and
                // this extract block.
                if (model.Input.GeneratedExtracts.Length == 0)
                {
                    // Plain extracts are written only when no temporary extract is set; otherwise
                    // the temporary extract takes their place.
                    if (model.Input.ECUEXs.Length > 0 && string.IsNullOrEmpty(model.Input.TempECUEX))
                    {
                        foreach (string path in model.Input.ECUEXs)
                        {
                            // Files that Helper.IsFrTpFile classifies as FrTp, given the total
                            // extract count, are skipped and get neither an element nor a copy.
                            if (!Misc.Helper.IsFrTpFile(path, model.Input.ECUEXs.Length))
                            {
                                XmlNode nodEcuEx = doc.CreateElement(Resources.INPUT_ECUEX);
                                string ecuExtractPath = string.Empty;
                                // The target is computed inline with the same two rules as
                                // GetTargetFilePath. The file goes directly into the ECUC folder,
                                // or into the PATH_SYSTEM sibling folder when the ECUC path ends
                                // with ECUC.
                                if (!model.Folders.ECUC.EndsWith("ECUC"))
                                {
                                    // C codegen case:
                                    ecuExtractPath = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract + System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(path);
                                }
                                else
                                {
                                    // SRV.COMP case:
                                    ecuExtractPath = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract) + System.IO.Path.DirectorySeparatorChar + Properties.Resources.PATH_SYSTEM + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(path);
                                }

                                // Here both sides are resolved before comparing, and the resolved
                                // source is what gets recorded as copied.
                                if (!Helper.ResolvePath(path).Equals(Helper.ResolvePath(ecuExtractPath)))
                                {
                                    if (!copiedFiles.Contains(path) && !transportedFiles.Contains(System.IO.Path.GetFileName(ecuExtractPath)))
                                    {
                                        Helper.CopyFile(Helper.ResolvePath(path), Helper.ResolvePath(ecuExtractPath));
                                        copiedFiles.Add(Helper.ResolvePath(path));
                                    }
                                }

                                nodEcuEx.InnerText = ecuExtractPath;
                                nodInput.AppendChild(nodEcuEx);
                                // The extract is also listed as the temporary extract in Display
                                // when system descriptions exist and neither a temporary directory
                                // nor a temporary extract is set.
                                if (model.Input.SysDescs.Length > 0 && string.IsNullOrEmpty(model.Input.TemporaryDirectory) && string.IsNullOrEmpty(model.Input.TempECUEX))
                                {
                                    XmlNode nodTmpEcuEx = doc.CreateElement(Resources.INPUT_FILE_TMP_ECUEX);
                                    nodTmpEcuEx.InnerText = ecuExtractPath;
                                    nodDisplay.AppendChild(nodTmpEcuEx);
                                }
                            }
                        }
                    }
                    else if (!string.IsNullOrEmpty(model.Input.TempECUEX))
                    {
                        // The temporary extract becomes the single ECUEX entry, placed at the
                        // location GetTargetFilePath computes.
                        string extendsExtractPath = model.Input.TempECUEX;
                        string systemEcuEx = GetTargetFilePath(extendsExtractPath);
                        XmlNode nodEcuEx = doc.CreateElement(Resources.INPUT_ECUEX);
                        nodEcuEx.InnerText = systemEcuEx;
                        nodInput.AppendChild(nodEcuEx);

                        if (!extendsExtractPath.Equals(Helper.ResolvePath(systemEcuEx)))
                        {
                            if (!copiedFiles.Contains(extendsExtractPath) && !transportedFiles.Contains(System.IO.Path.GetFileName(systemEcuEx)))
                            {
                                Helper.CopyFile(extendsExtractPath, Helper.ResolvePath(systemEcuEx));
                                copiedFiles.Add(extendsExtractPath);
                            }
                        }
                    }
                }
                else if (model.Input.GeneratedExtracts.Length == 1)
                {
                    // Usage as legacy extracts
                    XmlNode nodEcuEx = doc.CreateElement(Resources.INPUT_ECUEX);
                    // Only exactly one generated extract is written as an ECUEX entry; with two or
                    // more generated extracts this method adds no ECUEX entry at all. The extract
                    // is placed by the same folder rule as the other extracts.
                    string ecuExtractPath = string.Empty;
                    if (!model.Folders.ECUC.EndsWith("ECUC"))
                    {
                        // C codegen case:
                        ecuExtractPath = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract + System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(model.Input.GeneratedExtracts[0]);
                    }
                    else
                    {
                        // SRV.COMP case:
                        ecuExtractPath = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract) + System.IO.Path.DirectorySeparatorChar + Properties.Resources.PATH_SYSTEM + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(model.Input.GeneratedExtracts[0]);
                    }

                    if (!Helper.ResolvePath(model.Input.GeneratedExtracts[0]).Equals(Helper.ResolvePath(ecuExtractPath)))
                    {
                        if (!copiedFiles.Contains(Helper.ResolvePath(model.Input.GeneratedExtracts[0])) && !transportedFiles.Contains(System.IO.Path.GetFileName(ecuExtractPath)))
                        {
                            Helper.CopyFile(Helper.ResolvePath(model.Input.GeneratedExtracts[0]), Helper.ResolvePath(ecuExtractPath));
                            copiedFiles.Add(Helper.ResolvePath(model.Input.GeneratedExtracts[0]));
                        }
                    }

                    nodEcuEx.InnerText = ecuExtractPath;
                    nodInput.AppendChild(nodEcuEx);
                    // Unlike the plain-extract case, the display entry here requires a temporary
                    // directory to be set.
                    if (model.Input.SysDescs.Length > 0 && !string.IsNullOrEmpty(model.Input.TemporaryDirectory))
                    {
                        XmlNode nodTmpEcuEx = doc.CreateElement(Resources.INPUT_FILE_TMP_ECUEX);
                        nodTmpEcuEx.InnerText = ecuExtractPath;
                        nodDisplay.AppendChild(nodTmpEcuEx);
                    }

                    // Usage as FRTP extracts
                    if (!string.IsNullOrEmpty(model.Input.GeneratedExtractsFrTp))
                    {
                        // The FrTp generated extract reuses ecuExtractPath for its own target and
                        // is only copied into place; no XML element is added for it here.
                        ecuExtractPath = string.Empty;
                        if (!model.Folders.ECUC.EndsWith("ECUC"))
                        {
                            // C codegen case:
                            ecuExtractPath = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract + System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(model.Input.GeneratedExtractsFrTp);
                        }
                        else
                        {
                            // SRV.COMP case:
                            ecuExtractPath = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract) + System.IO.Path.DirectorySeparatorChar + Properties.Resources.PATH_SYSTEM + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(model.Input.GeneratedExtractsFrTp);
                        }

                        if (!Helper.ResolvePath(model.Input.GeneratedExtractsFrTp).Equals(Helper.ResolvePath(ecuExtractPath)))
                        {
                            if (!copiedFiles.Contains(Helper.ResolvePath(model.Input.GeneratedExtractsFrTp)) && !transportedFiles.Contains(System.IO.Path.GetFileName(ecuExtractPath)))
                            {
                                Helper.CopyFile(Helper.ResolvePath(model.Input.GeneratedExtractsFrTp), Helper.ResolvePath(ecuExtractPath));
                                copiedFiles.Add(Helper.ResolvePath(model.Input.GeneratedExtractsFrTp));
                            }
                        }
                    }
                }
            }

            // serialize ARXML 4.1 related elements
            {
                // Package merging behavior
                XmlElement nodPkgMode = nodInput.OwnerDocument.CreateElement(Resources.INPUT_PKG_MODE);
                // Maps the model's import-mode value onto the file's vocabulary. If it matches
                // neither known value, the element is still appended, with no text.
                if (model.Input.PackageImportMode.Equals(Properties.Resources.ASR_PKG_IMPORT_VAL_DEFAULT_PKG))
                {
                    nodPkgMode.InnerText = Resources.INPUT_PKG_MODE_VALUE_DEFAULT_PKGS;
                }
                else if (model.Input.PackageImportMode.Equals(Properties.Resources.ASR_PKG_IMPORT_VAL_IMPORT_FILE))
                {
                    nodPkgMode.InnerText = Resources.INPUT_PKG_MODE_VALUE_IMPORT_FROM_FILE;
                }

                nodInput.AppendChild(nodPkgMode);

                // Each converted file is copied under its own name prefixed with AR4_PREFIX and
                // listed as an ECUEX4 entry. Unlike the copies above, this copy does not consult
                // copiedFiles or transportedFiles, so it runs on every save for every key.
                if (model.Input.ConvertedFilesMap.Count > 0)
                {
                    foreach (var key in model.Input.ConvertedFilesMap.Keys)
                    {
                        var src = Helper.ResolvePath(key);
                        // The target folder is relative to the project. It is .\XML when the ECUC
                        // path does not end with ECUC, otherwise .\PATH_CONFIG\PATH_SYSTEM. For
                        // example, key D:\in\sys.arxml with ECUC C:\P\Config\ECUC gives
                        // .\PATH_CONFIG\PATH_SYSTEM\ plus AR4_PREFIX plus sys.arxml.
                        var targetPath = !model.Folders.ECUC.EndsWith("ECUC") ? Path.Combine(".", $"XML") : Path.Combine(".", Path.Combine($"{Properties.Resources.PATH_CONFIG}", $"{Properties.Resources.PATH_SYSTEM}"));
                        var targetFileName = Resources.AR4_PREFIX + Path.GetFileName(key);
                        var target = Path.Combine(targetPath, targetFileName);

                        // The relative target is resolved for the copy, but the XML keeps the
                        // relative form.
                        Misc.Helper.CopyFile(src, Helper.ResolvePath(target));

                        XmlNode nodEcuEx = doc.CreateElement(Resources.INPUT_ECUEX4);
                        nodEcuEx.InnerText = target;
                        nodInput.AppendChild(nodEcuEx);
                    }
                }
            }
        }

        /// <summary>
        /// Serializes the legacy extract files to the legacy extract file folder.
        /// </summary>
        /// <param name="doc">The reference to the XML document.</param>
        /// <param name="nodDisplay">Reference to Display element</param>
        /// <returns>The list of copied files.</returns>
        private static List<string> SerializeLegacyFiles(XmlDocument doc, XmlNode nodDisplay)
        {
            // Writes one Display file entry per display file, in array order, and copies each to
            // its target. The list of copied sources it returns is local to this call, with its
            // own view of the already transported names.
            var model = Project.Instance;
            var copiedFiles = new List<string>();
            var transportedFiles = new List<string>(model.Input.AlreadyCopiedFiles); // Already created files

            for (int i = 0; i < model.Input.DisplayFiles.Length; i++)
            {
                var docp = model.Input.DisplayFiles[i];
                // A display file that was converted is replaced by its converted counterpart. The
                // project's map is checked first, then the multi-config model's map, so the
                // project map wins when both hold the key. The replacement is used both for the
                // target file name and as the copy source.
                if (model.Input.ConvertedFilesMap.ContainsKey(model.Input.DisplayFiles[i]))
                {
                    docp = model.Input.ConvertedFilesMap[model.Input.DisplayFiles[i]];
                }
                else if (DVProjectAssistant.Forms.MultiConfig.Model.Model.Instance.ConvertedFilesMap.ContainsKey(model.Input.DisplayFiles[i]))
                {
                    docp = DVProjectAssistant.Forms.MultiConfig.Model.Model.Instance.ConvertedFilesMap[model.Input.DisplayFiles[i]];
                }

                var displayFile = GetTargetFilePath(docp);

                XmlNode nodFile = doc.CreateElement(Resources.INPUT_FILE);
                nodFile.InnerText = displayFile;
                XmlAttribute attrDisplayOrder = doc.CreateAttribute(Resources.INPUT_FILE_ORDER);
                attrDisplayOrder.Value = i.ToString();
                nodFile.Attributes.Append(attrDisplayOrder);
                nodDisplay.AppendChild(nodFile);

                // This uses the same copy rule as the single-ECU display loop: skip when the
                // source equals the resolved target or a file of that name is already transported.
                if (!docp.Equals(Helper.ResolvePath(displayFile)))
                {
                    if (!transportedFiles.Contains(System.IO.Path.GetFileName(displayFile)))
                    {
                        Helper.CopyFile(docp, Helper.ResolvePath(displayFile));
                        copiedFiles.Add(docp);
                    }
                }
            }

            return copiedFiles;
        }

        /// <summary>
        /// Derives where an input file is placed from the ECUC folder and the file name alone; the
        /// source directory is discarded. For example, ECUC C:\P\Config\ECUC and source
        /// D:\in\a.arxml give C:\P\Config\PATH_SYSTEM\a.arxml, while ECUC C:\P\Gen gives
        /// C:\P\Gen\a.arxml. A relative ECUC path yields a relative target, which callers resolve
        /// with Helper.ResolvePath before copying.
        /// </summary>
        private static string GetTargetFilePath(string orgFilePath)
        {
            var model = Project.Instance;
            string copiedFile = string.Empty;
            string ecucPathWithoutExtract = System.IO.Path.GetDirectoryName(model.Folders.ECUC + System.IO.Path.DirectorySeparatorChar);
            if (!model.Folders.ECUC.EndsWith("ECUC"))
            {
                // C codegen case:
                copiedFile = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract + System.IO.Path.DirectorySeparatorChar) + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(orgFilePath);
            }
            else
            {
                // SRV.COMP case:
                copiedFile = System.IO.Path.GetDirectoryName(ecucPathWithoutExtract) + System.IO.Path.DirectorySeparatorChar + Properties.Resources.PATH_SYSTEM + System.IO.Path.DirectorySeparatorChar + System.IO.Path.GetFileName(orgFilePath);
            }

            return copiedFile;
        }

        /// <summary>
        /// Serializes the references to xml document node.
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeReferences(XmlDocument doc)
        {
            var model = Project.Instance;
            // The workspace reference is written only when it is set, not marked invalid, and a
            // workspace is either about to be created or already exists.
            XmlNode nodRefs = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_REFERENCES);

            // Workspace DVWS
            if (!string.IsNullOrEmpty(model.References.DvWs) && (model.References.DvWsInvalid == false))
            {
                if (model.Additional.CreateDaVinciWorkspace || model.Additional.DaVinciWorkspaceExists)
                {
                    XmlNode nodDvws = doc.CreateElement(Resources.REF_DVWS);
                    nodDvws.InnerText = model.References.DvWs;
                    nodRefs.AppendChild(nodDvws);
                }
            }
        }

        /// <summary>
        /// Serializes the miscellaneous settings (e.g.: [ApbProject]/[Version]).
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeMisc(XmlDocument doc)
        {
            // Any exception while adding the version attribute is swallowed, so a missing root
            // node does not fail the save; the file is then written without the attribute.
            try
            {
                // write DaVinci project version:
                XmlNode nodRoot = doc.SelectSingleNode(Resources.XPATH_ROOT);
                XmlAttribute attrVersion = doc.CreateAttribute(Resources.ATTR_ROOT_VERSION);
                attrVersion.Value = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                nodRoot.Attributes.Append(attrVersion);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Serializes the splitter settings
        /// </summary>
        /// <param name="doc">The reference to xml document.</param>
        private static void SerializeSplitter(XmlDocument doc)
        {
            // Writes split information only for a split configuration. One split element under the
            // document root holds the master file and, for each key of SplittedFileMap, a file
            // element with the key as attribute. Each file element gets one module child per
            // module name, in the order the collections enumerate.
            var model = Project.Instance;

            // configuration was splitted
            if (model.Additional.IsSplittedConfig)
            {
                XmlNode xnSplit = doc.CreateElement(Resources.SPLIT_ROOT);

                // store the masterfile
                XmlNode xnSplitMaster = doc.CreateElement(Resources.SPLIT_MASTER);
                xnSplitMaster.InnerText = model.Additional.SplitterMaster;
                xnSplit.AppendChild(xnSplitMaster);

                // add the additional splitted files
                foreach (var key in model.Additional.SplittedFileMap.Keys)
                {
                    XmlNode xnSplittedFile = doc.CreateElement(Resources.SPLIT_FILE);

                    XmlAttribute xaSplittedFile = doc.CreateAttribute(Resources.SPLIT_FILE_ATTR_FILE);
                    xaSplittedFile.Value = key;
                    xnSplittedFile.Attributes.Append(xaSplittedFile);

                    // add all modulenames to it
                    foreach (var module in model.Additional.SplittedFileMap[key])
                    {
                        XmlNode xnSplitModule = doc.CreateElement(Resources.SPLIT_MODULE);
                        XmlAttribute xaSplitModule = doc.CreateAttribute(Resources.SPLIT_MODULE_ATTR_NAME);
                        xaSplitModule.Value = module;
                        xnSplitModule.Attributes.Append(xaSplitModule);

                        xnSplittedFile.AppendChild(xnSplitModule);
                    }

                    xnSplit.AppendChild(xnSplittedFile);
                }

                doc.DocumentElement.AppendChild(xnSplit);
            }
        }

        private static void SerializeCfg5Settings(XmlDocument doc)
        {
            var model = Project.Instance;
            // Reference entries carried over from a Cfg5 project are re-inserted as XML fragments.
            // The source nodes belong to another document, so each is deep-copied with ImportNode
            // before appending; appending a node from a different document directly would throw.
            if (model.Cfg5ProjectFileEntries.ReferencesSubNodes != null)
            {
                XmlNode nodRefs = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_REFERENCES);
                foreach (XmlNode child in model.Cfg5ProjectFileEntries.ReferencesSubNodes)
                {
                    var childReferenceNode = doc.ImportNode(child, true);
                    nodRefs.AppendChild(childReferenceNode);
                }
            }

            // The tool settings fragment is imported the same way and becomes the last child of
            // the document element, after the Display and split elements added earlier.
            if (model.Cfg5ProjectFileEntries.ToolSettings != null)
            {
                XmlNode docElem = doc.DocumentElement;
                XmlNode toolSettings = doc.ImportNode(model.Cfg5ProjectFileEntries.ToolSettings, true);
                docElem.AppendChild(toolSettings);
            }
        }

        /// <summary>
        /// Logs this instance.
        /// </summary>
        public static void LogSequence()
        {
            // Before the first Save the list is null and nothing is logged. Messages are not
            // cleared after logging, so calling this twice logs them twice until the next Save
            // replaces the list.
            if (mMessages != null)
            {
                foreach (string message in mMessages)
                {
                    Logger.Instance.LogMessage(message);
                }
            }
        }

        /// <summary>
        /// This field is static and shared by all callers; Save replaces it at the start of every
        /// call, and LogSequence only reads it.
        /// </summary>
        private static List<string> mMessages;
    }
}
