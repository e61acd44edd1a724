using System;
using System.Windows.Forms;

using DVProjectAssistant.DataModel;
using Vector.DaVinci.Interface;

using System.IO;
using System.Diagnostics;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// This class allows to use the interface of DaVinciDEV.exe.
    /// </summary>
    internal class ToolDvDevDll
    {
        #region PROPERTIES

        /// <summary>
        /// Gets the <see cref="FileVersionInfo"/> of file DaVinciDEV.exe.
        /// </summary>
        internal static FileVersionInfo VersionInfo
        {
            get
            { 
                // Returns null when no DaVinciDEV path is configured; callers must check before
                // reading version fields.
                if (!string.IsNullOrEmpty(Project.Instance.Tools.DEV))
                {
                    return FileVersionInfo.GetVersionInfo(Project.Instance.Tools.DEV);
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the <value>true</value>, if the DaVinciDEV.exe support the <c>ActiveX</c> interface <see cref="DVDevApp"/>.
        /// </summary>
        internal static bool DoesSupport(string pathToExecutable)
        {
            if (!string.IsNullOrEmpty(pathToExecutable))
            {
                FileInfo fi = new FileInfo(pathToExecutable);
                if (fi.Exists)
                {
                    string fileName = fi.Name;
                    // The file-name test ignores case, so "DaVinciDEV.EXE" passes but a renamed
                    // executable never does.
                    if (!string.IsNullOrEmpty(fileName) && fileName.ToLower().Equals("davincidev.exe"))
                    {
                        FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(pathToExecutable);
                        // Any 3.x version below 3.5 is rejected, e.g. 3.4 fails and 3.5 goes on;
                        // other major versions skip this test.
                        if (fvi.FileMajorPart == 3 && fvi.FileMinorPart < 5)
                        { 
                            return false;
                        }

                        DirectoryInfo dirInfo = fi.Directory; // dir in which DaVinciDEV.exe resides
                        // The interface counts as supported only when DVDevApp.dll lies beside the
                        // executable, not in a subfolder.
                        if (dirInfo.GetFiles("DVDevApp.dll", SearchOption.TopDirectoryOnly).Length > 0)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Gets the <value>true</value>, if the DaVinciDEV.exe is available and supports the interface <see cref="DVDevApp"/>.
        /// </summary>
        internal static bool IsAvailable
        {
            // The empty test short-circuits so DoesSupport is not asked about an unset path.
            get { return !string.IsNullOrEmpty(Project.Instance.Tools.DEV) && DoesSupport(Project.Instance.Tools.DEV); }
        }
        #endregion

        #region PUBLIC METHODS

        /// <summary>
        /// Call the corresponding method of the DaVinciDEV.exe.
        /// </summary>
        /// <param name="dpaFile">Defines the used dpa-file.</param>
        internal static ReturnType CallNew(string dpaFile)
        {
            string pathToDLL = GetPathToDll();

            if (!string.IsNullOrEmpty(pathToDLL))
            {
                DVDevApp devApp = new DVDevApp();
                try
                {
                    // A failed load is only logged; the Supports call below then decides whether
                    // to go on.
                    devApp.Int(pathToDLL);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage("DLL could not be loaded: " + ex.Message);
                }
                
                if (devApp.SupportsNewWorkspaceMode())
                {
                    try
                    {
                        // "AR3" is passed unchanged as the workspace mode argument; any nonzero
                        // result is a FatalError.
                        int result = devApp.NewWorkspaceMode(dpaFile, "AR3");
                        if (result != 0)
                        {
                            return ReturnType.FatalError;
                        }
                    }
                    catch (Exception ex)
                    {
                        // An exception here is logged and returned as FatalError.
                        Logger.Instance.LogMessage("Method 'NewWorkspaceMode' could not be called: " + ex.Message);                      
                        return ReturnType.FatalError;
                    }
                }
                else
                {
                    Logger.Instance.LogMessage("Method 'NewWorkspaceMode' not found.");
                    return ReturnType.FatalError;
                }
            }
            else
            {
                Logger.Instance.LogMessage("DLL 'DVDevApp.dll' not found.");
                return ReturnType.FatalError;
            }

            return ReturnType.Success;
        }

        /// <summary>
        /// Same flow as CallNew, but runs the update call on the project file.
        /// </summary>
        internal static ReturnType CallUpdate(string dpaFile)
        {
            string pathToDLL = GetPathToDll();

            if (!string.IsNullOrEmpty(pathToDLL))
            {
                DVDevApp devApp = new DVDevApp();
                try
                {
                    devApp.Int(pathToDLL);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage("DLL could not be loaded: " + ex.Message);
                }
                if (devApp.SupportsUpdateECUProject())
                {
                    try
                    {
                        int result = devApp.UpdateECUProject(dpaFile);
                        if (result != 0)
                        {
                            return ReturnType.FatalError;
                        }
                    }
                    catch (Exception ex)
                    {
                        // As in CallNew, an exception during the call is logged and FatalError is
                        // returned.
                        Logger.Instance.LogMessage("Method 'UpdateECUProject' could not be called: " + ex.Message);
                        return ReturnType.FatalError;
                    }
                }
                else
                {
                    Logger.Instance.LogMessage("Method 'UpdateECUProject' not found.");
                    return ReturnType.FatalError;
                }
            }
            else
            {
                Logger.Instance.LogMessage("DLL 'DVDevApp.dll' not found.");
                return ReturnType.FatalError;
            }

            return ReturnType.Success;
        }

        internal static ReturnType CallSaveWorkspaceAs(string dpaFile, string oldWorkspaceFile, string newWorkspaceFile)
        {
            string pathToDLL = GetPathToDll();

            if (!string.IsNullOrEmpty(pathToDLL))
            {
                DVDevApp devApp = new DVDevApp();
                try
                {
                    devApp.Int(pathToDLL);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage("DLL could not be loaded: " + ex.Message);
                }
                if (devApp.SupportsSaveWorkspaceAs())
                {
                    try
                    {
                        // which workspace should be opened in davinci.exe
                        var ext = Path.GetExtension(newWorkspaceFile);
                        // The format follows only the new file's extension, case-insensitively;
                        // every other extension, or none, gives the DEV format.
                        bool createDCF = ext.ToLower().Equals(".dcf"); // true if workspace should be created in DCF format (otherwise DPA)      

                        if (createDCF)
                            SaveAsDCF(devApp, dpaFile, Helper.ResolvePath(oldWorkspaceFile), Helper.ResolvePath(newWorkspaceFile));
                        else
                            SaveAsDEV(devApp, dpaFile, Helper.ResolvePath(oldWorkspaceFile), Helper.ResolvePath(newWorkspaceFile));
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.LogMessage("Error calling 'SaveWorkspaceAs': " + ex.Message);
                        // As in the other calls, an exception while saving is returned as
                        // FatalError.
                        return ReturnType.FatalError;
                    }
                }
                else
                {
                    Logger.Instance.LogMessage("Method 'SaveWorkspaceAs' not found.");
                    return ReturnType.FatalError;
                }
            }
            else
            {
                Logger.Instance.LogMessage("DLL 'DVDevApp.dll' not found.");
                return ReturnType.FatalError;
            }

            return ReturnType.Success;
        }
        #endregion
        
        #region PRIVATE METHODS

        /// <summary>
        /// Saves the workspace to opened in SD&amp;V DCF format.
        /// Note this must be done due to the fact saveAs does not support ".dcf" as last argument.
        /// </summary>
        /// <param name="devApp">The DLL DVDevApp.dll interface object.</param>
        /// <param name="dpaFile">The configuration file where the settings are stored.</param>
        /// <param name="workspaceToOpen">Identifies the workspace file currently opened, which is usually expected as ".dpa" file.</param>
        /// <param name="workspaceToSave">Identifies the workspace file to be created instead, which is usually created as ".dcf" file.</param>
        private static void SaveAsDCF(DVDevApp devApp, string dpaFile, string workspaceToOpen, string workspaceToSave)
        {
            // Old DCF workspace files are removed before saving, so the save does not run into
            // files left from an earlier workspace.
            HelperExtTools.DeleteOldDCFWs(workspaceToOpen, workspaceToSave);

            // "DCF_AUTOSAR_321" is the target format argument; a nonzero result is thrown and
            // turned into FatalError by the caller.
            int result = devApp.SaveWorkspaceAs(Helper.ResolvePath(dpaFile), Helper.ResolvePath(workspaceToSave), Helper.ResolvePath(workspaceToOpen), "DCF_AUTOSAR_321");

            if (result != 0)
            {
                throw new Exception("Error during save of workspace: " + result);
            }

            // DVS doesn't remove all files so this is (additionally) done by ourself
            HelperExtTools.DeleteOldDEVPrjFile(workspaceToOpen);

        }
        /// <summary>
        /// Saves in DEV format; mirrors SaveAsDCF with the DEV and DCF cleanup steps swapped.
        /// </summary>
        private static void SaveAsDEV(DVDevApp devApp, string dpaFile, string workspaceToOpen, string workspaceToSave)
        {
            HelperExtTools.DeleteOldDEVWs(workspaceToOpen, workspaceToSave);

            // As in SaveAsDCF, the project file is passed with its path resolved.
            int result = devApp.SaveWorkspaceAs(Helper.ResolvePath(dpaFile), Helper.ResolvePath(workspaceToSave), Helper.ResolvePath(workspaceToOpen), "DEV");

            if (result != 0)
            {
                throw new Exception("Error during save of workspace: " + result);
            }

            // DVS doesn't remove all files so this is (additionally) done by ourself
            HelperExtTools.DeleteOldDCFPrjFile(workspaceToOpen);
        }
        
        /// <summary>
        /// Gets the path to the installed DVDevApp.dll.
        /// </summary>
        /// <returns>The path to the DVDevApp.dll.</returns>
        private static string GetPathToDll()
        {
            string pathToDevApp = Project.Instance.Tools.DEV;
            if (!string.IsNullOrEmpty(pathToDevApp))
            {
                FileInfo fi = new FileInfo(pathToDevApp);
                if (fi.Exists)
                {
                    DirectoryInfo dirInfo = fi.Directory; // dir in which DaVinciDEV.exe resides
                    FileInfo[] fileInfos = dirInfo.GetFiles("DVDevApp.dll", SearchOption.TopDirectoryOnly);
                    if (fileInfos.Length > 0)
                    {
                        // The first match is taken; the search is limited to the top folder, so at
                        // most one hit is expected.
                        return fileInfos[0].FullName;
                    }
                }
            }

            // Null means either no configured path, a missing executable or no DLL beside it;
            // callers log all three alike.
            return null;
        }
        #endregion
    }
}
