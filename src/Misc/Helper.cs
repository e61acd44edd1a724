/*
 * Static helpers for the project tool, in four groups. The first group resolves paths and makes
 * them relative against the project folder. The second copies, deletes and backs up files and
 * workspaces. The third inspects XML input files by element local names, so namespace prefixes do
 * not matter. The fourth reads file version info of tool binaries to pick a schema or feature
 * level. Methods that take no path read the Project.Instance singleton, so its folders, tools and
 * name must be set first; the methods taking a project file path parse that XML directly. Many
 * methods catch exceptions and return a fallback (false, empty array or null), some after logging.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;
using System.Xml;
using System.Diagnostics;
using System.Windows.Forms;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Properties;


namespace DVProjectAssistant.Misc
{
    public class Helper
    {
        /// <summary>
        /// Returns a rooted path unchanged; otherwise joins it to root and normalizes it, so root
        /// "C:\P" with path "..\X" gives "C:\X". Unlike the single-argument overload, an empty path
        /// is not special-cased and yields the normalized root itself.
        /// </summary>
        public static string ResolvePath(string root, string path)
        {
            string result = string.Empty;
            if (Path.IsPathRooted(path))
            {
                result = path;
            }
            else
            {
                result = Path.GetFullPath(root + Path.DirectorySeparatorChar + path);
            }
            return result;
        }
        public static string GetPrjFilePath(IDataModel prj)
        {
            // Builds "<project folder>\<project name>.<extension>" from the resource extension;
            // DeleteDPAFile builds the same path inline, so both must change together.
            return prj.Additional.ProjectFolder + Path.DirectorySeparatorChar + prj.General.Name + "." + Properties.Resources.PRJ_FILE_EXTENSION;
        }
        public static string GetTimeStamp()
        {
            // Quoting the separators keeps them literal, and the pattern has no colons or slashes,
            // so the result can be used directly in file and folder names.
            return DateTime.Now.ToString("yyyy'-'MM'-'dd'_'HH'-'mm'-'ss");
        }
        /// <summary>
        /// The counter is appended without a separator: an existing "Backup" becomes "Backup0", or
        /// "Backup1" if that exists too. The directory is only named here, not created, so a later
        /// caller must create it.
        /// </summary>
        public static string MakeDirectoryUnique(string directory)
        {
            if (Directory.Exists(directory))
            {
                for (ulong i = 0; i < ulong.MaxValue; i++)
                {
                    if (!Directory.Exists(directory + i))
                    {
                        directory = directory + i;
                        break;
                    }
                }
            }
            return directory;
        }

        #region ProjectAssistant helper functions
        /// <summary>
        /// Splitting on "\n" alone leaves "\r" on lines of CRLF text, so "a\r\nb" gives "a\r" and
        /// "b"; blank lines are dropped, and null or empty input gives an empty array.
        /// </summary>
        public static string [] FormatExceptionMessage(string msg)
        {
            if (!String.IsNullOrEmpty(msg))
                return msg.Split(new string[]{"\n"}, StringSplitOptions.RemoveEmptyEntries);
            return new string[]{};
        }
        /// <summary>
        /// Relative paths are resolved against the project folder of Project.Instance; null or
        /// empty input returns an empty string rather than the project folder.
        /// </summary>
        public static string ResolvePath(string path)
        {
            string resPath = String.Empty;
            if (!String.IsNullOrEmpty(path))
            {
                if (Path.IsPathRooted(path))
                {
                    resPath = path;
                }
                else
                {                  
                    // Only this branch touches the singleton, so rooted paths resolve even before
                    // a project is loaded.
                    IDataModel prj = Project.Instance;
                    resPath = Path.GetFullPath(prj.Additional.ProjectFolder + Path.DirectorySeparatorChar + path);
                    
                }
            }
            return resPath; ;
            
            
        }
        public static void DeleteDPAFile()
        {
            // Any failure while locating or deleting the project file is swallowed, so callers
            // cannot tell whether the file was removed.
            try
            {
                IDataModel prj = Project.Instance;
                string prjFile = prj.Additional.ProjectFolder + Path.DirectorySeparatorChar + prj.General.Name + "." + Properties.Resources.PRJ_FILE_EXTENSION;
                if (File.Exists(prjFile))
                {
                    File.Delete(prjFile);
                }
            }
            catch
            {
                // ignore any problem
            }
        }
        /// <summary>
        /// Returns true when the file was deleted or did not exist at all, and false after logging
        /// when any step throws.
        /// </summary>
        public static bool RemoveDvWs(string path)
        {
            string dirToRemove;
            try
            {
                if(File.Exists(path))
                {
                    // The open workspace in the running COM instance is closed before its files
                    // are deleted.
                    if (ToolDvDevAccess.Instance.IsComInstanceAvailable)
                    {
                        ToolDvDevAccess.Instance.CallCloseWorkspace();
                    }
                    // A ".dev" workspace also owns a sibling folder "<name>_dev", for example
                    // "Ws.dev" and "Ws_dev". That folder is removed with all contents before the
                    // file, so if the folder is missing, the call throws, false is returned and
                    // the file stays.
                    if(Path.GetExtension(path).ToLower().Equals(".dev"))
                    {
                        dirToRemove = Path.GetDirectoryName(path) + Path.DirectorySeparatorChar
                            + Path.GetFileNameWithoutExtension(path) + "_dev";
                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteDirectory(dirToRemove,
                            Microsoft.VisualBasic.FileIO.DeleteDirectoryOption.DeleteAllContents);
                    }
                    Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(path);
                }
            }
            catch(Exception ex)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_ERROR_WS_DELETE + ex.Message);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Write protection is cleared before the copy because overwriting a read-only target
        /// fails. It is cleared again afterwards because the copy can carry the source's read-only
        /// flag.
        /// </summary>
        public static void CopyFile(string pathSrc, string pathDest)
        {
            // remove write protection
            Helper.RemoveWriteProtection(pathDest);
            File.Copy(pathSrc, pathDest, true);
            // remove write protection
            Helper.RemoveWriteProtection(pathDest);

        }
        /// <summary>
        /// Clears only the read-only bit and keeps every other attribute; a missing file is
        /// ignored.
        /// </summary>
        public static void RemoveWriteProtection(string path)
        {
            if (File.Exists(path))
            {
                FileAttributes attr = File.GetAttributes(path);
                if ((attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                {
                    attr = attr & ~FileAttributes.ReadOnly;
                    File.SetAttributes(path, attr);
                }
            }
        }
        /// <summary>
        /// Relative to the project folder of Project.Instance; see the two-argument overload for
        /// the algorithm.
        /// </summary>
        public static string MakePathRelative(string path)
        {
            return MakePathRelative(path, Project.Instance.Additional.ProjectFolder);
        }
        /// <summary>
        /// Splits both paths into segments after trimming outer separators and counts leading
        /// segments equal ignoring case. Each remaining base segment adds "..", then the remaining
        /// input segments follow. Example: base "C:\Prj\A", path "C:\Prj\B\f.arxml", two common
        /// segments, so ".\..\B\f.arxml". A path inside the base, such as "C:\Prj\X" against
        /// "C:\Prj", gives ".\X".
        /// </summary>
        public static string MakePathRelative(string path, string prjPath)
        {
            
            string [] expcetedBase = prjPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            string []inputPath = path.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            
            
            int common = 0;
            for(int i=0; i < Math.Min(expcetedBase.Length, inputPath.Length)   ; i++)
            {
                if(!expcetedBase[i].ToLower().Equals(inputPath[i].ToLower()))
                {
                    break;
                }
                common++;
            }
            // No shared first segment, such as another drive, means no relative form exists, so
            // the input is returned as is.
            if(common==0)
            {
                return path;
            }
            string newPath = string.Empty;
            for (int j = common; j < expcetedBase.Length;j++)
            {
                if (j > common)
                    newPath += Path.DirectorySeparatorChar;
                newPath += "..";
            }
            // Without any ".." the result starts at "." so it still reads as relative to the base
            // folder.
            newPath = newPath.Length == 0 ? "." : "." + Path.DirectorySeparatorChar + newPath;
            for (int k = common; k < inputPath.Length; k++)
            {
                newPath += Path.DirectorySeparatorChar + inputPath[k];
            }
            return newPath;
        }
        /// <summary>
        /// Uses the same segment-matching steps as MakePathRelative and returns the same shapes,
        /// for example "." plus the trailing folder names, or the input unchanged when nothing is
        /// shared.
        /// </summary>
        internal static string MakeFolderRelative(string path, string prjPath)
        {

            string[] expcetedBase = prjPath.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);
            string[] inputPath = path.Trim(Path.DirectorySeparatorChar).Split(Path.DirectorySeparatorChar);


            int common = 0;
            for (int i = 0; i < Math.Min(expcetedBase.Length, inputPath.Length); i++)
            {
                if (!expcetedBase[i].ToLower().Equals(inputPath[i].ToLower()))
                {
                    break;
                }
                common++;
            }
            if (common == 0)
            {
                return path;
            }
            string newPath = string.Empty;
            for (int j = common; j < expcetedBase.Length; j++)
            {
                if (j > common)
                    newPath += Path.DirectorySeparatorChar;
                newPath += "..";
            }
            newPath = newPath.Length == 0 ? "." : "." + Path.DirectorySeparatorChar + newPath;
            for (int k = common; k < inputPath.Length; k++)
            {
                newPath += Path.DirectorySeparatorChar + inputPath[k];
            }
            return newPath;
        }

        



        /// <summary>
        /// Keeps the part of file from the last occurrence of the project's ECUC folder text and
        /// prefixes ".". For ECUC ".\Config\ECUC" and file "C:\P\Config\ECUC\a.arxml" this gives
        /// ".\Config\ECUC\a.arxml". The file path must contain that folder text; otherwise
        /// LastIndexOf gives -1 and Substring throws.
        /// </summary>
        internal static string MakeFilesRelative(string file)
        {
            string prjFilePath = string.Empty;
            IDataModel prj = Project.Instance;
            // Dropping a leading "." lets the folder text be found inside an absolute path.
            string prjECUC = prj.Folders.ECUC.StartsWith(".") ? prj.Folders.ECUC.Substring(1) : prj.Folders.ECUC;
            string newPathOfFile = file.Substring(file.LastIndexOf(prjECUC));
            // A separator is inserted only when the kept part lacks one, so ECUC "Config\ECUC"
            // also yields ".\Config\ECUC\a.arxml".
            prjFilePath = "." + ((!newPathOfFile.StartsWith("" + Path.DirectorySeparatorChar)) ? "" + Path.DirectorySeparatorChar : "") + newPathOfFile;
            return prjFilePath;
        }
        /// <summary>
        /// Chooses the MECU schema version from two tool versions: the initial-configuration tool
        /// found via the SIP, and the COM instance. With both present, the two versions must agree
        /// on V1 or V2, else the result is Invalid and errMsg explains the mismatch. With only one
        /// present, that one decides. With neither present, the result is Invalid and errMsg stays
        /// empty.
        /// </summary>
        internal static MECU_FileCreator.MECU_Type CheckMECUPossible(string sipPath, out string errMsg)
        {
            MECU_FileCreator.MECU_Type result = MECU_FileCreator.MECU_Type.Invalid;
            bool isSupportedV2Cmp = false;
            bool isSupportedV2DV = false;
            bool comInstAvail = false;
            bool sipAvail = false;
            errMsg = string.Empty;
            if (!String.IsNullOrEmpty(sipPath))
            {
                // The tool is located from the parent folder of sipPath, not from sipPath itself.
                // A tool that cannot be found leaves sipAvail false instead of failing.
                ToolInitial initial = new ToolInitial(System.IO.Directory.GetParent(sipPath).FullName);
                if (initial.Exists)
                {
                    sipAvail = true;
                    System.Diagnostics.FileVersionInfo v = System.Diagnostics.FileVersionInfo.GetVersionInfo(initial.PathToExe);
                    // V2 support starts at file version 1.17: 1.16.x is not supported, 1.17.0 and
                    // 2.0 are.
                    if (v.FileMajorPart == 1)
                    {
                        if (v.FileMinorPart == 17)
                        {
                            if (v.FileBuildPart >= 0)
                            {
                                isSupportedV2Cmp = true;
                            }
                        }
                        else if (v.FileMinorPart > 17)
                        {
                            isSupportedV2Cmp = true;
                        }
                    }
                    else if (v.FileMajorPart > 1)
                    {
                        isSupportedV2Cmp = true;
                    }
                }
            }
            else
            {
                errMsg = "No Software Integration Package (SIP) selected. Please choose one in a previous step.";
                return result;
            }
            // check other version
            if (ToolDvDevAccess.Instance.IsComInstanceAvailable)
            {
                comInstAvail = true;
                System.Diagnostics.FileVersionInfo v = ToolDvDevAccess.Instance.ComInstanceVersionInfo;
                if (v != null)
                {
                    // V2 support on this side starts at 3.0 with private part 3: 3.0.x.2 is not
                    // supported, 3.0.x.3, 3.1 and 4.0 are.
                    if (v.FileMajorPart == 3)
                    {
                        if (v.FileMinorPart == 0)
                        {
                            if (v.FilePrivatePart >= 3)
                            {
                                isSupportedV2DV = true;
                            }
                        }
                        else if (v.FileMinorPart > 0)
                        {
                            isSupportedV2DV = true;
                        }
                    }
                    else if (v.FileMajorPart > 3)
                    {
                        isSupportedV2DV = true;
                    }
                }
            }
            else if (ToolDvDevAccess.Instance.IsDllInstanceAvailable)
            {
                isSupportedV2DV = true;
            }
            if (comInstAvail && sipAvail)
            {
                if (isSupportedV2DV && isSupportedV2Cmp)
                {
                    result = MECU_FileCreator.MECU_Type.V2;
                }
                else if (!isSupportedV2DV && !isSupportedV2Cmp)
                {
                    result = MECU_FileCreator.MECU_Type.V1;
                }
                else
                {
                    // The advice text depends on which side lacks V2 support, pointing either to a
                    // newer description version or to an older tool version, and the reverse.
                    string descName = ToolDvDevAccess.Instance.DescriptionName;
                    result = MECU_FileCreator.MECU_Type.Invalid;
                    errMsg = "Version of '" + descName + "' and 'GenTool_CsAsrInitialEcuC' are not compatible." + Environment.NewLine;
                    errMsg += isSupportedV2DV == false ? "Use a newer version of '" + descName + "' (>= SP3) which supports MECU schema version 2,"
                        + Environment.NewLine + "or an older version of 'GenTool_CsAsrInitialEcuC' (< 1.17.0)."
                        : "Use an older version of '" + descName + "' (< SP3) which supports MECU schema version 1,"
                        + Environment.NewLine + "or a newer version of 'GenTool_CsAsrInitialEcuC' (>= 1.17.0).";
                }
            }
            else if (comInstAvail && !sipAvail)
            {
                result = isSupportedV2DV ? MECU_FileCreator.MECU_Type.V2 : MECU_FileCreator.MECU_Type.V1;
            }
            else if (!comInstAvail && sipAvail)
            {
                result = isSupportedV2Cmp ? MECU_FileCreator.MECU_Type.V2 : MECU_FileCreator.MECU_Type.V1;
            }
            else
            {
                result = MECU_FileCreator.MECU_Type.Invalid;
            }

            return result;
        }
        /// <summary>
        /// Check if file is a FrTp file
        /// This file contains an config for Com = FlexRayTp 
        /// </summary>
        /// <param name="prj"> project data</param>
        /// <returns></returns>
        public static bool IsFrTp(IDataModel prj)
        {
            // True as soon as any input extract passes IsFrTpFile; the total input count is passed
            // because schema-4 files count only in multi-file setups.
            foreach (string file in prj.Input.ECUEXs)
            {
                if (IsFrTpFile(file,prj.Input.ECUEXs.Length)) return true;
            }
            return false;

        }
        /// <summary>
        /// Check if file is a FrTp file
        /// This file contains an config for Com = FlexRayTp 
        /// </summary>
        /// <param name="fileToCheck"> File to check </param>
        /// <param name="inputFileCount"> number of input files in project</param>
        /// <returns></returns>
        public static bool IsFrTpFile(string fileToCheck,int inputFileCount)
        {
            // Null or empty paths and any parse or read error give false. IsASR4 and
            // ContainsFrTpConfig each load the file separately, so a file may be parsed twice.
            if (string.IsNullOrEmpty(fileToCheck))
            {
                return false;
            }
            try
            {
                // if arxml is ASR4
                if (Helper.IsASR4(fileToCheck))
                {
                    //... arxml must be in a Multi-ECU setup
                    return ( ContainsFrTpConfig(fileToCheck) && inputFileCount > 1);
                }
                return ContainsFrTpConfig(fileToCheck);
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Check for FR config
        /// </summary>
        /// <param name="fileToCheck"> File to check for FrTp config</param>
        /// <returns></returns>
        public static bool ContainsFrTpConfig(string fileToCheck)
        {
            //Open File and Check if it contains a xml tag for FrTp config --> if so, it contains a Flexray deployment
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the parser from fetching external DTDs or entities during
            // Load; the other XML loads in this class do the same.
            doc.XmlResolver = null;
            doc.Load(fileToCheck);
            XmlNode nodeFrTpConfig = doc.SelectSingleNode("//*[local-name()='FLEXRAY-TP-CONFIG']");
            if (nodeFrTpConfig != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Defaults to true, so a missing folder, a missing plugin DLL or a version-read error all
        /// skip the check and report success. Only a DLL below 2.13 gives false: 1.x and 2.12 are
        /// false, 2.13 and 3.0 are true.
        /// </summary>
        public static bool IsR10OrHigherSIP(string sipFolder)
        {
            bool isR10 = true;
            try
            {
                if (!string.IsNullOrEmpty(sipFolder) && Directory.Exists(sipFolder))
                {
                    string[] files = Directory.GetFiles(sipFolder, "GenTool_GenyPluginAsrIfEcuConfigFile.dll", SearchOption.TopDirectoryOnly);
                    if (files.Length > 0)
                    {
                        FileVersionInfo v = FileVersionInfo.GetVersionInfo(files[0]);
                        // first parts of version smaller
                        if (v.FileMajorPart < 2)
                        {
                            isR10 = false;
                        }
                        // first parts equal, second parts smaller
                        else if (v.FileMajorPart == 2 && v.FileMinorPart < 13)
                        {

                            isR10 = false;
                        }
                    }
                }
            }
            catch
            {
                // if anything goes wrong --> check will not be performed
            }
            return isR10;
        }
        /// <summary>
        /// Starts from true, and only the branches below that set false change the result. Major 0
        /// and major 4 from minor 1 are true; majors 1 to 3 are false; 4.0 with build below 50 is
        /// false. Cases no branch matches, like 4.0.50 or major 5, keep the default true, as do a
        /// missing file and read errors.
        /// </summary>
        public static bool IsR10CfgOrHigher(string toolPathCFG)
        {
            bool isR10 = true;
            try
            {
                if (!String.IsNullOrEmpty(toolPathCFG) && File.Exists(toolPathCFG))
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(toolPathCFG);
                    // cylse check if DCF4
                    if (v.FileMajorPart == 0)
                    {
                        isR10 = true;
                    }
                    // Geny R8 used DCF3
                    else if (v.FileMajorPart < 4)
                    {
                        isR10 = false;
                    }
                    // Geny R10 used Dcf4.1
                    else if (v.FileMajorPart == 4 && v.FileMinorPart >= 1)
                    {
                        isR10 = true;
                    }
                    // Geny R9 used DCF4.0.x (x < 50)
                    else if (v.FileMajorPart == 4 && v.FileBuildPart < 50)
                    {
                        isR10 = false;
                    }
                }
            }
            catch
            {
                // if anything goes wrong --> check will not be performed
            }
            return isR10;
        }
        /// <summary>
        /// True only when the root element's local name is FIBEX, whatever its namespace; an
        /// unreadable or non-XML file gives false.
        /// </summary>
        public static bool IsFibexFile(string addedFile)
        {
            bool isComFile = false;
            try
            {
                // check whether file starts with <FIBEX xmlns="http://www.asam.net/xml/fbx">
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(addedFile);
                // The leading single slash limits the query to the root element, so a FIBEX
                // element nested deeper does not count.
                XmlNodeList nodeFibex = doc.SelectNodes("/*[local-name()='FIBEX']");
                if (nodeFibex != null && nodeFibex.Count > 0)
                {
                    isComFile = true;
                }
                else
                {
                    isComFile = false;
                }
            }
            catch
            {
                isComFile = false;
            }

            return isComFile;
        }
        /// <summary>
        /// Extracts Ecu Instances of System/Ecu Extract
        /// </summary>
        /// <param name="path">file path</param>
        /// <param name="considerLinSlave">whether do consider Lin Slaves to be endpoints</param>
        /// <returns></returns>
        public static string[] ExtractECUInstances(string path, bool considerLinSlave)
        {
            List<string> ecuInstances = new List<string>();
            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    XmlDocument doc = new XmlDocument();
                    doc.XmlResolver = null;
                    doc.Load(path);
                    XmlNodeList ecuNodes = doc.SelectNodes("//*[local-name()='ECU-INSTANCE']");
                    XmlNode nodeShort;
                    foreach (XmlNode ecu in ecuNodes)
                    {
                        nodeShort = ecu.SelectSingleNode("./*[local-name()='SHORT-NAME']");
                        if (nodeShort != null && !string.IsNullOrEmpty(nodeShort.InnerText))
                        {
                            // logic below remove LIN Slaves, only LIN Masters are kept in the list
                            if (considerLinSlave)
                            {
                                // only consider master or non-lin
                                if (!ecuInstances.Contains(nodeShort.InnerText))
                                {
                                    // master
                                    if (IsLinMaster(ecu))
                                    {
                                        ecuInstances.Add(nodeShort.InnerText);
                                    }
                                    // not slave --> therefore no lin
                                    else if (!IsLinSlave(ecu))
                                    {
                                        ecuInstances.Add(nodeShort.InnerText);
                                    }
                                }
                            }
                            else
                            {
                                // no check of lin slave required
                                if (!ecuInstances.Contains(nodeShort.InnerText))
                                {
                                    ecuInstances.Add(nodeShort.InnerText);
                                }
                            }
                            
                        }
                    }

                    
                }
                catch
                {
                    // nothing to do if error
                }
                
            }
            return ecuInstances.ToArray();
        }
        /// <summary>
        /// Check for system files
        /// </summary>
        /// <param name="file">System/ECU File to collect ECUs of</param>
        /// <param name="considerLinSlave">Consider Lin-Slave within list or not</param>
        /// <returns>If file contains more than smallest network --> is a system file</returns>
        public static bool IsSysExFile(string file, bool considerLinSlave)
        {
            // More than one distinct ECU instance after the LIN filter means the file describes a
            // system; a file whose instances collapse to one name counts as a single-ECU file
            // instead.
            string[] ecus = ExtractECUInstances(file, considerLinSlave);
            return ecus != null && ecus.Length > 1;
        }
        /// <summary>
        /// Check for single ECU ex file
        /// </summary>
        /// <param name="file">System/ECU File to collect ECUs of</param>
        /// <param name="considerLinSlave">Consider Lin-Slave within list or not</param>
        /// <returns>If file contains exactly one ecu --> single ECU file</returns>
        public static bool IsEcuExFile(string file, bool considerLinSlave)
        {
            string[] ecus = ExtractECUInstances(file, considerLinSlave);
            // Exactly one instance; zero instances, including unreadable files, gives false for
            // both this and IsSysExFile.
            return ecus != null && ecus.Length == 1;
        }
        /// <summary>
        /// Reads the last segment of the root element's namespace URI after the final "/". A
        /// namespace ending in "/r4.0" gives "r4.0" and true. A root without a namespace gives an
        /// empty segment and false, and any load error also gives false.
        /// </summary>
        public static bool IsASR4(string filePath)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(filePath);
                
                string namespaceUri = xmlDoc.DocumentElement.NamespaceURI;
                string version = namespaceUri.Substring(namespaceUri.LastIndexOf("/") + 1);
                if (version.StartsWith("r4"))
                {
                    return true;
                }
                
            }
            catch
            {
                //Every Exection inside this try-catch is a sign for a not-supported version of the schema.
                //--> The fallback is an invalid schema version
            }

            return false;
        }

        /// <summary>
        /// Returns the first instance name in document order, or an empty string when there is
        /// none.
        /// </summary>
        public static string getECUInstance(string file, bool considerLinSlave)
        {
            string ecuInstance = string.Empty;
            try
            {
                string[] ecusInInputFile = ExtractECUInstances(file, considerLinSlave);
                if (ecusInInputFile != null && ecusInInputFile.Length > 0)
                {
                    ecuInstance = ecusInInputFile[0];
                }
            }
            catch
            {
                ecuInstance = string.Empty;
            }
            return ecuInstance;
        }
        /// <summary>
        /// Looks only at direct COMM-CONTROLLERS children of the given instance node, not deeper
        /// descendants, and matches by local name.
        /// </summary>
        public static bool IsLinSlave(XmlNode ecuInstanceNode)
        {
            XmlNode linSlave = ecuInstanceNode.SelectSingleNode("./*[local-name()='COMM-CONTROLLERS']/*[local-name()='LIN-SLAVE']");
            return linSlave != null;
        }
        public static bool IsLinMaster(XmlNode ecuInstanceNode)
        {
            XmlNode linMaster = ecuInstanceNode.SelectSingleNode("./*[local-name()='COMM-CONTROLLERS']/*[local-name()='LIN-MASTER']");
            return linMaster != null;
        }
        /// <summary>
        /// Helper method to obtain Root Folder Name to generate artifacts to
        /// </summary>
        /// <returns></returns>
        public static string GetECUCTargetPath()
        {
            IDataModel prj = DataModel.Project.Instance;
            // Resolves the project's ECUC folder against the project folder; an empty ECUC setting
            // yields an empty string.
            return Helper.ResolvePath(prj.Folders.ECUC);
        }
        public static string GetSystemTargetPath()
        {
            IDataModel prj = DataModel.Project.Instance;
            string systemFolder = string.Empty;
            // The ending test is case-sensitive. Folders not ending in "ECUC" put system files
            // next to the ECUC files. Otherwise the system folder is the resource-named sibling of
            // the ECUC folder's parent, so "C:\P\Config\ECUC" gives "C:\P\Config\" plus that
            // resource name.
            if (!prj.Folders.ECUC.EndsWith("ECUC"))
            {
                // simple case
                systemFolder = Helper.GetECUCTargetPath();
            }
            else
            {
                // Appending a separator and then taking the directory name strips any trailing
                // separator; the second GetDirectoryName below then yields the parent folder.
                string configDir = Path.GetDirectoryName(Helper.ResolvePath(prj.Folders.ECUC) + "" + Path.DirectorySeparatorChar);
                systemFolder = Path.GetDirectoryName(configDir) + "" + Path.DirectorySeparatorChar + Properties.Resources.PATH_SYSTEM;
            }
            return systemFolder;
        }
        public static DVProjectAssistant.ExtTools.ECUType GetECUType(IDataModel prj)
        {
            if (prj.Input.EcuTypeValue == EcuType.Single)
            {
                return DVProjectAssistant.ExtTools.ECUType.Single;
            }
            else if (prj.Input.EcuTypeValue == EcuType.MultiEcu)
            {
                return DVProjectAssistant.ExtTools.ECUType.Multiple;
            }
            else
            {
                // Every value other than Single and MultiEcu maps to MultipleConfig.
                return DVProjectAssistant.ExtTools.ECUType.MultipleConfig;
            }

        }
        /// <summary>
        /// Returns the full path of the ECUC file for the project's split setting, or null when
        /// that file does not yet exist.
        /// </summary>
        public static string GetECUCFilePath()
        {
            IDataModel prj = DataModel.Project.Instance;
            string resolvedECUCpath = Helper.ResolvePath(prj.Folders.ECUC);
            string fileName = GetECUCFileName(prj.Additional.IsSplittedConfig);
            string fullpath = Path.Combine(resolvedECUCpath, fileName);
            if (!File.Exists(fullpath))
            {
                fullpath = null;
            }
            return fullpath;
        }

        public static string GetECUCFileName(bool isSplittedConfig)
        {
            IDataModel prj = DataModel.Project.Instance;
            string fileName = null;
            // Only the separator differs: project "Demo" gives "Demo.ecuc.arxml" unsplit and
            // "Demo_ecuc.arxml" split.
            if (!isSplittedConfig)
            {
                fileName = prj.General.Name + ".ecuc.arxml";
            }
            else
            {
                fileName = prj.General.Name + "_ecuc.arxml";
            }
            return fileName;
        }
        /// <summary>
        /// Writes the message and each Data entry as separate log lines, framed by blank lines;
        /// inner exceptions and stack traces are not logged.
        /// </summary>
        public static void LogException(Exception ex)
        {
            Logger.Instance.LogMessage("");
            Logger.Instance.LogMessage("Error: " + ex.Message);
            if (ex.Data != null && ex.Data.Count != 0)
            {
                Logger.Instance.LogMessage("  Extra details:");
                foreach (DictionaryEntry de in ex.Data)
                    Logger.Instance.LogMessage("    The key is '" + de.Key + "' and the value is: " + de.Value);
            }
            Logger.Instance.LogMessage("");
        }
        /// <summary>
        /// Same content as LogException, but the parts are appended with no line breaks between
        /// them.
        /// </summary>
        public static string GetDetailedException(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("Error: " + ex.Message);
            if (ex.Data != null && ex.Data.Count != 0)
            {
                sb.Append("  Extra details:");
                foreach (DictionaryEntry de in ex.Data)
                    sb.Append("    The key is '" + de.Key + "' and the value is: " + de.Value);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Reads the ECUC folder from the project XML file, resolves it against that file's folder
        /// and lists the files directly in it. An empty setting lists the project file's own
        /// folder. A missing node or folder is caught, logged and turns into an empty array.
        /// </summary>
        internal static string[] GetExistingEcucFilesFromDpaFile(string dpaFile)
        {
            try
            {
                // extract path out of prj file and determin already genereted artefacts
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(dpaFile);
                XmlNode nodeFolderECUC = doc.SelectSingleNode("/ProjectAssistant/Folders/ECUC");

                string path = String.IsNullOrEmpty(nodeFolderECUC.InnerText) ? "" : nodeFolderECUC.InnerText;
                path = Helper.ResolvePath(Path.GetDirectoryName(dpaFile), path);

                return Directory.GetFiles(path);
                

            }
            catch(Exception ex)
            {
                // nothing to do if exceptions occur, maybe inexistent etc.
                Helper.LogException(ex);
            }
            return new string[]{};
        }
        internal static string[] GetExistingSystemFilesFromDpaFile(string dpaFile)
        {
            try
            {
                // extract path out of prj file and determin already genereted artefacts
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(dpaFile);
                XmlNode nodeFolderECUC = doc.SelectSingleNode("/ProjectAssistant/Folders/ECUC");

                string path = String.IsNullOrEmpty(nodeFolderECUC.InnerText) ? "" : nodeFolderECUC.InnerText;
                path = Helper.ResolvePath(Path.GetDirectoryName(dpaFile), path);
                string result = path;
                // if "/ECUC" in path --> change to "Config/System"
                if (path.ToLower().EndsWith("ecuc"))
                {
                    result = Path.Combine("Config", "System");
                    result = Helper.ResolvePath(Path.GetDirectoryName(dpaFile), result);
                }
                
                return Directory.GetFiles(result);

            }
            catch (Exception ex)
            {
                // nothing to do if exceptions occur, maybe inexistent etc.
                Helper.LogException(ex);
            }
            return new string[] { };
        }
        /// <summary>
        /// Returns the first listed file with extension ".mecu" in any case, or null.
        /// Directory.GetFiles does not promise an order, so with several such files the pick is not
        /// fixed.
        /// </summary>
        internal static string GetExistingMecuFileFromDpaFile(string dpaFile)
        {
            string result = null;
            string[] paths = GetExistingSystemFilesFromDpaFile(dpaFile);
            foreach (string path in paths)
            {
                if(Path.GetExtension(path) != null && Path.GetExtension(path).ToLower().Equals(".mecu"))
                {
                    result = path;
                    break;
                }
            }
            return result;
        }
        /// <summary>
        /// Returns the raw ECUC text from the project file without resolving it, or null when the
        /// node is missing or empty or loading fails.
        /// </summary>
        internal static string GetExistingEcucPathFromDpaFileNotResolved(string dpaFile)
        {
            try
            {
                // extract path out of prj file and determin already genereted artefacts
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(dpaFile);
                XmlNode nodeFolderECUC = doc.SelectSingleNode("/ProjectAssistant/Folders/ECUC");

                if (nodeFolderECUC != null)
                {
                    string path = nodeFolderECUC.InnerText;
                    if (!string.IsNullOrEmpty((path)))
                    {
                        return path;
                    }
                }
            }
            catch (Exception ex)
            {
                // nothing to do if exceptions occur, maybe inexistent etc.
                Helper.LogException(ex);
            }
            return null;
        }
        /// <summary>
        /// Wraps the first dropped path in a DirectoryInfo without checking whether it names a
        /// folder or a file; null when no file list is present or it is empty.
        /// </summary>
        internal static System.IO.DirectoryInfo GetPathOutOfDragEventArgs(DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                object o = e.Data.GetData(DataFormats.FileDrop);
                if (o is string[] && ((string[])o).Length > 0)
                {
                    return new DirectoryInfo(((string[])o)[0]);
                }
            }
            return null;
        }
        /// <summary>
        /// Composes a path to a file named like ecuex inside a fresh GUID folder under the temp
        /// path. Neither the folder nor the file is created here, and null or empty input gives
        /// null.
        /// </summary>
        public static string GetTemporyArxmlFile(string ecuex)
        {
            string result = null;
            if (!string.IsNullOrEmpty(ecuex))
            {
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                result = Path.Combine(folder, Path.GetFileName(ecuex));
            }
            return result;
        }
        /// <summary>
        /// Get's the Cfg. version that is used according to the projects Assistant files referring to CFG, CMP and SIP 
        /// </summary>
        /// <returns>true if Cfg5 can be deducted, false otherweise</returns>
        public static bool IsCfg5()
        {
            // When a configured tool path exists, major version 4 means false and anything else,
            // including a failed version read such as a missing file, means true. Without one, the
            // result is true only if the executable under the SIP folder exists.
            bool isCfg5 = false;
            
            // Case 1 - .dpaproj contains the CFG version for sure
            if (!string.IsNullOrEmpty(Project.Instance.Tools.CFG))
            {
                // check version of CFG tool
                try
                {
                    FileVersionInfo v = FileVersionInfo.GetVersionInfo(ResolvePath(Project.Instance.Tools.CFG));
                    if (v.FileMajorPart == 4)
                    {
                        isCfg5 = false;
                    }
                    else
                    {
                        isCfg5 = true;
                    }
                }
                catch
                {
                    isCfg5 = true;
                }
            }
            // Case 2 - Check whether we can deduct whether Cfg5 is used or not
            else
            {
                string pathCfg = GetCfg5ExePath();
                if ( File.Exists(pathCfg))
                {
                    isCfg5 = true;
                }
            }
            return isCfg5;
            
        }

        /// <summary>
        /// True when the project version starts with "5." or is null or empty: "5.2" and "" give
        /// true, "4.1" gives false.
        /// </summary>
        public static bool IsCfg5RegardingVersion()
        {
            bool isCfg5 = false;
            
            if( !string.IsNullOrEmpty(Project.Instance.Version) && Project.Instance.Version.StartsWith("5."))
            {
                isCfg5 = true;
            }
            if ( string.IsNullOrEmpty(Project.Instance.Version))
            {
                isCfg5 = true;
            }

            return isCfg5;
        }

        /// <summary>
        /// Returns the full path of the Cfg.5 core executable
        /// </summary>
        /// <returns>('SIP Path'\\'DaVinciConfigurator\\Core\\DaVinciCFG.exe')</returns>
        internal static string GetCfg5ExePath()
        {
            // The SIP folder is resolved against the project folder first, then the fixed relative
            // path to the core executable is appended.
            return Path.Combine(Helper.ResolvePath(Project.Instance.Folders.SIP), "DaVinciConfigurator" + Path.DirectorySeparatorChar + "Core" + Path.DirectorySeparatorChar + @"DaVinciCFG.exe");
        }
        /// <summary>
        /// Resolves root of DVWorkspace, works for cfg3 as well as for cfg5
        /// </summary>
        /// <returns></returns>
        internal static string GetResultingExistingDvWsPathRoot()
        {
            // Always "<project folder>\Config\Developer", whichever workspace type is in use.
            return Path.Combine(Path.Combine(Project.Instance.Additional.ProjectFolder, "Config"), "Developer");
        }
        /// <summary>
        /// Resolves full path to DVWorkspace, works for cfg3 as well as for cfg5
        /// </summary>
        /// <returns></returns>
        internal static string GetResultingExistingDvWsPath()
        {
            // Only the file name of the referenced workspace is kept and placed under the fixed
            // root, so the reference's own folder is ignored; null when no workspace is
            // referenced.
            if (!string.IsNullOrEmpty(Project.Instance.References.DvWs))
            {
                return Path.Combine(GetResultingExistingDvWsPathRoot(), (Path.GetFileName(Project.Instance.References.DvWs)));
            }
            return null;
        }
        /// <summary>
        /// Create BackUp of DVWorkspace with respective criteria
        /// </summary>
        /// <param name="dvwsPath"></param>
        /// <param name="dvwsFolderParent"></param>
        /// <param name="dvwsBackUpFolderParent"></param>
        /// <param name="backUpMap"></param>
        /// <returns></returns>
        internal static bool CopyDvWsTypeDev(string dvwsPath, string dvwsFolderParent, string dvwsBackUpFolderParent, Dictionary<string, string> backUpMap)
        {
            // Returns true only when the "_dev" folder is missing and nothing was copied; false
            // means both the folder and the file were copied.
            bool res = false;
            // dev file requires also to copy _dev folder
            string nameDevFolder = Helper.GetDevFolderName(dvwsPath);
            string devFolder = Path.Combine(dvwsFolderParent, nameDevFolder);
            string devBackUp = Path.Combine(dvwsBackUpFolderParent, nameDevFolder);
            DirectoryInfo devDir = new DirectoryInfo(devFolder);
            if (devDir.Exists)
            {
                // The folder is copied before the file. Each copy's map entry maps backup path to
                // original, and Dictionary.Add throws on a key already present. CopyDirectory
                // without overwrite throws if target files already exist.
                Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(devFolder, devBackUp);
                if (backUpMap != null)
                {
                    backUpMap.Add(devBackUp, devFolder);
                }
                // copy dev file as well
                string devFileBackUp = Path.Combine(dvwsBackUpFolderParent, Path.GetFileName(dvwsPath));
                Microsoft.VisualBasic.FileIO.FileSystem.CopyFile(dvwsPath, devFileBackUp);
                if (backUpMap != null)
                {
                    backUpMap.Add(devFileBackUp, dvwsPath);
                }
            }
            else
            {
                // some inconsistency
                res = true;
                Logger.Instance.LogMessage(LogMessages.LOG_BAK_WS_NOT_EXIST);
                
            
            }
            return res;
        }
        /// <summary>
        /// Create Backup copy of DCF3 based or static file workspace
        /// </summary>
        /// <param name="dvwsPath"></param>
        /// <param name="dvwsBackUpFolderParent"></param>
        /// <param name="backUpMap"></param>
        /// <returns></returns>
        internal static bool CopyDvWsTypeDcf(string dvwsPath, string dvwsBackUpFolderParent, Dictionary<string, string> backUpMap)
        {
            // Copies the whole folder that contains the workspace file into the backup folder and
            // maps backup to original. It returns true only when that folder does not exist.
            bool res = false;
            // dcf3 and static requires just to copy the configuration folders
            DirectoryInfo wsDir = new DirectoryInfo(Path.GetDirectoryName(dvwsPath));
            if (wsDir.Exists)
            {
                Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(wsDir.FullName, dvwsBackUpFolderParent);
                if (backUpMap != null)
                {
                    backUpMap.Add(dvwsBackUpFolderParent, wsDir.FullName);
                }
            }
            else
            {
                // some inconsistency
                res = true;
                Logger.Instance.LogMessage(LogMessages.LOG_BAK_WS_NOT_EXIST);


            }
            return res;
        }
        /// <summary>
        /// Construct '_dev' folder name of existing '.dev' file
        /// </summary>
        /// <param name="dvWsPath"></param>
        /// <returns></returns>
        internal static string GetDevFolderName(string dvWsPath)
        {
            // "Ws.dev" gives "Ws_dev"; any folder part of the input is dropped.
            string nameWoEx = Path.GetFileNameWithoutExtension(dvWsPath);
            return nameWoEx + "_dev";
        }
        /// <summary>
        /// Get existing workspace folder/file from dpaproj
        /// </summary>
        /// <param name="dpaFile"></param>
        /// <returns></returns>
        internal static string GetExistingDvWsFromDpaFile(string dpaFile)
        {
            // Reads the workspace reference from the project XML file and resolves it against that
            // file's folder; a missing or empty node or any load error gives null, and errors are
            // logged.
            try
            {
                // extract path out of prj file and determin already genereted artefacts
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(dpaFile);
                XmlNode nodeDvWsPath = doc.SelectSingleNode("/ProjectAssistant/References/DVWorkspace");

                if (nodeDvWsPath != null)
                {
                    string path = nodeDvWsPath.InnerText;
                    if (!string.IsNullOrEmpty((path)))
                    {
                        path = Helper.ResolvePath(Path.GetDirectoryName(dpaFile), path);
                        return path;
                    }
                }


            }
            catch (Exception ex)
            {
                // nothing to do if exceptions occur, maybe inexistent etc.
                Helper.LogException(ex);
            }
            return null;
        }
        #endregion
    }
}
