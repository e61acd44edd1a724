/*
 * Locates an installation-manager executable under the common program files folder and runs it,
 * blocking until it exits. The constructor resolves the path once. Call starts the process with a
 * fixed argument and polls every 20 ms until the Exited handler sets a flag, and that handler also
 * raises this class's own Exited event with value true. When the executable is missing, Exists is
 * false and Call returns immediately.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace DVProjectAssistant.ExtTools
{
    internal class ToolDvInstallationManager
    {
        private string mPathExe;
        private Process procDvInstMgr;
        /// <summary>
        /// Written by the process Exited handler and read by the polling loop in Call; reset to
        /// false before each start.
        /// </summary>
        private bool mProcessExited;

        #region events
        public event BoolSettingChangedHandler Exited;
        #endregion

        #region constructor
        public ToolDvInstallationManager()
        {
            mProcessExited = false;

            SetPathExe();
        }
        #endregion

        #region properties
        public bool Exists
        {
            get { return !string.IsNullOrEmpty(mPathExe); }
        }
        #endregion

        #region methods

        private void SetPathExe()
        {
            try
            {
                mPathExe = Path.Combine(
                    ToolFactory.CommonProgramFiles,
                    "Vector" + Path.DirectorySeparatorChar +
                    "DaVinci" + Path.DirectorySeparatorChar +
                    "ProjectAssistant" + Path.DirectorySeparatorChar +
                    Resources.DV_INSTALLATION_MANAGER
                    );

                // A missing file leaves null rather than an empty string, and Exists treats both
                // the same.
                if (!File.Exists(mPathExe))
                {
                    mPathExe = null;
                }
            }
            catch
            {
                mPathExe = null;
            }

            return;
        }

        private void StartProcess(string exe)
        {
            procDvInstMgr = new Process();
            procDvInstMgr.Exited += new EventHandler(procDvInstMgr_Exited);
            // Without EnableRaisingEvents the process never raises Exited, and Call would wait
            // forever.
            procDvInstMgr.EnableRaisingEvents = true;
            procDvInstMgr.StartInfo.FileName = exe;
            procDvInstMgr.StartInfo.Arguments = Resources.DV_INST_MGR_PARAM_NO_PA_CHECK;
            procDvInstMgr.Start();
        }

        public void Call()
        {
            if (Exists)
            {
                mProcessExited = false;

                try
                {
                    // If Start throws, the exception skips the wait loop and is swallowed, so Call
                    // returns without running anything.
                    StartProcess(mPathExe);

                    while (!mProcessExited)
                    {
                        Thread.Sleep(20);
                    }
                }
                catch { }
            }

            return;
        }

        #region eventhandling
        private void procDvInstMgr_Exited(object sender, EventArgs e)
        {
            mProcessExited = true;

            if (Exited != null)
            {
                Exited(this, new SettingChangedEventArgs<bool>(true));
            }

            return;
        }
        #endregion
        #endregion
    }
}
