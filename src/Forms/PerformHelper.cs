/*
 * Sets up a project on disk from the settings in the shared Project.Instance model. It creates the
 * folder tree and shell links, copies existing ECUC and system files into the new layout, and
 * rewrites file references inside the copied XML files so they point at the new locations.
 * CopyEcucFiles records each original file name and the ASR-legal name it was copied under in
 * adaptedFileNameMap, and AdaptFiles reads that map later. CopyFilesForExisting must therefore run
 * before AdaptFiles, and ResetAdaptedFileNameMap must be called between runs. Each public bool
 * method logs its failures, keeps going with the remaining steps, and returns true only when no
 * step failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Properties;
using Resources = DVProjectAssistant.Properties.Resources;
using DVProjectAssistant.ShellLink;
using System.Drawing.Imaging;

using System.Diagnostics.CodeAnalysis;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// All members are static, and all except SetSplittedFiles read their input from
    /// Project.Instance rather than from parameters, so the model must be filled in before any of
    /// them is called.
    /// </summary>
    public static class PerformHelper
    {
        #region public static functions
        #region R10
        /// <summary>
        /// Creates the shortcuts under smPrjPath that suit the project's SIPType. Each shortcut is
        /// made in its own try block, so one failure is logged and the rest are still attempted.
        /// For any SIPType other than Normal or FBL_Fr no link is created and the result is true.
        /// </summary>
        public static bool CreateShellLinks(string smPrjPath)
        {
            // This is an error flag rather than a success flag; it is negated at the return.
            bool errorReported = false;

            IDataModel prj = Project.Instance;
            // In the Normal layout the update and edit links are always attempted. The other links
            // depend on a configured tool path or folder.
            if (prj.Environment.SIPType == SIPType.Normal)
            {
                try
                {
                    LinkCreator.CreateLinkUpdate(prj, smPrjPath);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_UPDATE + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    LinkCreator.CreateLinkEdit(prj, smPrjPath);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_EDIT + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    if (!string.IsNullOrEmpty(prj.Tools.CFG))
                    {
                        LinkCreator.CreateLinkCFG(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_CFG + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }

                try
                {
                    if (!string.IsNullOrEmpty(prj.Tools.DEV) && !string.IsNullOrEmpty(prj.References.DvWs))
                    {
                        // curr. only create the workspace link if a new workspace was created, or exists
                        if (prj.Additional.CreateDaVinciWorkspace || File.Exists(Helper.ResolvePath(prj.References.DvWs)))
                        {
                            LinkCreator.CreateLinkDEV(prj, smPrjPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_DEV + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }

                try
                {
                    // The GENy link is skipped when IsCFG5Used reports true. IsCFG5Used reads the
                    // CFG executable's version info, which throws if that file is missing. The
                    // exception is caught here, so a missing CFG tool is logged as a GENy link
                    // failure.
                    if (!string.IsNullOrEmpty(prj.Tools.GENy) && !IsCFG5Used(prj.Tools.CFG))
                    {
                        LinkCreator.CreateLinkGENy(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_GENY + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    if (!string.IsNullOrEmpty(prj.Folders.SIP))
                    {
                        LinkCreator.CreateLinkSIP(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_SIP + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    if (!string.IsNullOrEmpty(prj.Additional.ProjectFolder))
                    {
                        LinkCreator.CreateLinkProjectFolder(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_PRJ + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
            }
            else if (prj.Environment.SIPType == SIPType.FBL_Fr)
            {
                try
                {
                    if (!string.IsNullOrEmpty(prj.Tools.CFG))
                    {
                        LinkCreator.CreateLinkCfgFBL(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_CFG_FBL + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    if (!string.IsNullOrEmpty(prj.Tools.GENy))
                    {
                        LinkCreator.CreateLinkGENyFBL(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_GENY_FBL + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    if (!string.IsNullOrEmpty(prj.Folders.SIP))
                    {
                        LinkCreator.CreateLinkSIPFBL(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_SIP + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    if (!string.IsNullOrEmpty(prj.Additional.ProjectFolder))
                    {
                        LinkCreator.CreateLinkProjectFolderFBL(prj, smPrjPath);
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_PRJ + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    LinkCreator.CreateLinkUpdateFBL(prj, smPrjPath);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_UPDATE + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
                try
                {
                    LinkCreator.CreateLinkEditFBL(prj, smPrjPath);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_LNK_P1 + Resources.SH_LNK_NAME_EDIT + Resources.SH_LNK_EXTENSION + LogMessages.LOG_CRT_LNK_P3 + ex.Message);
                    errorReported = true;
                }
            }
            // Returns false if any link attempt threw, even if every other link was created.
            return !errorReported;
        }
        #region private static functions
        /// <summary>
        /// Reads the file version of the resolved CFG tool path and checks its major part. A major
        /// version of 4 gives false and any other major version gives true, so 4.x returns false
        /// and 5.x returns true. An empty or null path returns false without touching the file
        /// system.
        /// </summary>
        private static bool IsCFG5Used(string pathToCfg)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(pathToCfg))
            {
                var versionInfo = FileVersionInfo.GetVersionInfo(Helper.ResolvePath(pathToCfg));
                if (versionInfo.FileMajorPart == 4)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }


        #endregion
        /// <summary>
        /// Creates the project folder, then the config folder with a system folder inside it, then
        /// the ECUC, GenData, Logs and Source folders. In the Normal layout it also creates
        /// SrvComps, and it creates the workspace folder when a new one is requested. A relative
        /// folder path is created under the project folder and a rooted one is created as given. If
        /// the project folder cannot be created, the relative folders are skipped but rooted ones
        /// are still attempted.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2202:Ensure that IDisposable objects are only disposed once", Justification = "Code Analyzer behavior.")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "False alarm.")]
        public static bool CreateFolders()
        {
            // True means at least one folder failed; the return negates it.
            bool result = false;
            IDataModel prj = Project.Instance;
            DirectoryInfo prjInfo = null;

            try
            {
                // Directory.CreateDirectory also succeeds when the folder already exists,
                // returning its DirectoryInfo, so running this method again does not count as an
                // error.
                prjInfo = Directory.CreateDirectory(prj.Additional.ProjectFolder);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Additional.ProjectFolder + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                result = true;
            }
            if (prjInfo != null)
            {
                try
                {
                    // These are the config and system folders that CopyFilesForExisting and
                    // AdaptFiles use as the system target when the ECUC folder name ends with
                    // "ECUC".
                    DirectoryInfo configPath = prjInfo.CreateSubdirectory(Resources.PATH_CONFIG);
                    if (configPath != null && configPath.Exists)
                    {
                        try
                        {
                            configPath.CreateSubdirectory(Resources.PATH_SYSTEM);
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + Resources.PATH_SYSTEM + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                            result = true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + Resources.PATH_SYSTEM + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                    result = true;
                }
            }

            // For example, a relative ECUC path made of two folder names ends up nested under the
            // project folder. A path that starts with a drive letter is created exactly where it
            // points, outside the project folder.
            if (!Path.IsPathRooted(prj.Folders.ECUC))
            {
                if (prjInfo != null)
                {
                    try
                    {
                        prjInfo.CreateSubdirectory(prj.Folders.ECUC);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.ECUC + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                        result = true;
                    }
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(prj.Folders.ECUC);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.ECUC + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                    result = true;
                }
            }
            if (!Path.IsPathRooted(prj.Folders.GenData))
            {
                if (prjInfo != null)
                {
                    try
                    {
                        prjInfo.CreateSubdirectory(prj.Folders.GenData);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.GenData + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                        result = true;
                    }
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(prj.Folders.GenData);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.GenData + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                    result = true;
                }
            }

            if (!Path.IsPathRooted(prj.Folders.Logs))
            {
                if (prjInfo != null)
                {
                    try
                    {
                        prjInfo.CreateSubdirectory(prj.Folders.Logs);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.Logs + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                        result = true;
                    }
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(prj.Folders.Logs);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.Logs + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                    result = true;
                }
            }
            if (!Path.IsPathRooted(prj.Folders.Source))
            {
                if (prjInfo != null)
                {
                    try
                    {
                        prjInfo.CreateSubdirectory(prj.Folders.Source);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.Source + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                        result = true;
                    }
                }
            }
            else
            {
                try
                {
                    Directory.CreateDirectory(prj.Folders.Source);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.Source + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                    result = true;
                }
            }
            // SrvComps is only created for the Normal SIP layout. FBL_Fr projects get no such
            // folder.
            if (prj.Environment.SIPType == SIPType.Normal)
            {
                if (!Path.IsPathRooted(prj.Folders.SrvComps))
                {
                    if (prjInfo != null)
                    {
                        try
                        {
                            prjInfo.CreateSubdirectory(prj.Folders.SrvComps);
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.SrvComps + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                            result = true;
                        }
                    }
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(prj.Folders.SrvComps);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.SrvComps + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                        result = true;
                    }
                }
            }
            // The workspace folder is only created when a DaVinci developer tool instance is
            // available, new references are requested, and a workspace file path is set. The
            // folder is the directory part of that path; for example, a path of the form
            // Ws\Project.dcf gives Ws.
            if (ToolDvDevAccess.Instance.IsInstanceAvailable && prj.References.CreateNew && !string.IsNullOrEmpty(prj.References.DvWs))
            {
                string workspaceDir = Path.GetDirectoryName(prj.References.DvWs);
                if (!Path.IsPathRooted(workspaceDir))
                {
                    if (prjInfo != null)
                    {
                        try
                        {
                            prjInfo.CreateSubdirectory(workspaceDir);
                        }
                        catch (Exception ex)
                        {
                            Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.SrvComps + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                            result = true;
                        }
                    }
                }
                else
                {
                    try
                    {
                        Directory.CreateDirectory(workspaceDir);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_CRT_FLD_ERR_P1 + prj.Folders.SrvComps + LogMessages.LOG_CRT_FLD_ERR_P3 + ex.Message);
                        result = true;
                    }
                }
            }
            return !result;
        }

        /// <summary>
        /// Maps an ECUC file name as given, without its directory, to the ASR-legal name it was
        /// copied under. CopyEcucFiles fills it and AdaptFiles reads it to redirect references to
        /// renamed files. Dictionary.Add throws on a key that is already present, so the map must
        /// be reset before copying again.
        /// </summary>
        private static Dictionary<string, string> adaptedFileNameMap = new Dictionary<string,string>();

        /// <summary>
        /// Reset the mapping of original file name to modified file name.
        /// </summary>
        public static void ResetAdaptedFileNameMap()
	    {
            // Assigns a new, empty dictionary instead of clearing the old one, so all earlier
            // mappings are dropped.
            adaptedFileNameMap = new Dictionary<string, string>();
	    }
        
        /// <summary>
        /// Copies the files of an existing project into the new layout. When an existing DPA file
        /// is set, the source lists are read from it; otherwise they come from the Input lists.
        /// ECUC files go to the resolved ECUC folder under adapted names, system files keep their
        /// names, and a workspace file is copied according to its extension. A failed step is
        /// logged and does not stop the later steps.
        /// </summary>
        public static bool CopyFilesForExisting()
        {
            bool result = false;
            IDataModel prj = Project.Instance;
            bool isImport = (prj.Input.ExistingDpaFile != null);

            string ecucTarget = Helper.ResolvePath(prj.Folders.ECUC);
            string[] existingEcucFiles;
            if (isImport)
            {
                existingEcucFiles = Helper.GetExistingEcucFilesFromDpaFile(prj.Input.ExistingDpaFile);
            }
            else
            {
                existingEcucFiles = prj.Input.ExistingEcucFiles;
            }
            if (!CopyEcucFiles(ecucTarget, existingEcucFiles))
            {
                result = true;
            }

            string systemTarget;
            // The system target depends only on a case-sensitive check of the ECUC folder's
            // ending. For example, an ECUC folder named Config\ECUC selects ProjectFolder plus
            // PATH_CONFIG plus PATH_SYSTEM; any other ending selects ProjectFolder\XML. AdaptFiles
            // repeats this rule and must stay in step with it, or it will look for the copied
            // files in the wrong place.
            if (!prj.Folders.ECUC.EndsWith("ECUC"))
            {
                systemTarget = Path.Combine(prj.Additional.ProjectFolder, "XML");
            }
            else
            {
                systemTarget = Path.Combine(prj.Additional.ProjectFolder, Resources.PATH_CONFIG);
                systemTarget = Path.Combine(systemTarget, Resources.PATH_SYSTEM);
            }
            string[] existingSystemFiles;
            if (isImport)
            {
                existingSystemFiles = Helper.GetExistingSystemFilesFromDpaFile(prj.Input.ExistingDpaFile);
            }
            else
            {
                existingSystemFiles = prj.Input.ExistingSystemFiles;
            }
            
            if (!CopySystemFiles(systemTarget, existingSystemFiles))
            {
                result = true;
            }
            // The workspace is only copied if it exists at its resolved path and its extension,
            // compared in lower case, is .dev or .dcf. Any other extension is silently ignored.
            if (!string.IsNullOrEmpty(prj.References.DvWs))
            {
                string dvWsOrg = Helper.ResolvePath(prj.References.DvWs);
                string pathRootTarget = Helper.GetResultingExistingDvWsPathRoot();
                string dvWsExt = Path.GetExtension(prj.References.DvWs);
                if (File.Exists(dvWsOrg))
                {
                    if (dvWsExt.ToLower().Equals(".dev"))
                    {
                        // Failures gathered earlier from the ECUC and system copies are kept.
                        // The returned value is negated below, so the helper's return is
                        // treated as an error flag.
                        result = Helper.CopyDvWsTypeDev(dvWsOrg, Path.GetDirectoryName(dvWsOrg), pathRootTarget, null) || result;
                    }
                    else if (dvWsExt.ToLower().Equals(".dcf"))
                    {
                        result = Helper.CopyDvWsTypeDcf(dvWsOrg, pathRootTarget, null) || result;
                    }
                }
            }
            return !result;
        }


        /// <summary>
        /// Copies each non-empty entry into targetPath, renaming it to an ASR-legal name. It
        /// returns false at the first failure, so files already copied stay in place and later
        /// files are not attempted. The foreach is outside the try, so ecucFiles must not be null.
        /// </summary>
        private static bool CopyEcucFiles(string targetPath, string[] ecucFiles)
        {
            foreach (string fileName in ecucFiles)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        string fileNameOnly = Path.GetFileName(fileName);
                        // Only the base name is passed through ConvertToLegalASR. The original
                        // extension is appended again afterwards, so the file type never changes.
                        string adaptedFilename = Path.GetFileNameWithoutExtension(fileNameOnly);
                        adaptedFilename = ASRNameChecker.ConvertToLegalASR(adaptedFilename);
                        adaptedFilename = adaptedFilename + Path.GetExtension(fileNameOnly);
                        Helper.CopyFile(fileName, Path.Combine(targetPath, adaptedFilename));
                        // The entry is added after the copy succeeds. If two source files share
                        // the same file name from different folders, the second one is copied and
                        // then Add throws. That exception is handled as a copy failure and ends
                        // the loop.
                        adaptedFileNameMap.Add(fileNameOnly, adaptedFilename);
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_COPY_FILE_ERR_P1 + fileName + LogMessages.LOG_COPY_FILE_ERR_P3 + ex.Message);
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Copies each non-empty entry into targetPath under its unchanged file name, with no entry
        /// in adaptedFileNameMap. Like CopyEcucFiles, it stops at and reports the first failure.
        /// </summary>
        private static bool CopySystemFiles(string targetPath, string[] systemFiles)
        {
            foreach (string fileName in systemFiles)
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    try
                    {
                        string fileNameOnly = Path.GetFileName(fileName);
                        Helper.CopyFile(fileName, Path.Combine(targetPath, fileNameOnly));
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_COPY_FILE_ERR_P1 + fileName + LogMessages.LOG_COPY_FILE_ERR_P3 + ex.Message);
                        return false;
                    }
                }
            }
            return true;
        }


        
        /// <summary>
        /// Rewrites references inside the copied files in three independent steps, each with its
        /// own try block. First it makes the .mecu extract paths into bare file names. Next it
        /// redirects the .vdsxml file references to the new system folder and to the renamed ECUC
        /// files. Last it renames the ECUC reference in a copied .dcf workspace. It expects
        /// CopyFilesForExisting to have already placed the files in their targets.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Ignore exception.")]
        public static bool AdaptFiles()
        {
            bool result = false;
            IDataModel prj = Project.Instance;
            string targetECUC = Helper.ResolvePath(prj.Folders.ECUC);
            string targetSystem = string.Empty;
            // This is the same target rule as in CopyFilesForExisting, so the copies it made are
            // the ones opened here.
            if (!prj.Folders.ECUC.EndsWith("ECUC"))
            {
                targetSystem = Path.Combine(prj.Additional.ProjectFolder, "XML");
            }
            else
            {
                targetSystem = Path.Combine(prj.Additional.ProjectFolder, Resources.PATH_CONFIG);
                targetSystem = Path.Combine(targetSystem, Resources.PATH_SYSTEM);
            }
            string mecuFile = null;
            // Without a DPA file, the first .mecu entry in DisplayFiles is used, matched
            // case-insensitively. With a DPA file, the file named there is used.
            if (prj.Input.ExistingDpaFile == null)
            {
                foreach (string fileName in prj.Input.DisplayFiles)
                {
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        string extFileName = Path.GetExtension(fileName);
                        if (extFileName.ToLower().Equals(".mecu"))
                        {
                            mecuFile = fileName;
                            break;
                        }
                    }
                }
            }
            else
            {
                mecuFile = Helper.GetExistingMecuFileFromDpaFile(prj.Input.ExistingDpaFile);
            }
            List<string> fileNamesEcucRef = new List<string>();
            if (!string.IsNullOrEmpty(mecuFile))
            {
                try
                {
                    // Only the copy in the system target is edited, located by file name alone.
                    // The source file is never written.
                    string mecuFilePath = Path.Combine(targetSystem, Path.GetFileName(mecuFile));
                    XmlDocument mecuDoc = new XmlDocument();
                    mecuDoc.Load(mecuFilePath);
                    // Matching on local-name() ignores XML namespaces. Only the first
                    // SourceECUExtracts element is processed.
                    XmlNodeList sourceECUExtracts = mecuDoc.SelectNodes("//*[local-name()='DVMultiECUConfiguration']/*[local-name()='SourceECUExtracts']");
                    if (sourceECUExtracts.Count > 0)
                    {
                        XmlNodeList masterExtracts = sourceECUExtracts[0].SelectNodes("./*[local-name()='MasterExtract']");
                        XmlNodeList mergeExtracts = sourceECUExtracts[0].SelectNodes("./*[local-name()='MergingExtract']");
                        foreach (XmlNode node in masterExtracts)
                        {
                            string existingFile = node.InnerText;
                            if (!string.IsNullOrEmpty(existingFile))
                            {
                                // Directory parts are stripped from each extract path, so
                                // in\sub\A.arxml becomes A.arxml. The stripped names are collected
                                // in fileNamesEcucRef to decide below which .vdsxml references
                                // point into the system folder.
                                node.InnerText = Path.GetFileName(existingFile);
                                fileNamesEcucRef.Add(node.InnerText);
                            }
                        }
                        foreach (XmlNode node in mergeExtracts)
                        {
                            string existingFile = node.InnerText;
                            if (!string.IsNullOrEmpty(existingFile))
                            {
                                node.InnerText = Path.GetFileName(existingFile);
                                fileNamesEcucRef.Add(node.InnerText);
                            }
                        }
                    }
                    // The document is saved even when no SourceECUExtracts element was found, so
                    // the file is rewritten in that case too.
                    mecuDoc.Save(mecuFilePath);
                    
                }
                catch (Exception e)
                {
                    Logger.Instance.LogMessage("Error adapting file:'" + mecuFile + "'. Reason: " + e.Message);
                    result = true;
                }
            }

            string vdsFile = null;
            string[] existingEcucFiles;
            if (prj.Input.ExistingDpaFile != null)
            {
                existingEcucFiles = Helper.GetExistingEcucFilesFromDpaFile(prj.Input.ExistingDpaFile);
            }
            else
            {
                existingEcucFiles = prj.Input.ExistingEcucFiles;
            }
            // The first .vdsxml entry is used. If it was renamed on copy, its adapted name is
            // used; otherwise the original path is kept, and only its file name is joined to the
            // ECUC target below.
            foreach (string fileName in existingEcucFiles)
            {
                string extFileName = Path.GetExtension(fileName);
                if (!string.IsNullOrEmpty(extFileName) && extFileName.ToLower().Equals(".vdsxml"))
                {
                    string fileNameOnly = Path.GetFileName(fileName);
                    if (adaptedFileNameMap.ContainsKey(fileNameOnly))
                    {
                        vdsFile = adaptedFileNameMap[fileNameOnly];
                        break;
                    }
                    else
                    {
                        vdsFile = fileName;
                        break;
                    }
                }
            }
            string systemFileSip = null;
            string systemFileGeny = null;
            string[] existingSystemFiles;
            if (prj.Input.ExistingDpaFile != null)
            {
                existingSystemFiles = Helper.GetExistingSystemFilesFromDpaFile(prj.Input.ExistingDpaFile);
            }
            else
            {
                existingSystemFiles = prj.Input.ExistingSystemFiles;
            }
            // Each system file is classified by Helper.IsFrTpFile, which also receives the total
            // count. When several files fall into the same class, the last one wins.
            foreach (string fileName in existingSystemFiles)
            {
                if (!Helper.IsFrTpFile(fileName, existingSystemFiles.Length))
                {
                    systemFileSip = Path.GetFileName(fileName);
                }
                else
                {
                    systemFileGeny = Path.GetFileName(fileName);
                }
            }
            
            // The .vdsxml file is only adapted when a SIP system file or a .mecu file was found.
            if (!string.IsNullOrEmpty(vdsFile))
            {
                if (!string.IsNullOrEmpty(systemFileSip) || !string.IsNullOrEmpty(mecuFile))
                {
                    try
                    {
                        string vdsFilePath = Path.Combine(targetECUC, Path.GetFileName(vdsFile));
                        XmlDocument vdsDoc = new XmlDocument();
                        vdsDoc.Load(vdsFilePath);


                        XmlNodeList fileNodes = vdsDoc.SelectNodes("//*[local-name()='FileReferences']/*[local-name()='FileReference']");

                        foreach (XmlNode fileNode in fileNodes)
                        {
                            if (fileNode.Attributes != null)
                            {
                                XmlAttribute fileAttr = fileNode.Attributes["FilePath"];

                                if (fileAttr != null && !string.IsNullOrEmpty(fileAttr.Value))
                                {
                                    // Without a .mecu file, the check above guarantees that
                                    // systemFileSip is non-empty. A reference whose path ends,
                                    // case-insensitively, with the SIP or GENy file name is
                                    // redirected into the system folder. When the system target
                                    // ends in PATH_SYSTEM, the result climbs one level from
                                    // $(ProjectDir) into PATH_SYSTEM; otherwise it sits directly
                                    // in $(ProjectDir).
                                    if (string.IsNullOrEmpty(mecuFile))
                                    {
                                        if (fileAttr.Value.Trim().ToLower().EndsWith(systemFileSip.ToLower()))
                                        {
                                            if (targetSystem.EndsWith(Resources.PATH_SYSTEM))
                                            {
                                                fileAttr.Value = "$(ProjectDir)" + Path.DirectorySeparatorChar + "." + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + Resources.PATH_SYSTEM + Path.DirectorySeparatorChar + systemFileSip;
                                            }
                                            else
                                            {
                                                fileAttr.Value = "$(ProjectDir)" + Path.DirectorySeparatorChar + systemFileSip;
                                            }
                                        }
                                        if (!string.IsNullOrEmpty(systemFileGeny) && fileAttr.Value.Trim().ToLower().EndsWith(systemFileGeny.ToLower()))
                                        {
                                            if (targetSystem.EndsWith(Resources.PATH_SYSTEM))
                                            {
                                                fileAttr.Value = "$(ProjectDir)" + Path.DirectorySeparatorChar + "." + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + Resources.PATH_SYSTEM + Path.DirectorySeparatorChar + systemFileGeny;
                                            }
                                            else
                                            {
                                                fileAttr.Value = "$(ProjectDir)" + Path.DirectorySeparatorChar + systemFileGeny;
                                            }
                                        }
                                        // A reference to a renamed ECUC file is then pointed at
                                        // its adapted name directly under $(ProjectDir). The empty
                                        // catch keeps a path that GetFileName rejects from
                                        // aborting the whole file, and continue skips the .mecu
                                        // handling that follows.
                                        try
                                        {
                                            string adaptedFileName = Path.GetFileName(fileAttr.Value);
                                            if (adaptedFileNameMap.ContainsKey(adaptedFileName))
                                            {
                                                fileAttr.Value = "$(ProjectDir)" + Path.DirectorySeparatorChar + adaptedFileNameMap[adaptedFileName];
                                            }
                                        }
                                        catch
                                        {
                                        }
                                        continue;
                                    }
                                    // With a .mecu file, the adapted name is used when one exists,
                                    // and the reference is redirected into the system folder only
                                    // if that name appears among the .mecu extracts. References
                                    // that are not listed, renamed ones included, keep their path
                                    // unchanged.
                                    string fileNameOnly = Path.GetFileName(fileAttr.Value);
                                    if (adaptedFileNameMap.ContainsKey(fileNameOnly))
                                    {
                                        fileNameOnly = adaptedFileNameMap[fileNameOnly];
                                    }
                                    if (fileNamesEcucRef.Contains(fileNameOnly))
                                    {
                                        if (targetSystem.EndsWith(Resources.PATH_SYSTEM))
                                        {
                                            fileAttr.Value = "$(ProjectDir)" + Path.DirectorySeparatorChar + "." + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + Resources.PATH_SYSTEM + Path.DirectorySeparatorChar + fileNameOnly;
                                        }
                                        else
                                        {
                                            fileAttr.Value = "$(ProjectDir)" + Path.DirectorySeparatorChar + fileNameOnly;
                                        }
                                    }
                                }
                            }
                        }

                        // Only the shortcut directory named ProjectDir is updated. Its
                        // LastKnownDirectory is set to the resolved ECUC folder, which is the base
                        // that the $(ProjectDir) paths written above are relative to.
                        XmlNodeList directoryNodes = vdsDoc.SelectNodes("//*[local-name()='ShortcutDirectories']/*[local-name()='ShortcutDirectory'][@Shortcut='ProjectDir']");
                        foreach (XmlNode dirNode in directoryNodes)
                        {
                            if (dirNode.Attributes["LastKnownDirectory"] != null)
                            {
                                dirNode.Attributes["LastKnownDirectory"].Value = Helper.ResolvePath(prj.Folders.ECUC);
                            }
                        }
                        vdsDoc.Save(vdsFilePath);
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.LogMessage("Error adapting file:'" + vdsFile + "'. Reason: " + e.Message);
                        result = true;
                    }
                }
            }
            // For a .dcf workspace, ECUC references in the copied workspace file that end,
            // case-insensitively, with the old ECUC file name get that ending replaced by the new
            // name. The file is saved only when at least one reference changed.
            if (!string.IsNullOrEmpty(prj.References.DvWs))
            {
                string extProject = Path.GetExtension(prj.References.DvWs);
                if (!string.IsNullOrEmpty(extProject) && extProject.ToLower().Equals(".dcf"))
                {
                    string projectOrg = Helper.ResolvePath(prj.References.DvWs);
                    string pathRootTarget = Helper.GetResultingExistingDvWsPathRoot();
                    string targetWorkspaceFile = Helper.GetResultingExistingDvWsPath();
                    string fileNameOld = Helper.GetECUCFileName(false);
                    string fileNameNew = Helper.GetECUCFileName(true);
                    try
                    {
                        XmlDocument workspaceDoc = new XmlDocument();
                        workspaceDoc.Load(targetWorkspaceFile);
                        bool hasChanged = false;
                        XmlNodeList ecucReferences = workspaceDoc.SelectNodes("//*[local-name()='DCF']/*[local-name()='FILEREF']/*[local-name()='ECUC']");
                        foreach (XmlNode ecucReferenceNode in ecucReferences)
                        {
                            string ecucReference = ecucReferenceNode.InnerText;
                            if (!string.IsNullOrEmpty(ecucReference) && ecucReference.ToLower().EndsWith(fileNameOld.ToLower()))
                            {
                                // Exactly fileNameOld.Length characters are cut, so the folder
                                // part keeps its original casing. For example,
                                // ..\ECUC\Old_ecuc.arxml with the old name Old_ecuc.arxml and the
                                // new name New_ecuc.arxml becomes ..\ECUC\New_ecuc.arxml.
                                string target = ecucReference.Substring(0, ecucReference.Length - fileNameOld.Length);
                                ecucReferenceNode.InnerText = target + fileNameNew;
                                hasChanged = true;
                            }
                        }
                        if (hasChanged)
                        {
                            workspaceDoc.Save(targetWorkspaceFile);
                        }
                    }
                    catch (Exception e)
                    {
                        Logger.Instance.LogMessage("Error adapting file:'" + targetWorkspaceFile + "'. Reason: " + e.Message);
                        result = true;
                    }
                }
            }
            return !result;
        }


        /// <summary>
        /// Replaces the model's split-file map with one entry per split file: its relative path
        /// mapped to a one-element array holding its module name. The master file
        /// &lt;Name&gt;_ecuc.arxml is left out of the map by an exact, case-sensitive file-name
        /// comparison, so for the name Prj it is Prj_ecuc.arxml. Map.Add throws on a duplicate
        /// relative path, and that exception is not caught here.
        /// </summary>
        public static void SetSplittedFiles(IDataModel prj, string[] splitterFiles)
        {
            Dictionary<string, string[]> map = new Dictionary<string, string[]>();
            string masterFile = prj.General.Name + "_ecuc.arxml";
            foreach (string file in splitterFiles)
            {
                if (!Path.GetFileName(file).Equals(masterFile))
                {
                    map.Add(Helper.MakeFilesRelative(file), new string[] { ExtractModule(file) });
                }
            }
            prj.Additional.SplittedFileMap = map;
            // The master is always stored as the ECUC folder plus the master file name, made
            // relative, whether or not it appeared in splitterFiles.
            prj.Additional.SplitterMaster = Helper.MakeFilesRelative(Helper.ResolvePath(prj.Folders.ECUC) + Path.DirectorySeparatorChar + masterFile);

        }

        /// <summary>
        /// Drops the last five characters of the base name, then takes the text after the last
        /// underscore. For example, Prj_Can_ecuc.arxml gives Prj_Can_ecuc, then Prj_Can, then Can.
        /// If no underscore is left, LastIndexOf returns -1, so the whole remaining name is
        /// returned. A base name shorter than five characters makes Remove throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        public static string ExtractModule(string file)
        {
            string module = String.Empty;
            string fileOnly = Path.GetFileNameWithoutExtension(file);
            fileOnly = fileOnly.Remove(fileOnly.Length - 5);
            module = fileOnly.Substring(fileOnly.LastIndexOf("_") + 1);
            return module;
        }
        #endregion
        #endregion
    }
}
