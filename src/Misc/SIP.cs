/*
 * Describes a SIP folder on disk and builds multi-ECU project files from XML templates. SIP
 * settles its folder in the constructor and then answers questions lazily: the version-based flags
 * read version.info once that file exists, and the platform, compiler and derivative lists are
 * parsed together from SupportedTargets.xml on first request. IsCFG5SIP, ContainsFBLExtractor and
 * the static folder tests query the file system on every call. MECU_FileCreator takes the template
 * type from Helper.CheckMECUPossible and fills in the master extract, the project name and the
 * further extracts, then saves the file and creates its folder if needed. SetProjectName updates
 * the name in a file that already exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Properties;
using System.Xml;
using System.Windows.Forms;

namespace DVProjectAssistant.Misc
{
    #region SIP Implementation

    #region SIP
    /// <summary>
    /// Defines a single SIP element
    /// </summary>
    public class SIP : ISIP
    {
        #region fields
        private string mName;

        /// <summary>
        /// Folder the SIP is read from; the constructor may replace the given path with its
        /// Generators/Components subfolder.
        /// </summary>
        private string mPath;

        /// <summary>
        /// Parsed version.info. It stays null until the file is found, so every version-based
        /// property tries to read it again while it is null.
        /// </summary>
        private SIPVersionInfo mSIPVersionInfo;

        /// <summary>
        /// Platform names in order of first appearance in SupportedTargets.xml. GetSupported
        /// creates this list and both maps below in one step, so all three are either null or set
        /// together.
        /// </summary>
        private List<string> mPlatformKeys;
        /// <summary>
        /// Maps a platform name to its compiler names, each name stored once;
        /// GetSupportedCompilersByPlatform hands out these stored arrays.
        /// </summary>
        private Dictionary<string, string[]> mPlatformCompiler;
        /// <summary>
        /// Maps a platform name to its derivative names, each name stored once, and is filled in
        /// the same pass as the compiler map.
        /// </summary>
        private Dictionary<string, string[]> mPlatformDerivative;

        /// <summary>
        /// Set on the first IsASR4 read so the prefix check runs only once; mIsASR4 then keeps the
        /// answer, which is false if no version info existed at that time.
        /// </summary>
        private bool mIsASR4Evaluated;
        private bool mIsASR4;
        /// <summary>
        /// Limits the version-read warning in RelNumber to one display per instance.
        /// </summary>
        private bool mMessageDisplayed = false;
        #endregion

        #region SIP creation
        /// <summary>
        /// Creates an instance of SIP  containing 
        /// its name, path and requirements to the environment
        /// </summary>
        /// <param name="name">name of the SIP, a.k.a Folder Name</param>
        /// <param name="path">path to SIP</param>
        public SIP(string name, string path)
        {
            mName = name;
            mPath = path;
            // Cached data starts empty; the properties and Get methods load the version info and
            // platform lists on first use.
            mPlatformCompiler = null;
            mPlatformDerivative = null;
            mPlatformKeys = null;
            mSIPVersionInfo = null;
            mIsASR4Evaluated = false;
            // When path/Generators/Components holds a SupportedTargets.xml, that subfolder becomes
            // the SIP path. For example, a path P whose P/Generators/Components contains the file
            // is stored as P/Generators/Components.
            if (IsDirSIPRoot(mPath))
            {// if the project was created on a dvws that had been imported , then the path might be wrong !
                mPath = GetDirSIPRoot(mPath);            
            }
            mMessageDisplayed = false;
        }
        #endregion

        #region properties & methods
        public string Name
        {
            get { return mName; }
        }

        public string Path
        {
            get { return mPath; }
        }

        public bool IsFBLSIP
        {
            get
            {
                // version.info is loaded lazily; while it is absent the result is false and the
                // next read looks for the file again.
                if (mSIPVersionInfo == null)
                {
                    SetSIPVersionInfo();
                }

                if (mSIPVersionInfo != null)
                {
                    return mSIPVersionInfo.IsFBLSIP;
                }
                else
                {
                    return false;
                }
            }
        }

        public int RelNumber
        {
            get
            {
                if (mSIPVersionInfo == null)
                {
                    SetSIPVersionInfo();
                }

                if (mSIPVersionInfo != null)
                {
                    string sipVersion = mSIPVersionInfo.Sip;
                    if (!String.IsNullOrEmpty(sipVersion))
                    {
                        // Only the major part counts: "4.2.1" yields 4. System.Version needs at
                        // least two numeric components, so "4" or non-numeric text throws and
                        // leads to the warning and a result of 0.
                        try
                        {
                            Version result = new Version(sipVersion);
                            return result.Major;
                        }
                        catch
                        {
                            if (!mMessageDisplayed)
                            {
                                mMessageDisplayed = true;
                                MessageBox.Show(
                                    "SIP version could not be read. " +
                                    "The involved tools will use their default AUTOSAR version.", 
                                    "Error reading SIP version", 
                                    MessageBoxButtons.OK, MessageBoxIcon.Warning, 
                                    MessageBoxDefaultButton.Button1);
                            }
                        }                        
                    }
                }

                // 0 means no usable version: version.info is missing, its version text is empty or
                // it could not be parsed. The string is parsed again on every read.
                return 0;
            }
        }

        public bool IsASR4
        {
            get
            {
                // The answer is cached after the first read even if version.info did not exist
                // then, so a file that appears later is not taken into account.
                if (!mIsASR4Evaluated)
                {
                    mIsASR4Evaluated = true;

                    if (mSIPVersionInfo == null)
                    {
                        SetSIPVersionInfo();
                    }

                    if (mSIPVersionInfo != null)
                    {
                        // Only the start of the lower-cased Slp text is checked, so any Slp
                        // beginning with either prefix counts, whatever follows it.
                        mIsASR4 = mSIPVersionInfo.Slp.ToLower().StartsWith("msr selrozo")
                            || mSIPVersionInfo.Slp.ToLower().StartsWith("ccs");
                    }
                }

                return mIsASR4;
            }
        }

        public bool IsCFG5SIP
        {
            get
            {
                // Nothing is cached: each read queries the file system. A SupportedTargets.xml
                // directly in the SIP folder rules out CFG5 before the parent folders are
                // examined.
                if (!String.IsNullOrEmpty(mPath))
                {
                    DirectoryInfo dir = new DirectoryInfo(mPath);
                    if (dir.Exists)
                    {
                        FileInfo[] fi = dir.GetFiles("SupportedTargets.xml");
                        if (fi.Length > 0) // bei MSR SIPs gibt es noch ein SupportedTargets.xml im Rootverzeichnis, bei einem CFG5 SIP jedoch nicht mehr
                        {
                            return false;
                        }

                        // The folder two levels above the SIP path is searched. For .../A/B/C, the
                        // subfolders of .../A are compared case-insensitively with the CFG5 root
                        // folder name from the resources.
                        DirectoryInfo parent = Directory.GetParent(mPath);
                        parent = parent.Parent;
                    	if (parent.Exists)
                        {
                            DirectoryInfo[] contribDirs = parent.GetDirectories();
                            foreach (DirectoryInfo contribDir in contribDirs)
                            {
                                if (contribDir.Name.ToLower().Equals(Properties.Resources.CFG5_ROOT_DIRNAME.ToLower()))
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
                return false;
            }
        }
        
        public bool IsTelbevoSIP
        {
            get
            {
                if (mSIPVersionInfo == null)
                {
                    SetSIPVersionInfo();
                }

                if (mSIPVersionInfo != null)
                {
                    // Like IsFBLSIP, this flag comes from version.info and reads false while that
                    // file is missing.
                    return mSIPVersionInfo.IsTelbevoSIP;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool IsEvlelixSIP
        {
            get
            {
                if (mSIPVersionInfo == null)
                {
                    SetSIPVersionInfo();
                }

                if (mSIPVersionInfo != null)
                {
                    return mSIPVersionInfo.IsEvlelixSIP;
                }
                else
                {
                    return false;
                }
            }
        }

        public bool ContainsFBLExtractor
        {           
            get
            {
                // A new tool object is created on every read, so the answer reflects the SIP
                // folder at the time of the call.
                ToolApplToFbl fbl = new ToolApplToFbl(mPath);
                return fbl.Exists;
            }
        }
        #endregion

        #region private functions

        /// <summary>
        /// Reads the version info for the SIP
        /// </summary>
        private void SetSIPVersionInfo()
        {
            // The file is looked up directly in the SIP folder. When it is missing,
            // mSIPVersionInfo stays null and no error is raised.
            string sipVersionPath =  System.IO.Path.Combine(mPath, @"version.info");
            if (File.Exists(sipVersionPath))
            {
                mSIPVersionInfo = SIPVersionInfo.Load(sipVersionPath);
            }
        }

        /// <summary>
        /// Returns the supported platforms out of the SIP
        /// </summary>
        /// <returns></returns>
        public string[] GetSupportedPlatforms()
        {
            // SupportedTargets.xml is parsed lazily; if the file cannot be found the collections
            // stay null and the next call tries again.
            if (mPlatformKeys == null)
            {
                GetSupported();
            }

            if (mPlatformKeys == null)
            {
                return new string[] { };
            }

            // ToArray returns a new array, so callers cannot change the stored key list.
            return mPlatformKeys.ToArray();
        }

        /// <summary>
        /// Gets a list of compilers for the platform passed as parameter
        /// </summary>
        /// <param name="platform">platform key</param>
        /// <returns></returns>
        public string[] GetSupportedCompilersByPlatform(string platform)
        {
            if (mPlatformCompiler == null)
            {
                GetSupported();
            }

            if (mPlatformCompiler == null)
            {
                return new string[] { };
            }

            if (mPlatformCompiler.ContainsKey(platform))
            {
                // The stored array itself is returned, not a copy. The platform lookup is
                // case-sensitive, and an unknown platform yields an empty array.
                return mPlatformCompiler[platform];
            }

            return new string[] { };
        }

        /// <summary>
        /// Gets a list of derivates for the platform passed as parameter
        /// </summary>
        /// <param name="platform">platform key</param>
        /// <returns></returns>
        public string[] GetSupportedDerivativesByPlatform(string platform)
        {
            if (mPlatformDerivative == null)
            {
                GetSupported();
            }

            if (mPlatformDerivative == null)
            {
                return new string[] { };
            }

            if (mPlatformDerivative.ContainsKey(platform))
            {
                // Same lookup rules as for compilers: an exact, case-sensitive key, the stored
                // array is returned, and an unknown platform yields an empty array.
                return mPlatformDerivative[platform];
            }

            return new string[] { };
        }

        /// <summary>
        /// Reads the SupportedTargets file if this is suppported by the SIP configured
        /// </summary>
        /// <returns></returns>
        private void GetSupported()
        {
            if (Directory.Exists(mPath))
            {
                string[] fileNamesInDir = null;
                try
                {
                    // Only the top folder is searched; an access error leaves all three
                    // collections null.
                    fileNamesInDir = Directory.GetFiles(mPath, "SupportedTargets.xml", SearchOption.TopDirectoryOnly);
                }
                catch
                {
                    return;
                }

                if ((fileNamesInDir != null) && (fileNamesInDir.Length > 0))
                {
                    string filePath = fileNamesInDir[0];
                    try
                    {
                        // The collections are created before the XML is loaded. A file that fails
                        // to parse therefore leaves them empty but not null, and later requests
                        // return empty arrays without retrying.
                        mPlatformKeys = new List<string>();
                        mPlatformCompiler = new Dictionary<string, string[]>();
                        mPlatformDerivative = new Dictionary<string, string[]>();

                        XmlDocument doc = new XmlDocument();
                        doc.Load(filePath);

                        // The absolute path needs a root element named platforms with no
                        // namespace; any other root yields no platforms.
                        XmlNodeList platforms = doc.SelectNodes("/platforms/platform");
                        foreach (XmlNode platform in platforms)
                        {
                            try
                            {
                                // A platform element without a name attribute throws here and is
                                // skipped by the outer catch, so the collections are not changed
                                // for it.
                                string platformKey = platform.Attributes["name"].Value;
                                XmlNodeList compiler = platform.SelectNodes("./compilers/compiler");
                                List<string> compilerValues = new List<string>();

                                // Repeated platform elements are merged: names already stored come
                                // first and new names are appended once each. For example,
                                // platform X listed with compilers a,b and again with b,c ends
                                // with a,b,c.
                                if (mPlatformCompiler.ContainsKey(platformKey))
                                {
                                    compilerValues.AddRange(mPlatformCompiler[platformKey]);
                                }

                                foreach (XmlNode comp in compiler)
                                {
                                    try
                                    {
                                        // A compiler element without a name attribute is skipped
                                        // silently; the other compilers of the same platform are
                                        // still read.
                                        string compilerName = comp.Attributes["name"].Value;
                                        if (!compilerValues.Contains(compilerName))
                                        {
                                            compilerValues.Add(comp.Attributes["name"].Value);
                                        }
                                    }
                                    catch // if attributes not existing 
                                    {
                                    }
                                }
                                if (!mPlatformCompiler.ContainsKey(platformKey))
                                {
                                    mPlatformCompiler.Add(platformKey, compilerValues.ToArray());
                                }
                                else
                                {
                                    mPlatformCompiler[platformKey] = compilerValues.ToArray();
                                }

                                // Derivatives are merged across repeated platform elements in the
                                // same way as compilers, with names already stored first and new
                                // ones appended once.
                                XmlNodeList derivative = platform.SelectNodes("./derivatives/derivative");
                                List<string> derivativeValues = new List<string>();

                                if (mPlatformDerivative.ContainsKey(platformKey))
                                {
                                    derivativeValues.AddRange(mPlatformDerivative[platformKey]);
                                }

                                foreach (XmlNode deriv in derivative)
                                {
                                    try
                                    {
                                        string derivName = deriv.Attributes["name"].Value;
                                        if (!derivativeValues.Contains(derivName))
                                        {
                                            derivativeValues.Add(deriv.Attributes["name"].Value);
                                        }
                                    }
                                    catch // if attributes not existing 
                                    {
                                    }
                                }
                                if (!mPlatformDerivative.ContainsKey(platformKey))
                                {
                                    mPlatformDerivative.Add(platformKey, derivativeValues.ToArray());
                                }
                                else
                                {
                                    mPlatformDerivative[platformKey] = derivativeValues.ToArray();
                                }
                                // The key is added only after both maps were updated, and only
                                // once, so the key list keeps the order of first appearance.
                                if (!mPlatformKeys.Contains(platformKey))
                                {
                                    mPlatformKeys.Add(platformKey);
                                }
                            }
                            catch // if attributes not existing 
                            {
                            }
                        }
                    }
                    catch 
                    {
                    }

                }
            }
        }
        #endregion

        #region static functions
        /// <summary>
        /// Checks whether the folder contains an SIP or an dvws
        /// </summary>
        /// <param name="path">path to check</param>
        /// <returns></returns>
        public static bool IsDirSIP(string path)
        {
            // A folder counts as a SIP when it holds SupportedTargets.xml directly; subfolders are
            // not searched.
            string dvActionInfo = System.IO.Path.Combine(path, @"SupportedTargets.xml");
            if (File.Exists(dvActionInfo))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool IsDirSIPRoot(string path)
        {
            // Tests the Generators/Components subfolder of path, not path itself.
            return IsDirSIP(GetDirSIPRoot(path));    
        }

        public static string GetDirSIPRoot(string path)
        {
            // A null path gives null; otherwise Generators and Components are joined with the
            // platform's directory separator and appended to path.
            if (path != null)
              return System.IO.Path.Combine(path, @"Generators" + System.IO.Path.DirectorySeparatorChar + @"Components");
            return null;
        }
        #endregion
    }
    #endregion
    #endregion

    #region MECU PROJECTFILE
    public class MECU_FileCreator
    {
        #region IsMECUPoss
        /// <summary>
        /// The enum values are explicit. V1 and V2 choose between the TemplMecu and TemplMecuV2
        /// resource templates in the methods below.
        /// </summary>
        public enum MECU_Type
        {
            Invalid = 0,
            V1 = 1,
            V2 = 2
        };
        #endregion
        #region public
        public static void ProjectToMecu(DataModel.IDataModel prj, string masterEx, string file)
        {
            string reason;
            // The reason text is not used here; only the returned type chooses the template.
            MECU_Type mecuTyp = Helper.CheckMECUPossible(prj.Folders.SIPFullPath, out reason);
            XmlDocument xmlMECU = new XmlDocument();
            if (mecuTyp == MECU_Type.V1)
            {
                xmlMECU.LoadXml(Properties.Resources.TemplMecu);
            }
            else if (mecuTyp == MECU_Type.V2)
            {
                xmlMECU.LoadXml(Properties.Resources.TemplMecuV2);
            }

            // local-name() makes the XPath ignore namespaces. The query finds the master element
            // inside the source-extracts element, which lies under the root configuration element.
            XmlNode master = xmlMECU.SelectSingleNode("//*[local-name() ='" + Properties.Resources.XPATH_MECU_ROOT_DVMULTIECU_CONFIG 
                + "']" + "//*[local-name() ='" + Properties.Resources.XPATH_MECU_SOURCE_ECUEXS + "']"
                + "//*[local-name() ='" + Properties.Resources.XPATH_MECU_MASTER + "']");
            master.InnerText = masterEx;

            XmlNode prjname = xmlMECU.SelectSingleNode("//*[local-name() ='" + Properties.Resources.XPATH_MECU_ROOT_DVMULTIECU_CONFIG 
                + "']" + "//*[local-name() ='"
                + Properties.Resources.XPATH_MECU_ECU_NAME + "']");
            prjname.InnerText = prj.General.Name;
            
            foreach (string s in prj.Input.ECUEXs)
            {
                // The comparison is exact and case-sensitive, so the master is skipped only on an
                // exact match. Every other entry, duplicates included, becomes its own element.
                if (!s.Equals(masterEx))
                {
                    // Creating the element in the master's namespace keeps it in the template's
                    // namespace; otherwise XmlDocument would write an empty namespace declaration
                    // on it.
                    XmlNode node = xmlMECU.CreateElement(Properties.Resources.MECU_EXTR_NAME, master.NamespaceURI);
                    node.InnerText = s;
                    // The extracts follow the master in the order of prj.Input.ECUEXs.
                    master.ParentNode.AppendChild(node);
                }
            }

            // The target folder is created when it is missing so that Save does not fail for a new
            // project location; an existing file is overwritten.
            FileInfo fiPrj = new FileInfo(file);            
            if (!Directory.Exists(fiPrj.DirectoryName))
            {
                Directory.CreateDirectory(fiPrj.DirectoryName);
            }
            xmlMECU.Save(file);
        }

        public static void SetProjectName(DataModel.IDataModel prj, string file)
        {
            try
            {
                XmlDocument xmlMECU = new XmlDocument();
                // Any failure from loading to saving is caught below and only logged, so callers
                // get no exception.
                xmlMECU.Load(file);

                XmlNode prjname = xmlMECU.SelectSingleNode(
                    "//*[local-name() ='" + Properties.Resources.XPATH_MECU_ROOT_DVMULTIECU_CONFIG
                    + "']" + "//*[local-name() ='"
                    + Properties.Resources.XPATH_MECU_ECU_NAME + "']");
                if (prjname == null)
                {
                    // A file without the name element gets one inserted directly after the
                    // SourceECUExtracts element, in that element's namespace. InsertAfter needs
                    // that element to be a direct child of root; otherwise the exception is
                    // logged.
                    XmlNode root = xmlMECU.SelectSingleNode(
                                    "//*[local-name() ='" + Properties.Resources.XPATH_MECU_ROOT_DVMULTIECU_CONFIG + "']");
                    XmlNode referenceNode = xmlMECU.SelectSingleNode("//*[local-name() ='SourceECUExtracts']");
                    prjname = xmlMECU.CreateElement(Properties.Resources.XPATH_MECU_ECU_NAME, referenceNode.NamespaceURI);
                    prjname = root.InsertAfter(prjname, referenceNode);
                }

                // The file is rewritten only when the stored name differs, so an unchanged name
                // leaves the file untouched.
                if (!prj.General.Name.Equals(prjname.InnerText))
                {
                    prjname.InnerText = prj.General.Name;
                    xmlMECU.Save(file);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_SET_PRJNAME_MECU_FAILED + ex.Message);
            }
        }

        public static void FilesToMecu(string[] ecuExFiles, string masterFile, string file)
        {
            string reason;
            // The project comes from the shared Project.Instance, not a parameter, so its SIP path
            // decides the template and its name is written as the ECU name.
            DataModel.IDataModel prj = DataModel.Project.Instance;
            MECU_Type mecuTyp = Helper.CheckMECUPossible(prj.Folders.SIPFullPath, out reason);
            XmlDocument xmlMECU = new XmlDocument();
            // Any result other than V1, Invalid included, loads the V2 template.
            if (mecuTyp == MECU_Type.V1)
            {
                xmlMECU.LoadXml(Properties.Resources.TemplMecu);
            }
            else
            {
                xmlMECU.LoadXml(Properties.Resources.TemplMecuV2);
            }
            XmlNode master = xmlMECU.SelectSingleNode("//*[local-name() ='" + Properties.Resources.XPATH_MECU_ROOT_DVMULTIECU_CONFIG
                + "']" + "//*[local-name() ='" + Properties.Resources.XPATH_MECU_SOURCE_ECUEXS + "']"
                + "//*[local-name() ='" + Properties.Resources.XPATH_MECU_MASTER + "']");
            master.InnerText = masterFile;

            XmlNode prjname = xmlMECU.SelectSingleNode("//*[local-name() ='" + Properties.Resources.XPATH_MECU_ROOT_DVMULTIECU_CONFIG 
                + "']" + "//*[local-name() ='" + Properties.Resources.XPATH_MECU_ECU_NAME + "']");
            prjname.InnerText = prj.General.Name;

            // The merging extracts follow the master in the order of ecuExFiles.
            foreach (string s in ecuExFiles)
            {
                // Unlike ProjectToMecu, no entry is compared with the master, so a master file
                // that is also listed in ecuExFiles is written twice.
                XmlNode node = xmlMECU.CreateElement(Properties.Resources.MECU_EXTR_NAME, master.NamespaceURI);
                node.InnerText = s;
                master.ParentNode.AppendChild(node);
            }

            // As in ProjectToMecu, the target folder is created when missing and an existing file
            // is overwritten.
            FileInfo fiPrj = new FileInfo(file);            
            if (!Directory.Exists(fiPrj.DirectoryName))
            {
                Directory.CreateDirectory(fiPrj.DirectoryName);
            }
            xmlMECU.Save(file);
        }
        #endregion
    }
    #endregion
}
