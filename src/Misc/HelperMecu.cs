/*
 * Reads a mecu XML file to list the master and merging extract files it references, and rewrites
 * such a file so those references keep only file names. Elements are matched by local name, so any
 * namespace prefix works. GetReferencedFilePaths resolves relative entries against the mecu file's
 * folder, so after TrimPaths the extracts are found only if they sit beside the mecu file.
 */
using System.Collections.Generic;
using System.Xml;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Helper class for mecu files.
    /// </summary>
    public static class HelperMecu
    {
        /// <summary>
        /// The master extract comes first, then merging extracts in document order; duplicates are
        /// kept. An empty or missing mecu path gives an empty array.
        /// </summary>
        public static string[] GetReferencedFilePaths(string mecuFile)
        {
            List<string> ret = new List<string>();

            if (!string.IsNullOrEmpty(mecuFile))
            {
                string resolvedPath = Helper.ResolvePath(mecuFile);
                if (System.IO.File.Exists(resolvedPath))
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    // A null resolver stops the loader from fetching external resources such as a
                    // DTD.
                    xmlDocument.XmlResolver = null;
                    xmlDocument.Load(resolvedPath);

                    XmlNode masterExtractNode = xmlDocument.SelectSingleNode("//*[local-name()='MasterExtract']");
                    string masterExtractPath;
                    if (masterExtractNode != null && !string.IsNullOrEmpty(masterExtractNode.InnerText))
                    {
                        masterExtractPath = masterExtractNode.InnerText;
                        if (!System.IO.Path.IsPathRooted(masterExtractPath))
                        {
                            // For example, entry "sub\m.arxml" in a mecu file in folder "p"
                            // becomes "p\sub\m.arxml".
                            masterExtractPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(resolvedPath), masterExtractPath);
                        }

                        // Entries naming files that do not exist are skipped without error.
                        if (System.IO.File.Exists(masterExtractPath))
                        {
                            ret.Add(masterExtractPath);
                        }
                    }

                    XmlNodeList mergingExtractNodes = xmlDocument.SelectNodes("//*[local-name()='MergingExtract']");
                    if (mergingExtractNodes != null)
                    {
                        foreach (System.Xml.XmlNode node in mergingExtractNodes)
                        {
                            if (!string.IsNullOrEmpty(node.InnerText))
                            {
                                var mergingExtractFilePath = node.InnerText;
                                if (!System.IO.Path.IsPathRooted(mergingExtractFilePath))
                                {
                                    mergingExtractFilePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(resolvedPath), mergingExtractFilePath);
                                }

                                if (System.IO.File.Exists(mergingExtractFilePath))
                                {
                                    ret.Add(mergingExtractFilePath);
                                }
                            }
                        }
                    }
                }
            }

            return ret.ToArray();
        }

        /// <summary>
        /// Unlike GetReferencedFilePaths, this uses the given path as is, without
        /// Helper.ResolvePath.
        /// </summary>
        public static void TrimPaths(string mecuFile)
        {
            if (!string.IsNullOrEmpty(mecuFile) && System.IO.File.Exists(mecuFile))
            {
                XmlDocument xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.Load(mecuFile);

                XmlNode masterExtractNode = xmlDocument.SelectSingleNode("//*[local-name()='MasterExtract']");
                if (masterExtractNode != null && !string.IsNullOrEmpty(masterExtractNode.InnerText))
                {
                    // For example, "sub\m.arxml" becomes "m.arxml".
                    masterExtractNode.InnerText = System.IO.Path.GetFileName(masterExtractNode.InnerText);
                }

                XmlNodeList mergingExtractNodes = xmlDocument.SelectNodes("//*[local-name()='MergingExtract']");
                if (mergingExtractNodes != null)
                {
                    foreach (System.Xml.XmlNode node in mergingExtractNodes)
                    {
                        if (!string.IsNullOrEmpty(node.InnerText))
                        {
                            node.InnerText = System.IO.Path.GetFileName(node.InnerText);
                        }
                    }
                }

                // Overwrites the mecu file in place.
                xmlDocument.Save(mecuFile);
            }
        }
    }
}
