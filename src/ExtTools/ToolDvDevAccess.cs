using System.Diagnostics;
using System.IO;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// The one entry point to the Developer tool. SIPs from release 16 on reach the Developer
    /// executable that the Tools panel names through its DLL interface (ToolDvDevDll); older SIPs
    /// reach the installed Developer or RTE configurator through COM (ToolDvManager).
    /// </summary>
    public class ToolDvDevAccess
    {
        private static ToolDvDevAccess mInstance;

        private string mDevExecutable;
        private int mSipReleaseVersion;

        private ToolDvDevAccess()
        {
        }

        public static ToolDvDevAccess Instance
        {
            get
            {
                lock (typeof(ToolDvDevAccess))
                {
                    if (mInstance == null)
                    {
                        mInstance = new ToolDvDevAccess();
                    }
                    return mInstance;
                }
            }
        }

        public string DevExecutable
        {
            get { return mDevExecutable; }
            set { mDevExecutable = value; }
        }

        /// <summary>
        /// The major release of the selected SIP; from 16 on the DLL interface is used.
        /// </summary>
        public int SipReleaseVersion
        {
            get { return mSipReleaseVersion; }
            set { mSipReleaseVersion = value; }
        }

        private bool UsesDll
        {
            get { return mSipReleaseVersion >= 16; }
        }

        public bool IsComInstanceAvailable
        {
            get { return ToolDvManager.IsInstanceAvailable; }
        }

        public bool IsDllInstanceAvailable
        {
            get { return ToolDvDevDll.DoesSupport(mDevExecutable); }
        }

        public bool IsInstanceAvailable
        {
            get { return UsesDll ? IsDllInstanceAvailable : IsComInstanceAvailable; }
        }

        public bool IsComSet
        {
            get { return ToolDvManager.IsCOMSet; }
        }

        public FileVersionInfo ComInstanceVersionInfo
        {
            get
            {
                IToolDv tool = ToolDvManager.GetActive();
                return tool != null ? tool.VersionInfo : null;
            }
        }

        public FileVersionInfo InstanceVersionInfo
        {
            get
            {
                if (UsesDll)
                {
                    return IsDllInstanceAvailable ? FileVersionInfo.GetVersionInfo(mDevExecutable) : null;
                }
                return ComInstanceVersionInfo;
            }
        }

        /// <summary>
        /// The installation folder of the Developer tool in use, or null when there is none.
        /// </summary>
        public string InstallPath
        {
            get
            {
                if (UsesDll)
                {
                    return IsDllInstanceAvailable ? Path.GetDirectoryName(mDevExecutable) : null;
                }
                IToolDv tool = ToolDvManager.GetActive();
                if (tool is ToolDvDEV)
                {
                    return ToolDvDEV.GetInstallPath();
                }
                return tool is ToolDVRTEConfig ? ToolDVRTEConfig.GetInstallPath() : null;
            }
        }

        public string DescriptionName
        {
            get
            {
                IToolDv tool = UsesDll ? null : ToolDvManager.GetActive();
                return tool != null ? tool.DescriptionName : "DaVinci Developer";
            }
        }

        // The DLL interface exists from DaVinciDEV 3.5 on (ToolDvDevDll.DoesSupport), which saves
        // workspaces in both formats, works with CFG5 SIPs and needs no FlexRay TP files.
        public bool SupportsSaveAs
        {
            get { return UsesDll ? IsDllInstanceAvailable : ActiveSupports(t => t.SupportsSaveAs); }
        }

        public bool SupportsDCFWorkspace
        {
            get { return UsesDll ? IsDllInstanceAvailable : ActiveSupports(t => t.SupportsDCFWorkspace); }
        }

        public bool SupportsCFG5
        {
            get { return UsesDll ? IsDllInstanceAvailable : ActiveSupports(t => t.SupportsCFG5); }
        }

        public bool NeedsFrTp
        {
            get { return UsesDll ? false : ActiveSupports(t => t.NeedsFrTp); }
        }

        public void SetComInstancesToNull()
        {
            ToolDvManager.SetInstancesToNull();
        }

        public string GetPathToCurrentExe()
        {
            if (UsesDll)
            {
                return mDevExecutable;
            }
            IToolDv tool = ToolDvManager.GetActive();
            return tool != null ? tool.GetPathToCurrentExe() : string.Empty;
        }

        public ReturnType CallUpdate(string dpaPrjFile, string dvWsFile)
        {
            if (UsesDll)
            {
                return ToolDvDevDll.CallUpdate(dpaPrjFile);
            }
            IToolDv tool = ToolDvManager.GetActive();
            return tool != null ? tool.CallUpdate(dpaPrjFile, dvWsFile) : ReturnType.Error;
        }

        /// <summary>
        /// Saves the workspace under another name or format; the target's extension chooses the
        /// format.
        /// </summary>
        public ReturnType CallSaveAs(string dpaPrjFile, string workspaceToOpen, string workspaceToSave)
        {
            if (UsesDll)
            {
                return ToolDvDevDll.CallSaveWorkspaceAs(dpaPrjFile, workspaceToOpen, workspaceToSave);
            }
            IToolDv tool = ToolDvManager.GetActive();
            return tool != null ? tool.CallSaveAs(workspaceToOpen, workspaceToSave) : ReturnType.Error;
        }

        public ReturnType CallCloseWorkspace()
        {
            IToolDv tool = ToolDvManager.GetActive();
            return tool != null ? tool.CallCloseWorkspace() : ReturnType.Error;
        }

        private static bool ActiveSupports(System.Func<IToolDv, bool> feature)
        {
            IToolDv tool = ToolDvManager.GetActive();
            return tool != null && feature(tool);
        }
    }
}
