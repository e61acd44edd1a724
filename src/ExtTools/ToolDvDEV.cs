/*
 * Wraps the DaVinci Developer COM automation application as a lazily created singleton, decides
 * whether the tool is usable on this machine, and enables features by the file version of the
 * registered executable. Availability is decided in two stages: PreCheckIsAvailable compares the
 * registry install path with the COM LocalServer32 path, and only if they agree does
 * IsDEVAvailable try to create the COM object. Each capability property reads VersionInfo again
 * and compares version parts, and most of them reject versions matched by IsSELROZORelease. The
 * Call methods run workspace commands through Instance.Tool, log each exception message line
 * through Logger and return ReturnType.Error instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Interop.DaVinciDEVMAPLib;

using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools {

public sealed class ToolDvDEV : IToolDv {

    /// <summary>
    /// Static flag meaning the availability result is already decided. It is set by
    /// PreCheckIsAvailable on failure or by IsDEVAvailable after a creation attempt, and
    /// SetInstanceToNull clears it so the next query runs both checks again.
    /// </summary>
    private static bool mIsDEVAvailableCalled = false;
    private static bool mIsDEVAvailable = false;
    private static ToolDvDEV mInstance;
    /// <summary>
    /// Per-instance COM application; null until Tool is first read or after SetInstanceToNull.
    /// </summary>
    private IApplication mTool;

    private ToolDvDEV() {}

    public static ToolDvDEV Instance {
        get {
            // Every read takes the lock on the type object, so concurrent first reads still
            // produce a single instance per process.
            lock (typeof(ToolDvDEV)) {
                if (mInstance == null) {
                    mInstance = new ToolDvDEV();
                }
                return mInstance;
            }
        }
    }

    public IApplication Tool {
        get {
            // Reading Tool creates the COM application on first use, so the first read can throw
            // if the COM server cannot be started. Setting it to null makes the next read create a
            // fresh one.
            if (mTool == null) {
                mTool = new Interop.DaVinciDEVMAPLib.ApplicationClass();
            }
            return mTool;
        }
        set {
            mTool = value;
        }
    }

    /*
     * Extraneous check whether DaVinci Developer is installed on this machine.
     * Besides the simple creation of the Application instance I provide a registry query.
     * (The mIsDEVAvailableCalled is necessary to prevent destroying the result if setter of
     * property Tool is used to "deactivate" any activity of the COM tool.)
     */
    public static bool IsDEVAvailable {
        get {
            // A failing precheck sets the flag, which skips the COM creation below and leaves the
            // result false.
            if (!mIsDEVAvailableCalled) {
                PreCheckIsAvailable();
            }
            if (!mIsDEVAvailableCalled) {
                mIsDEVAvailableCalled = true;
                try {
                    // Reached only after a passed precheck. If creation throws, the flag is
                    // already true and the result stays false, so the failure is not retried until
                    // SetInstanceToNull.
                    mIsDEVAvailable = ! (null == Instance.Tool);
                } catch {
                }
            }
            return mIsDEVAvailable;
        }
    }

    /// <summary>
    /// Reads the registry on every access, so each capability property below reflects the current
    /// installation. Returns null when no executable is registered or the file is missing.
    /// </summary>
    public FileVersionInfo VersionInfo {
        get {
            FileVersionInfo verInfo = null;
            string path = GetRegisteredExePath();
            if (!String.IsNullOrEmpty(path) && File.Exists(path)) {
                verInfo = FileVersionInfo.GetVersionInfo(path);
            }
            return verInfo;
        }
    }

    public string DescriptionName {
        get {
            return "DaVinci Developer";
        }
    }

    /// <summary>
    /// Fails the precheck unless Bin\DaVinciDEV.exe exists under the registered install path and
    /// matches, ignoring case, the registered COM local server path. Any exception also fails it.
    /// </summary>
    private static void PreCheckIsAvailable() {
        string instPath = GetInstallPath();
        string lclSrvPath = GetLocalServerPath();
        bool hasPassed = true;
        try {
            if (!String.IsNullOrEmpty(instPath) && !String.IsNullOrEmpty(lclSrvPath)) {
                string[] exePaths = Directory.GetFiles(Path.Combine(instPath, @"Bin"), @"DaVinciDEV.exe",
                                                       SearchOption.TopDirectoryOnly);
                if (exePaths != null && exePaths.Length > 0) {
                    // Strips leading and trailing quotes and backslashes. For example, a quoted
                    // registry value "C:\Dv\Bin\DaVinciDEV.exe" becomes C:\Dv\Bin\DaVinciDEV.exe
                    // before the comparison.
                    lclSrvPath = lclSrvPath.Trim(new char[] {'\\', '\"'});
                    if (! exePaths[0].ToLower().Equals(lclSrvPath.ToLower())) {
                        hasPassed = false;
                    }
                } else {
                    hasPassed = false;
                }
            } else {
                hasPassed = false;
            }
        } catch {
            hasPassed = false; // any exception results in negative return result
        }
        if (!hasPassed) {
            // Only a failure is recorded here. On success the flag stays false so IsDEVAvailable
            // goes on to create the COM object.
            mIsDEVAvailableCalled = true;
        }
    }
    private static bool IsSELROZORelease(FileVersionInfo verDev) {
        if (verDev.FileMajorPart != 3 || verDev.FileMinorPart != 1) {
            return false;
        }
        if (verDev.FilePrivatePart == 0 && verDev.FileBuildPart > 4) {
            return false;
        } else if (verDev.FilePrivatePart == 1 && verDev.FileBuildPart > 12) {
            return false;
        } else if (verDev.FilePrivatePart == 2 && verDev.FileBuildPart > 14) {
            return false;
        } else if (verDev.FilePrivatePart > 2) {
            return false;
        }
        return true;
    }

    public static string GetInstallPath() {
        string path = string.Empty;
        try {
            Microsoft.Win32.RegistryKey hkml = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey daVinciKey = hkml.OpenSubKey(@"SOFTWARE\Vector\DaVinci");
            if (daVinciKey != null) {
                // The cast yields null when the value is missing, so callers must handle null as
                // well as empty.
                path = (string) daVinciKey.GetValue("InstallPath");
            }
        } catch {
            return string.Empty; 
        }
        return path;
    }

    /// <summary>
    /// Resolves the ProgID to its CLSID through the default value, then reads the default value of
    /// that CLSID's LocalServer32 key. Returns empty when any key is missing or access throws.
    /// </summary>
    public static string GetLocalServerPath() {
        string path = string.Empty;
        try {
            Microsoft.Win32.RegistryKey objTest;
            objTest = Microsoft.Win32.Registry.ClassesRoot;
            objTest = objTest.OpenSubKey(@"DaVinciDEV30.Application\CLSID");
            if (objTest != null) {
                string guid = objTest.GetValue("") as string;
                if (!String.IsNullOrEmpty(guid)) {
                    objTest = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(@"CLSID\" + guid + @"\" + @"LocalServer32");
                    if (objTest != null) {
                        path = objTest.GetValue("") as string;
                    }
                }
            }
        } catch {
            return string.Empty;
        }
        return path;
    }
    /// <summary>
    /// Builds InstallPath\bin\DaVinciDEV.exe and returns it only if the file exists, otherwise
    /// empty. VersionInfo and GetPathToCurrentExe depend on this result.
    /// </summary>
    public static string GetRegisteredExePath() {
        string exePath = string.Empty;
        try {
            Microsoft.Win32.RegistryKey hkml = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey daVinciKey = hkml.OpenSubKey(@"SOFTWARE\Vector\DaVinci");
            if (daVinciKey != null) {
                string path = (string) daVinciKey.GetValue("InstallPath");
                if (!String.IsNullOrEmpty(path)) {
                    // CLSID LocalServer points to "DaVinciDEV.exe"
                    exePath = path + Path.DirectorySeparatorChar + @"bin" + Path.DirectorySeparatorChar + @"DaVinciDEV.exe";
                    if (!File.Exists(exePath)) {
                        exePath = string.Empty;
                    }
                }
            }
        } catch {
            return string.Empty;
        }
        return exePath;
    }

    /* Must be used to dispose COM resource by calling GC.Collect() */
    public void SetInstanceToNull() {
        // Both references and the availability flags are cleared before collecting, so the
        // released COM wrapper is collectable and IsDEVAvailable re-evaluates on its next read.
        mTool = null;
        mIsDEVAvailableCalled = false;
        mIsDEVAvailable = false;
        GC.Collect();
      
        /* wait for finalizers to finalize COM related memory */
        GC.WaitForPendingFinalizers();
    }

    /// <summary>
    /// The target extension picks the format: .dcf in any letter case saves a DCF workspace, and
    /// anything else saves a DEV workspace. A null target makes the extension check throw, and that
    /// exception is logged as an Error like any other.
    /// </summary>
    public ReturnType CallSaveAs(string workspaceToOpen, string workspaceToSave) {
        ReturnType ret = ReturnType.Success;
        try {
            bool isAsrWs = Path.GetExtension(workspaceToSave).ToLower().Equals(".dcf");
            if (isAsrWs) {
                SaveAsDCF(Helper.ResolvePath(workspaceToOpen), Helper.ResolvePath(workspaceToSave));
            } else {
                SaveAsDEV(Helper.ResolvePath(workspaceToOpen), Helper.ResolvePath(workspaceToSave));
            }
        } catch (Exception e) {
            string[] lines = Helper.FormatExceptionMessage(e.Message);
            foreach (string line in lines) {
                Logger.Instance.LogMessage("  " + line);
            }
            ret = ReturnType.Error;
        }
        return ret;
    }
    
    private void SaveAsDEV(string workspaceToOpen, string workspaceToSave) {
        // Old target files are deleted before saving. After the save, the project file of the
        // other format that sits next to the source is removed.
        HelperExtTools.DeleteOldDEVWs(workspaceToOpen, workspaceToSave);
        Tool.SaveWorkspaceAs(Helper.ResolvePath(workspaceToOpen),
                             Helper.ResolvePath(workspaceToSave),
                             @"DEV");
         HelperExtTools.DeleteOldDCFPrjFile(workspaceToOpen);
     }

    private void SaveAsDCF(string workspaceToOpen, string workspaceToSave) {
        HelperExtTools.DeleteOldDCFWs(workspaceToOpen, workspaceToSave);
        // Uses the newest format the installed version allows. For example, version 3.0.x.4 fails
        // SupportsSaveAs321, which needs a private part of at least 5, but passes
        // SupportsSaveAs314DAI4, so it saves as DCF_AUTOSAR_314DAI4.
        Tool.SaveWorkspaceAs(Helper.ResolvePath(workspaceToOpen),
                             Helper.ResolvePath(workspaceToSave),
                             SupportsSaveAs321 
                                ? @"DCF_AUTOSAR_321"     
                                : SupportsSaveAs314DAI4
                                      ? @"DCF_AUTOSAR_314DAI4"
                                      : @"DCF_AUTOSAR_314");
        HelperExtTools.DeleteOldDEVPrjFile(workspaceToOpen);
    }

    public ReturnType CallNew(string prjFile) {
        ReturnType ret = ReturnType.Success;
            // An empty or null project file returns Error without touching the COM tool.
            if (!String.IsNullOrEmpty(prjFile)) {
            try {
                Instance.Tool.NewWorkspace(prjFile);
            } catch (Exception e) {
                string[] lines = Helper.FormatExceptionMessage(e.Message);
                foreach (string line in lines) {
                    Logger.Instance.LogMessage("  " + line);
                }
                ret = ReturnType.Error;
            }
        } else {
            ret = ReturnType.Error;
        }
        return ret;
    }

    public ReturnType CallUpdate(string dpaPrjFile, string dvWsFile) {
        ReturnType ret = ReturnType.Success;
        if (!String.IsNullOrEmpty(dpaPrjFile) && !String.IsNullOrEmpty(dvWsFile)) {
            try {
                // The workspace is opened first so that the ECU project update runs against it. If
                // OpenWorkspace throws, the update is skipped and Error is returned.
                Instance.Tool.OpenWorkspace(dvWsFile);
                Instance.Tool.UpdateECUProject(dpaPrjFile);
            } catch (Exception e) {
                string[] lines = Helper.FormatExceptionMessage(e.Message);
                foreach (string line in lines) {
                    Logger.Instance.LogMessage("  " + line);
                }
                ret = ReturnType.Error;
            }
        } else {
            ret = ReturnType.Error;
        }
        return ret; 
    }
    public ReturnType CallCloseWorkspace() {
        ReturnType ret = ReturnType.Success;
        try {
            // If the tool does not expose IApplication2, app2 is null, nothing is closed, and
            // Success is returned.
            IApplication2 app2 = Instance.Tool as IApplication2;
            if (app2 != null) {
                app2.CloseWorkspace(false); /* IMPORTANT: This will be performed before working directory and therefore data.edv
                                               will be removed*/
            }
        } catch (InvalidCastException) {
            // OK for backward compatible. DEV prior to v3.0.3 b04 doesn't have IApplication2
        } catch (Exception e) {
            string[] lines = Helper.FormatExceptionMessage(e.Message);
            foreach (string line in lines) {
                Logger.Instance.LogMessage("  " + line);
            }
            ret = ReturnType.Error;
        }
        return ret;
    }

    public bool SupportsECUCSplitting {
        get {
            bool containsCommand = false;
            FileVersionInfo ver = VersionInfo;
            if (ver != null && !IsSELROZORelease(ver)) {
                /*
                 * The IApplication.UpdateECUProject command splits an ECU project into one file per ECU. 
                 * This is useful for multicompiler projects, where DaVinci Developer can use
                 * different ECU projects to simulate individual ECUs of a certain target system. 
                 * DaVinci Developer can handle multiple ECUs and distinguishes the simulation of
                 * both AUTOSAR multicore and multicompiler ECUs (DaVinci Configurator Pro only).
                 */
                if (ver.FileMajorPart == 3 && ver.FileMinorPart == 0 && ver.FilePrivatePart >= 3) {
                    containsCommand = true;
                } else if (ver.FileMajorPart > 3 || ver.FileMajorPart == 3 && ver.FileMinorPart > 0) {
                    containsCommand = true;
                }
            }
            return containsCommand;
        }
    }
    /// <summary>
    /// Uses the same version thresholds as SupportsECUCSplitting.
    /// </summary>
    public bool SupportsSaveAs {
        get {
            bool containsCommand = false;
            FileVersionInfo ver = VersionInfo;
            if (ver != null && !IsSELROZORelease(ver)) {
                /*
                 * The IApplication.SaveWorkspaceAs command replaces Helper.CreateWsAndClone
                 * that 1) cloned the workspace and 2) performed the PRJ-PRJ or PLT-PRJ update.
                  */
                if (ver.FileMajorPart == 3 && ver.FileMinorPart == 0 && ver.FilePrivatePart >= 3) {
                    containsCommand = true;
                } else if (ver.FileMajorPart > 3 || ver.FileMajorPart == 3 && ver.FileMinorPart > 0) {
                    containsCommand = true;
                }
            }
            return containsCommand;
        }
    }

    /// <summary>
    /// Same rule as SupportsSaveAs, but a 3.0 version needs a private part of at least 4.
    /// </summary>
    public bool SupportsSaveAs314DAI4 {
        get {
            bool containsCommand = false;
            FileVersionInfo ver = VersionInfo;
            if (ver != null && !IsSELROZORelease(ver)) {
                /*
                 * The IApplication.SwitchAutosarVersion and IApplication.SaveWorkspaceAs commands support DaVinci ECU
                 * projects of versions 3.1.4 and 3.2.0.
                  */
                if (ver.FileMajorPart == 3 && ver.FileMinorPart == 0 && ver.FilePrivatePart >= 4) {
                    containsCommand = true;
                } else if (ver.FileMajorPart > 3 || ver.FileMajorPart == 3 && ver.FileMinorPart > 0) {
                    containsCommand = true;
                }
            }
            return containsCommand;
        }
    }

    /// <summary>
    /// Same rule again, but a 3.0 version needs a private part of at least 5.
    /// </summary>
    public bool SupportsSaveAs321 {
        get {
            bool containsCommand = false;
            FileVersionInfo ver = VersionInfo;
            if (ver != null && !IsSELROZORelease(ver)) {
                /*
                 * The IApplication.SwitchAutosarVersion and IApplication.SaveWorkspaceAs commands support DaVinci ECU
                 * projects of versions 3.1.4, 3.2.0, and 3.2.1.
                  */
                if (ver.FileMajorPart == 3 && ver.FileMinorPart == 0 && ver.FilePrivatePart >= 5) {
                    containsCommand = true;
                } else if (ver.FileMajorPart > 3 || ver.FileMajorPart == 3 && ver.FileMinorPart > 0) {
                    containsCommand = true;
                }
            }
            return containsCommand;
        }
    }
    public bool SupportsCreateProjectBasedOnExisting {
        get {
            bool containsCommand = false;
            FileVersionInfo ver = VersionInfo;
            if (ver != null) {
                /*
                 * DaVinci Developer b67 contains private API IDEVProject::CreateECUProject() to support
                 * a new project content based on an existing one. DaVinci Developered must have been
                 * initialised with corresponding workspace. 
                 * 
                 * Note: The "CreateECUProject" can only be called when a workspace has been opened.
                  */
                if (ver.FileMajorPart == 3 && ver.FileMinorPart == 0) {
                    if (ver.FilePrivatePart == 3) {
                        if (ver.FileBuildPart >= 67) {
                            containsCommand = true;
                        }    
                    } else if (ver.FilePrivatePart > 3) {
                        containsCommand = true;
                    }
                } else if (ver.FileMajorPart > 3 || (ver.FileMajorPart == 3 && ver.FileMinorPart > 0)) {
                    containsCommand = true;
                }
            }
            return containsCommand;
        }
    }

    public string GetPathToCurrentExe() {
        return GetRegisteredExePath();
    }

    public bool NeedsFrTp {
        get {
            bool ret = true;
            FileVersionInfo ver = VersionInfo;
            if (ver != null) {
                /*
                 * DaVinci Developer 3.0.4 incl. b66 contains embedded FR TP
                 */
                if (ver.FileMajorPart == 3 && ver.FileMinorPart == 0) {
                    if (ver.FilePrivatePart == 3) {
                        if (ver.FileBuildPart >= 66) {
                            ret = false;
                        }    
                    } else if (ver.FilePrivatePart > 3) {
                        ret = false;
                    }
                } else if (ver.FileMajorPart > 3 || (ver.FileMajorPart == 3 && ver.FileMinorPart > 0)) {
                    ret = false;
                }
            }
            return ret;
        }
    }
    /// <summary>
    /// Defaults to true, including when the version cannot be read. Only 3.1 with private part 0
    /// and build below 6 is false, for example 3.1.5.0.
    /// </summary>
    public bool SupportsDCFWorkspace {
        get {
            bool ret = true;
            FileVersionInfo ver = VersionInfo;
            if (ver != null) {
                /*
                 * DCF_AUTOSAR_314 workspaces are supported beginning with
                 * 3.1.0 b06
                 */
                if (ver.FileMajorPart == 3 && ver.FileMinorPart == 1 && ver.FilePrivatePart == 0 && ver.FileBuildPart < 6) {
                    ret = false;
                }
            }
            return ret;
        }
    }

    public bool SupportsCFG5 {
        get {
            bool supportsCfg5 = false;
            FileVersionInfo ver = VersionInfo; // of DEV
            if (ver != null && !IsSELROZORelease(ver)) {
                // Requires a major above 3, a 3.x minor above 1, or 3.1 with build 20 or later, in
                // addition to not matching IsSELROZORelease.
                if (ver.FileMajorPart > 3 || (ver.FileMajorPart == 3 && ver.FileMinorPart > 1) || 
                    (ver.FileMajorPart == 3 && ver.FileMinorPart == 1 && ver.FileBuildPart >= 20)) {
                    supportsCfg5 = true;
                }
            }
            return supportsCfg5;
        }
    }
}
}
