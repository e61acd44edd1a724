using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using DVProjectAssistant.Forms.MultiConfig.Model;
using DVProjectAssistant.ExtTools;
using System.IO;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms.MultiConfig.Misc
{
    /// <summary>
    /// This class allows to create a multi-configurator definition file based on the collections included in model.
    /// </summary>
    public class MultiConfigDefFile
    {
        ///<summary>
        ///Id 2 extract wizards logging. Please use <see cref="LogMessages"/> for logging.
        ///Logging should be limited to what the wizard user sees. 
        ///</summary>
        public static List<String> LogSequence = new List<String>();

        /// <summary>
        /// This method performs the necessary steps to generate the extract file for a certain identity.
        /// If all clusters of the identity belong to one extract, the path of that extract is returned.
        /// Otherwise the used extracts (converted ones where available) are passed to ToolSysDescToECUEx,
        /// which generates the identity extract into a temp folder.
        /// </summary>
        /// <param name="ident">Identity whose extract should be generated.</param>
        /// <param name="orderExtractsForCall">Whether the input extracts are sorted before the tool is called.</param>
        /// <returns>The file path of the generated extract. Null if generation failed.</returns>
        public static String IdentityToExtract(DVProjectAssistant.Forms.MultiConfig.Model.Identity ident, Boolean orderExtractsForCall)
        {
            String sExtractPath = null;

            // single cluster
            if (ident.Clusters.Count == 1)
            {
                // A single-cluster identity uses its extract file directly; the tool is not run
                // and nothing is added to the log.
                return ident.Clusters[0].File.FilePath; // return the extract path
            }

            // 
            // handling multiple cluster identity
            // 
            List<Cluster> clusters = ident.Clusters;
            List<String> usedExtracts = new List<String>();
            String filepath;

            foreach (Cluster cl in clusters)
            {
                // Lower-casing is only for this count, so paths that differ only in case count as
                // one extract.
                filepath = cl.File.FilePath.ToLower();
                if (!usedExtracts.Contains(filepath))
                    { usedExtracts.Add(filepath); }
            }
            // case if all clusters belong to the same extract
            // (in this case clusters.Count != usedExtracts.Count
            if (usedExtracts.Count == 1)
                { return ident.Clusters[0].File.FilePath; } // return the extract path

            // classify extract types and gather necessary information for the calls of the right tools
            String tempIdExtractFolder = Path.GetTempPath();

            List<String> inputExtracts = new List<String>();

            foreach (Cluster cl in ident.Clusters)
                {
                    String file = cl.File.FilePath;
                    // This list keeps the original casing, so two paths that differ only in case
                    // are both kept here, unlike in the count above.
                    if (!inputExtracts.Contains(file))
                    {
                        inputExtracts.Add(file);
                    }
                }

            // check whether there are non capltogether extracts because this type we have to 
            // convert to aggregate and capl ones
            List<String> nonCaplToAggregateExtracts = new List<string>();

            foreach(String file in inputExtracts)
                {
                    // ConvertedFilesMap is keyed by the original path as stored on the cluster
                    // file, so a match needs the exact spelling.
                    if (Model.Model.Instance.ConvertedFilesMap.ContainsKey(file))
                       { nonCaplToAggregateExtracts.Add(file); }
                }
            // update the input extract list
            foreach (String nonCaplExtract in nonCaplToAggregateExtracts)
            {
                    inputExtracts.Remove(nonCaplExtract);
                    // The converted path is appended at the end, not put back in place. For
                    // example [A, B, C] with B converted becomes [A, C, B'], so the order changes
                    // unless the array is sorted later.
                    inputExtracts.Add(Model.Model.Instance.ConvertedFilesMap[nonCaplExtract]);
            }

            List<string> selectedClusterNamesWithoutReceiver = new List<string>();

            foreach (var cluster in ident.Clusters)
                    {
                        // Each entry is the cluster name, a space and the file name without
                        // folder, for example "CAN1 body.arxml".
                        selectedClusterNamesWithoutReceiver.Add(cluster.Name + " " + Path.GetFileName(cluster.File.FilePath));
                    }
            // A fresh GUID subfolder per call keeps the outputs of different identities from
            // overwriting each other in the shared temp folder.
            String tempDirectory = Path.Combine(tempIdExtractFolder, Guid.NewGuid().ToString());
            String sInternalIdExtractName = "extract_" + ident.Name + ".arxml";
            String[] inputExtractsArr = inputExtracts.ToArray();
            // Array.Sort on strings uses the current culture's comparison. Sorting also decides
            // which file comes first, and that file supplies the ECU instance below.
            if (orderExtractsForCall) { Array.Sort(inputExtractsArr); }

            ToolSysDescToECUEx dvecuex = new ToolSysDescToECUEx();
            // The ECU instance is read only from the first input extract, after any conversion and
            // sorting.
            ReturnType rt = dvecuex.CallIdentityExtract(inputExtractsArr,
                        tempDirectory,
                        sInternalIdExtractName,
                        selectedClusterNamesWithoutReceiver.ToArray(),
                        Helper.getECUInstance(inputExtractsArr[0], false),
                        orderExtractsForCall);

            if (rt == ReturnType.Success || rt == ReturnType.Warning)
            {
                sExtractPath = System.IO.Path.Combine(tempDirectory, sInternalIdExtractName);
            }
            else { sExtractPath = null; }
    
            // Logging runs after the tool whatever the result, so failed runs are logged too.
            PerformLogging(dvecuex, ident);

            return sExtractPath;   
        }

        /// <summary>
        /// This method takes logs from ToolSysDescToECUEx instance and extends the current global log sequence.
        /// The new global log will be performed in the workspace log file.
        /// </summary>
        /// <param name="dvecuex">Instance of the tool for which logs should be performed.</param>
        /// <param name="ident">The identity whose tool execution is performed.</param>
        private static void PerformLogging(ToolSysDescToECUEx dvecuex, Identity ident)
        {
            // LogSequence is static and keeps growing across identities until ResetLogs clears it.
            LogSequence.AddRange(dvecuex.GetLogSequence());
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT_PRE);
            Logger.Instance.LogMessage("Generating extract for identity: " + ident.Name);
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
            dvecuex.LogSequence();
        }

        /// <summary>
        /// This method takes the map identity to extract and the current identities available in the model and build the 
        /// identity configuration file. The latter is usefull for updating this file for instance in case of restoring old existing workspace.
        /// </summary>
        /// <param name="id2ExtractMap">The Map between the identity and the corresponding extract.</param>
        /// <param name="filePath">The path of the imc file to be generated.</param>
        /// <returns>true if the generation was successful and false otherwise.</returns>
        public static Boolean CreateDefFile(Dictionary<Identity, String> id2ExtractMap, String filePath)
        {
            Boolean result = false;

            // load the IMC file definition template
            XmlDocument xmlDefIMC = new XmlDocument();
            xmlDefIMC.LoadXml(Properties.Resources.TemplIMC);

            // Matching on local-name() finds the template node whatever namespace prefix the
            // template uses.
            XmlNode rootOfXmlFile = xmlDefIMC.SelectSingleNode("//*[local-name() ='" + Properties.Resources.XPATH_IMC_ROOT_IDENTITYCONFIG + "']");
            XmlNode nodeOfSelectedIdentities = xmlDefIMC.SelectSingleNode("//*[local-name() ='"
                                               + Properties.Resources.XPATH_IMC_ROOT_IDENTITYCONFIG + "']"
                                               + "//*[local-name() ='"
                                               + Properties.Resources.XPATH_IMC_IDENTITIES + "']");
            // for each valid identity add a new element and fill the attributes
            foreach (Identity idf in id2ExtractMap.Keys)
            {
                // The element is created in the root's namespace; otherwise it would be written
                // with an empty xmlns and fall outside the file's namespace.
                XmlNode nodeOfValidIdentity = xmlDefIMC.CreateElement(Properties.Resources.IMC_IDENTITY_NAME, rootOfXmlFile.NamespaceURI);
                
                // Attributes are created without a namespace, so they are written unqualified.
                XmlAttribute attributeIdName = xmlDefIMC.CreateAttribute(Properties.Resources.IMC_IDENTITY_ATTR_NAME);
                attributeIdName.Value = idf.Name;
                nodeOfValidIdentity.Attributes.Append(attributeIdName);

                XmlAttribute attributeExtract = xmlDefIMC.CreateAttribute(Properties.Resources.IMC_IDENTITY_ATTR_EXTRACT);
                // The extract path is written exactly as given in the map, without being made
                // relative.
                attributeExtract.Value = id2ExtractMap[idf];
                nodeOfValidIdentity.Attributes.Append(attributeExtract);

                // compose a comment for the identity which represents the associated clusters
                String commentTextForIdentity = "This extract contains the following clusters: ";
                foreach (Cluster cluster in idf.Clusters)
                {
                    // Cluster names are joined by spaces, with a trailing space, for example "CAN1
                    // CAN2 ".
                    commentTextForIdentity += cluster.Name + " ";
                }
                XmlComment xmlComment = xmlDefIMC.CreateComment(commentTextForIdentity);
                // The comment is appended before the identity element so that it sits directly
                // above that element in the file.
                nodeOfSelectedIdentities.AppendChild(xmlComment);

                nodeOfSelectedIdentities.AppendChild(nodeOfValidIdentity);
            }

            // Matching clusters come from the global model, not from the map, so they are written
            // for every identity in the model.
            foreach (MatchingCluster matchingCluster in Model.Model.Instance.MatchingClusters)
            {
                XmlNode nodeMatchingCluster = xmlDefIMC.CreateElement(
                    Properties.Resources.IMC_MATCHING_CLUSTERS_NAME, 
                    rootOfXmlFile.NamespaceURI);
                XmlAttribute attributeMatchingClusterName = xmlDefIMC.CreateAttribute(
                    Properties.Resources.IMC_MATCHING_CLUSTERS_ATTR_NAME);
                attributeMatchingClusterName.Value = matchingCluster.Name;
                nodeMatchingCluster.Attributes.Append(attributeMatchingClusterName);

                foreach (MatchingClusterIdentity identity in matchingCluster.Identities)
                {
                    XmlNode nodeIdentity = xmlDefIMC.CreateElement(Properties.Resources.IMC_CLUSTER_NAME, rootOfXmlFile.NamespaceURI);
                    XmlAttribute attributeIdentityName = xmlDefIMC.CreateAttribute(Properties.Resources.IMC_CLUSTER_ATTR_IDENTITY);
                    // Each entry refers to its identity by name only, so this name must be the
                    // same as the one written on the identity element above.
                    attributeIdentityName.Value = identity.CorrespondingIdentity.Name;
                    nodeIdentity.Attributes.Append(attributeIdentityName);
                    nodeIdentity.InnerText = identity.ClusterName;
                    nodeMatchingCluster.AppendChild(nodeIdentity);
                }

                rootOfXmlFile.AppendChild(nodeMatchingCluster);

            }

            // create directory if not existing
            FileInfo fInfo = new FileInfo(filePath);

            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(fInfo.DirectoryName))
            {
                Directory.CreateDirectory(fInfo.DirectoryName);
            }
            // Save overwrites an existing file at this path.
            xmlDefIMC.Save(filePath);

            return !result;
        }

        /// <summary>
        /// This method resets the static part of the MultiConfigDefFile. 
        /// For now it only clears the Log Messages.
        /// </summary>
        internal static void ResetLogs()
        {
            // Call this before a new run so logs from an earlier generation are not written again.
            MultiConfigDefFile.LogSequence.Clear();
        }
    }
}
