/*
 * Holds one shared model of input files, their clusters and identities, and a map of converted
 * files, and can also read cluster names straight from XML files. Callers reach the model through
 * Instance, which creates it on first use. Reset swaps in an empty model, so later Instance calls
 * see fresh lists. The query methods walk mFiles on every call and build new lists, so they
 * reflect whatever Files holds at that moment. GetClustersFromFiles is static and does not touch
 * the shared state.
 */
using System.Collections.Generic;
using System.Xml;

namespace DVProjectAssistant.Forms.MultiConfig.Model
{
    public class Model
    {
        /// <summary>
        /// The one shared model, created lazily by Instance and replaced by Reset.
        /// </summary>
        private static Model instance;
        private List<InputFile> mFiles;
        private List<MatchingCluster> mMatchingClusters;
        private Dictionary<string, string> mConvertedFilesMap;

        /// <summary>
        /// Private, so Instance and Reset are the only places that create a model.
        /// </summary>
        private Model()
        {
            mFiles = new List<InputFile>();
            mMatchingClusters = new List<MatchingCluster>();
            mConvertedFilesMap = new Dictionary<string, string>();
        }

        public static Model Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Model();
                }
                return instance;
            }
        }

        public List<InputFile> Files
        {
            get
            {
                return mFiles;
            }
        }

        public List<MatchingCluster> MatchingClusters
        {
            get
            {
                return mMatchingClusters;
            }
        }

        public List<string> GetFileList()
        {
            List<string> lFiles = new List<string>();
            foreach (InputFile file in mFiles)
            {
                lFiles.Add(file.FilePath);
            }
            return lFiles;
        }

        /// <summary>
        /// Keeps only files whose IsFrTp is false, the complement of GetFileListFrTpOnly, so the
        /// two lists together cover Files.
        /// </summary>
        public List<string> GetFileListWithoutFrTp()
        {
            List<string> lFiles = new List<string>();
            foreach (InputFile file in mFiles)
            {
                if (!file.IsFrTp)
                {
                    lFiles.Add(file.FilePath);
                }
            }
            return lFiles;
        }

        public List<string> GetFileListFrTpOnly()
        {
            List<string> lFiles = new List<string>();
            foreach (InputFile file in mFiles)
            {
                if (file.IsFrTp)
                {
                    lFiles.Add(file.FilePath);
                }
            }
            return lFiles;
        }

        /// <summary>
        /// Collects identities across all files and clusters in encounter order, skipping any that
        /// List.Contains finds already present under the Identity type's equality.
        /// </summary>
        public List<Identity> GetAllIdentities()
        {
            List<Identity> lIdentities = new List<Identity>();
            foreach (InputFile file in mFiles)
            {
                foreach (Cluster cluster in file.Clusters)
                {
                    foreach (Identity identity in cluster.Identities)
                    {
                        if (!lIdentities.Contains(identity))
                        {
                            lIdentities.Add(identity);
                        }
                    }
                }
            }
            return lIdentities;
        }

        /// <summary>
        /// Returns the first identity whose name matches exactly and case-sensitively, or null if
        /// none does; it rebuilds the full identity list on every call.
        /// </summary>
        public Identity GetIdentityByName(string name)
        {
            List<Identity> lIdentities = GetAllIdentities();
            foreach(Identity identity in lIdentities)
            {
                if (identity.Name.Equals(name))
                {
                    return identity;
                }
            }
            return null;
        }

        /// <summary>
        /// Only the static reference changes, so code still holding the old model through a saved
        /// reference keeps the old lists and map.
        /// </summary>
        public void Reset()
        {
            instance = new Model();
        }

        public Dictionary<string, string> ConvertedFilesMap
        {
            get
            {
                return mConvertedFilesMap;
            }
            set
            {
                mConvertedFilesMap = value;
            }
        }

        /// <summary>
        /// Collects the distinct lowercased SHORT-NAME values of CAN, LIN and FlexRay cluster
        /// elements from each file, in file order and then CAN, LIN, FlexRay order within a file.
        /// For example, "Body_CAN" in one file and "body_can" in another give the single entry
        /// "body_can".
        /// </summary>
        public static List<string> GetClustersFromFiles(List<string> files)
        {
            List<string> lClusters = new List<string>();
            foreach (string file in files)
            {
                try
                {
                    XmlDocument xDoc = new XmlDocument();
                    // With no resolver, Load does not fetch external resources such as DTDs
                    // referenced by the file.
                    xDoc.XmlResolver = null;
                    xDoc.Load(file);
                    List<XmlNodeList> xClusterLists = new List<XmlNodeList>();
                    // local-name() matches the element whatever namespace or prefix the file uses,
                    // so no namespace manager is needed.
                    XmlNodeList xCanClusters = xDoc.SelectNodes("//*[local-name()='CAN-CLUSTER']");
                    if (xCanClusters != null)
                    {
                        xClusterLists.Add(xCanClusters);
                    }
                    XmlNodeList xLinClusters = xDoc.SelectNodes("//*[local-name()='LIN-CLUSTER']");
                    if (xLinClusters != null)
                    {
                        xClusterLists.Add(xLinClusters);
                    }
                    XmlNodeList xFlexrayClusters = xDoc.SelectNodes("//*[local-name()='FLEXRAY-CLUSTER']");
                    if (xFlexrayClusters != null)
                    {
                        xClusterLists.Add(xFlexrayClusters);
                    }
                    foreach (XmlNodeList xList in xClusterLists)
                    {
                        foreach (XmlNode xCluster in xList)
                        {
                            //Only check for SHORT-NAME, because all cluster entries have a Short-Name entry:
                            XmlNode xName = xCluster.SelectSingleNode("./*[local-name()='SHORT-NAME']");
                            // Clusters with a missing or empty SHORT-NAME are left out.
                            if (xName != null && !string.IsNullOrEmpty(xName.InnerText))
                            {
                                if (!lClusters.Contains(xName.InnerText.ToLower()))
                                {
                                    lClusters.Add(xName.InnerText.ToLower());
                                }
                            }
                        }
                    }
                }
                catch
                {
                    //That file is not good
                }
            }
            return lClusters;
        }
    }
}
