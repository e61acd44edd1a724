/*
 * Wraps a COM automation object for an RTE configuration application in a lazily created singleton
 * and decides whether that application can be used. IsAvailable first runs PreCheckIsAvailable,
 * which compares the executable under the registry install path with the COM LocalServer32 path.
 * Any mismatch or failed lookup caches false; otherwise the attempt to create the COM object
 * decides. The capability flags read the executable's FileVersionInfo again on every access. The
 * Call methods drive the COM object, log exception text and return ReturnType.Error, while
 * SetInstanceToNull drops the object and clears the cached availability so the next check runs
 * again.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

namespace DVProjectAssistant.ExtTools
{
    public sealed class ToolDVRTEConfig : IToolDv
    {
        /// <summary>
        /// The one shared instance, created on first read of Instance and kept for the life of the
        /// process, even after SetInstanceToNull.
        /// </summary>
        private static ToolDVRTEConfig mInstance;
        /// <summary>
        /// COM application object, created on first read of Tool; null until then and again after
        /// SetInstanceToNull.
        /// </summary>
        private Interop.DVRteConfigMAPLib.IApplication mTool;//DVRte.ApplicationClass

        /// <summary>
        /// True once availability is settled, either by a failed pre-check or by one attempt to
        /// create the COM object; while true, IsAvailable just returns mIsAvailable without
        /// touching the registry or COM.
        /// </summary>
        private static bool mIsAvailableCalled = false;
        /// <summary>
        /// Stays false unless creating the COM object succeeded.
        /// </summary>
        private static bool mIsAvailable = false;

        /// <summary>
        /// Private so that Instance is the only way to obtain an object.
        /// </summary>
        private ToolDVRTEConfig() { }

        public static ToolDVRTEConfig Instance
        {
            get
            {
                // Locking on the type object makes concurrent first reads agree on a single
                // instance.
                lock (typeof(ToolDVRTEConfig))
                {
                    if (mInstance == null)
                    {
                        mInstance = new ToolDVRTEConfig();
                    }
                    return mInstance;
                }
            }
        }

        public Interop.DVRteConfigMAPLib.IApplication Tool
        {
            get
            {
                if (mTool == null)
                {
                    // Creating the COM class can throw, for example when the class is not
                    // registered; the exception reaches the caller, and IsAvailable swallows it.
                    mTool = new Interop.DVRteConfigMAPLib.ApplicationClass();
                }
                return mTool;
            }
            set
            {
                mTool = value;
            }
        }

        public static bool IsAvailable
        {
            get
            {
                if (!mIsAvailableCalled)//without this call only failed attempts would be cached and thus result in long execution times
                {
                    // The pre-check sets mIsAvailableCalled only when it fails, so the next test
                    // decides whether the COM object is still tried.
                    PreCheckIsAvailable();
                }
                if (!mIsAvailableCalled)
                {
                    // The flag is set before the attempt, so a throwing creation is not retried on
                    // later reads and mIsAvailable stays false.
                    mIsAvailableCalled = true;
                    try
                    {
                        // A successful construction makes this true; an exception skips the
                        // assignment and leaves false.
                        mIsAvailable = !(Instance.Tool == null);
                    }
                    catch { }
                }
                return mIsAvailable;
            }
        }

        public System.Diagnostics.FileVersionInfo VersionInfo
        {
            get
            {
                // Null when no executable path is found or the file is missing; every capability
                // flag then falls back to its default.
                FileVersionInfo version = null;
                string path = GetPathToCurrentExe();
                if (!string.IsNullOrEmpty(path) && File.Exists(path))
                {
                    version = System.Diagnostics.FileVersionInfo.GetVersionInfo(path);
                }
                return version;
            }
        }

        public string DescriptionName
        {
            get
            {
                return "DaVinci Rte Configurator";
            }
        }

        /// <summary>
        /// Passes only when the install path is non-empty, its Bin folder contains DVRteConfig.exe,
        /// and that file equals the LocalServer32 path, compared case-insensitively. For example, a
        /// registered value "C:\X\Bin\DVRteConfig.exe" in quotes, trimmed to
        /// C:\X\Bin\DVRteConfig.exe, matches the file found in C:\X\Bin. Any failure only sets
        /// mIsAvailableCalled; mIsAvailable keeps its current value.
        /// </summary>
        private static void PreCheckIsAvailable()
        {
            //get installation path
            string installPath = GetInstallPath();

            //get path registered for DVRteConfig
            string localServerDVRteConfigPath = GetLocalServerPath();

            //compare both
            //it is okay if installPath is empty due to DV using CommonAppData since the method simply returns super fast without
            //doing anything --> the combination of IsAvailable == false and IsAvailableCalled == false has to be cached such that
            //another method of tool detection is now free to be called.
            bool result = true;

            try
            {
                if (!string.IsNullOrEmpty(installPath))
                {
                    // GetFiles throws when the Bin folder does not exist; the catch below turns
                    // that into false.
                    string[] filesFound = System.IO.Directory.GetFiles(Path.Combine(installPath, "Bin"), "DVRteConfig.exe", SearchOption.TopDirectoryOnly);
                    if (filesFound != null && filesFound.Length > 0)
                    {
                        // Trim strips leading and trailing backslashes and double quotes only. A
                        // null LocalServer32 value makes this throw, which the catch also maps to
                        // false.
                        localServerDVRteConfigPath = localServerDVRteConfigPath.Trim('\\', '\"');
                        if (!filesFound[0].ToLower().Equals(localServerDVRteConfigPath.ToLower()))
                        {
                            //path from avail tool doesn't match path under which DV is registered --> we might have multiple DVs installed
                            result = false;
                        }
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    result = false;
                }
            }
            catch
            {
                result = false;
            }

            // On success nothing is recorded, so mIsAvailableCalled stays false and the getter
            // goes on to create the COM object.
            if (!result)//only evaluate/debug if any of the two queries delivered an unexpected result
            {
                mIsAvailableCalled = true;//prevent further investigations within get
            }
        }

        /// <summary>
        /// Reads InstallPath from a LocalMachine key. A missing key or a failing read gives an
        /// empty string, a missing value gives null and a non-string value throws in the cast,
        /// which the catch maps to empty, so callers test with IsNullOrEmpty.
        /// </summary>
        public static string GetInstallPath()
        {
            string path = string.Empty;
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
                // OpenSubKey opens read-only and returns null when the key is absent.
                Microsoft.Win32.RegistryKey subKey = key.OpenSubKey("SOFTWARE\\Vector\\DaVinci");
                if (subKey != null)
                {
                    path = (string)subKey.GetValue("InstallPath");
                }
            }
            catch
            {
                return string.Empty;
            }
            return path;
        }

        //needed to check if there are multiple DV installations onboard and both of them register DVRteConfig
        //in that case we could easily end up having the wrong one registered for us and we should call the one registered for the path
        //picked up above with GetInstallPath
        public static string GetLocalServerPath()
        {
            // Follows the ProgID's CLSID default value to that class's LocalServer32 default
            // value. Missing keys or exceptions give an empty string, and a missing default value
            // gives null.
            string path = string.Empty;
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.ClassesRoot;
                Microsoft.Win32.RegistryKey subDVRteConfigApp = key.OpenSubKey("DVRteConfig.Application\\CLSID");
                if (subDVRteConfigApp != null)
                {
                    // An empty value name reads the key's default value.
                    string id = subDVRteConfigApp.GetValue(string.Empty) as string;
                    if (!string.IsNullOrEmpty(id))
                    {
                        // Builds a ClassesRoot path of the form CLSID\<id>\LocalServer32, where id
                        // is the string read just above.
                        Microsoft.Win32.RegistryKey subLocalServer = key.OpenSubKey("CLSID" + "\\" + id + "\\" + "LocalServer32");
                        if (subLocalServer != null)
                        {
                            path = subLocalServer.GetValue(string.Empty) as string;
                        }
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
            return path;
        }

        /// <summary>
        /// Returns &lt;InstallPath&gt;\bin\DVRteConfig.exe only if that file exists; an empty
        /// result means no install path, no file there or a failed registry read.
        /// </summary>
        public static string GetRegisteredExePath()
        {
            string path = string.Empty;
            try
            {
                Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine;
                Microsoft.Win32.RegistryKey subKey = key.OpenSubKey("SOFTWARE\\Vector\\DaVinci");
                if (subKey != null)
                {
                    string instpath = (string)subKey.GetValue("InstallPath");
                    if (!string.IsNullOrEmpty(instpath))
                    {
                        // Example: InstallPath C:\Tools gives C:\Tools\bin\DVRteConfig.exe.
                        path = instpath + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "DVRteConfig.exe";
                        if (!File.Exists(path))
                        {
                            path = string.Empty;
                        }
                    }
                }
            }
            catch
            {
                return string.Empty;
            }
            return path;
        }

        /// <summary>
        /// Resets the COM object and the cached availability so the next IsAvailable or Tool access
        /// starts over. The forced collection and wait for finalizers let the dropped COM wrapper
        /// be finalized before this returns.
        /// </summary>
        internal void SetInstanceToNull()
        {
            mTool = null;
            mIsAvailableCalled = false;
            mIsAvailable = false;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        public ReturnType CallSaveAs(string workspaceToOpen, string workspaceToSave)
        {
            ReturnType returnType = ReturnType.Success;

            try
            {
                // Only a ".dcf" extension, in any case, selects DCF; any other extension,
                // including none, saves as DEV. A null target makes ToLower throw, which is caught
                // and returns Error.
                bool saveAsDCF = Path.GetExtension(workspaceToSave).ToLower().Equals(".dcf");
                if (saveAsDCF)
                {
                    SaveAsDCF(DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToOpen), DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToSave));
                }
                else
                {
                    SaveAsDEV(DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToOpen), DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToSave));
                }
            }
            catch (Exception ex)
            {
                // Each piece returned by FormatExceptionMessage is logged with a two-space indent;
                // the caller sees only ReturnType.Error.
                string[] exceptionMessages = DVProjectAssistant.Misc.Helper.FormatExceptionMessage(ex.Message);
                foreach (string singleMessage in exceptionMessages)
                {
                    DVProjectAssistant.Misc.Logger.Instance.LogMessage("  " + singleMessage);
                }
                returnType = ReturnType.Error;
            }

            return returnType;
        }
        /// <summary>
        /// Deletes the old DEV output, has the tool save, then deletes the old DCF project file. If
        /// SaveWorkspaceAs throws, the last delete is skipped.
        /// </summary>
        private void SaveAsDEV(string workspaceToOpen, string workspaceToSave)
        {
            HelperExtTools.DeleteOldDEVWs(workspaceToOpen, workspaceToSave);
            Tool.SaveWorkspaceAs(DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToOpen), DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToSave), "DEV");
            HelperExtTools.DeleteOldDCFPrjFile(workspaceToOpen);
        }

        private void SaveAsDCF(string workspaceToOpen, string workspaceToSave)
        {
            HelperExtTools.DeleteOldDCFWs(workspaceToOpen, workspaceToSave);
            // Picks the newest format the version allows, reading VersionInfo once per flag. For
            // example, file version 3.0.x.4 (FilePrivatePart 4) gives DCF_AUTOSAR_314DAI4, 3.0.x.5
            // or any 3.1 gives DCF_AUTOSAR_321, and 3.0.x.3 gives DCF_AUTOSAR_314.
            Tool.SaveWorkspaceAs(DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToOpen), DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToSave), SupportsSaveAs321 ? "DCF_AUTOSAR_321" : (SupportsSaveAs314DAI4 ? "DCF_AUTOSAR_314DAI4" : "DCF_AUTOSAR_314"));
            HelperExtTools.DeleteOldDEVPrjFile(workspaceToOpen);
        }

        /// <summary>
        /// An empty or null project file returns Error without touching the COM object.
        /// </summary>
        public ReturnType CallNew(string prjFile)
        {
            ReturnType returnType = ReturnType.Success;

            if (!string.IsNullOrEmpty(prjFile))
            {
                try
                {
                    Instance.Tool.NewWorkspace(prjFile);//ResolvePath called in caller
                }
                catch (Exception ex)
                {
                    string[] exceptionMessages = DVProjectAssistant.Misc.Helper.FormatExceptionMessage(ex.Message);
                    foreach (string singleMessage in exceptionMessages)
                    {
                        DVProjectAssistant.Misc.Logger.Instance.LogMessage("  " + singleMessage);
                    }
                    returnType = ReturnType.Error;
                }
            }
            else
            {
                returnType = ReturnType.Error;
            }
            return returnType;

        }

        /// <summary>
        /// Both paths are required. The workspace is opened first, so a failure there skips
        /// UpdateECUProject and returns Error.
        /// </summary>
        public ReturnType CallUpdate(string dpaPrjFile, string dvWsFile)
        {
            ReturnType returnType = ReturnType.Success;

            if (!string.IsNullOrEmpty(dpaPrjFile) && !string.IsNullOrEmpty(dvWsFile))
            {
                try
                {
                    Instance.Tool.OpenWorkspace(dvWsFile);//ResolvePath called in caller
                    Instance.Tool.UpdateECUProject(dpaPrjFile);//ResolvePath called in caller
                }
                catch (Exception ex)
                {
                    string[] exceptionMessages = DVProjectAssistant.Misc.Helper.FormatExceptionMessage(ex.Message);
                    foreach (string singleMessage in exceptionMessages)
                    {
                        DVProjectAssistant.Misc.Logger.Instance.LogMessage("  " + singleMessage);
                    }
                    returnType = ReturnType.Error;
                }
            }
            else
            {
                returnType = ReturnType.Error;
            }
            return returnType;
        }

        public ReturnType CallCloseWorkspace()
        {
            ReturnType returnType = ReturnType.Success;

            try
            {
                // The as cast gives null instead of throwing when the object lacks IApplication2;
                // nothing is closed and Success is returned.
                Interop.DVRteConfigMAPLib.IApplication2 DVRteConfigAppl = Instance.Tool as Interop.DVRteConfigMAPLib.IApplication2;
                if (DVRteConfigAppl != null)
                {
                    DVRteConfigAppl.CloseWorkspace(false);
                }
            }
            catch (System.InvalidCastException) { } //if DVRte.Appl doesn't support IApplication2 ugly but ok...
            catch (Exception ex)
            {
                string[] exceptionMessages = DVProjectAssistant.Misc.Helper.FormatExceptionMessage(ex.Message);
                foreach (string singleMessage in exceptionMessages)
                {
                    DVProjectAssistant.Misc.Logger.Instance.LogMessage("  " + singleMessage);
                }
                returnType = ReturnType.Error;
            }

            return returnType;
        }

        /// <summary>
        /// Returns true if the installed DV version supports splitting the EcuC into a project specific and a common/platform part.
        /// This means at least 3.0.3, hence the following DVRte.exe version.
        /// </summary>
        public bool SupportsECUCSplitting
        {
            get
            {
                bool result = false;
                FileVersionInfo version = VersionInfo;
                if (version != null)
                {
                    // FileBuildPart plays no part here. Example: 3.0.b.2 fails, 3.0.b.3 passes,
                    // and 3.1 or 4.x pass through the second branch, while anything below 3 or no
                    // version gives false.
                    if (version.FileMajorPart >= 3 && version.FileMinorPart == 0 && version.FilePrivatePart >= 3)
                    {
                        result = true;
                    }
                    else if ((version.FileMajorPart > 3) || (version.FileMajorPart == 3 && version.FileMinorPart > 0))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        public bool SupportsSaveAs
        {
            get
            {
                bool result = false;
                FileVersionInfo version = VersionInfo;
                if (version != null)
                {
                    // Same thresholds as SupportsECUCSplitting, except that the first branch
                    // requires major exactly 3; higher majors still pass through the second
                    // branch.
                    if (version.FileMajorPart == 3 && version.FileMinorPart == 0 && version.FilePrivatePart >= 3)
                    {
                        result = true;
                    }
                    else if ((version.FileMajorPart > 3) || (version.FileMajorPart == 3 && version.FileMinorPart > 0))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        public bool SupportsSaveAs314DAI4
        {
            get
            {
                bool result = false;
                FileVersionInfo version = VersionInfo;
                if (version != null)
                {
                    // Requires FilePrivatePart 4 or higher within 3.0; for example, 3.0.b.3 gives
                    // false and 3.0.b.4 gives true.
                    if (version.FileMajorPart == 3 && version.FileMinorPart == 0 && version.FilePrivatePart >= 4)
                    {
                        result = true;
                    }
                    else if ((version.FileMajorPart > 3) || (version.FileMajorPart == 3 && version.FileMinorPart > 0))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        public bool SupportsSaveAs321
        {
            get
            {
                bool result = false;
                FileVersionInfo version = VersionInfo;
                if (version != null)
                {
                    // Requires FilePrivatePart 5 or higher within 3.0; any 3.1 or later version
                    // gives true.
                    if (version.FileMajorPart == 3 && version.FileMinorPart == 0 && version.FilePrivatePart >= 5)
                    {
                        result = true;
                    }
                    else if ((version.FileMajorPart > 3) || (version.FileMajorPart == 3 && version.FileMinorPart > 0))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        public bool SupportsCreateProjectBasedOnExisting
        {
            get
            {
                bool result = false;
                FileVersionInfo version = VersionInfo;
                if (version != null)
                {
                    if (version.FileMajorPart == 3 && version.FileMinorPart == 0)
                    {
                        if (version.FilePrivatePart == 3)
                        {
                            if (version.FileBuildPart >= 67)
                            {
                                result = true;
                            }
                        }
                        else if (version.FilePrivatePart > 3)
                        {
                            result = true;
                        }
                    }
                    else if ((version.FileMajorPart > 3) || (version.FileMajorPart == 3 && version.FileMinorPart > 0))
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// VersionInfo and all capability flags depend on this path.
        /// </summary>
        public string GetPathToCurrentExe()
        {
            //as the DVRteConfig.exe path might be different for each
            //available DV version, let each tools object return its path    

            return GetRegisteredExePath();
        }

        /// <summary>
        /// Returns true if DV versions using profile settings should generate FrTp information. Up from version 314_DAI1 and corresponding DVRteConfig.exe revisions we should not do this anymore.
        /// </summary>
        public bool NeedsFrTp
        {
            get
            {
                // Defaults to true, including when no version can be read.
                bool result = true;
                FileVersionInfo version = VersionInfo;
                if (version != null)
                {
                    if (version.FileMajorPart == 3 && version.FileMinorPart == 0)
                    {
                        if (version.FilePrivatePart == 3)
                        {
                            if (version.FileBuildPart >= 66)
                            {
                                result = false;
                            }
                        }
                        else if (version.FilePrivatePart > 3)
                        {
                            result = false;
                        }
                    }
                    else if ((version.FileMajorPart > 3) || (version.FileMajorPart == 3 && version.FileMinorPart > 0))
                    {
                        result = false;
                    }
                }
                return result;
            }
        }

        public bool SupportsDCFWorkspace
        {
            get
            {
                bool result = true;
                FileVersionInfo version = VersionInfo;
                if (version != null && (version.FileMajorPart == 3 && version.FileMinorPart == 1 && version.FilePrivatePart == 0 && version.FileBuildPart < 6))
                {
                    result = false;
                }
                return result;
            }
        }

        /// <summary>
        /// Fixed at false whatever version is installed.
        /// </summary>
        public bool SupportsCFG5
        {
            get
            {
                //CFG5 files only supported from v3.2 on
                return false;
            }
        }
    }
}
