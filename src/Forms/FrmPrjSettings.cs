using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.EcucLocking;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Misc.LastEntry;
using DVProjectAssistant.PerformSteps;
using DVProjectAssistant.Serialize;
using DVProjectAssistant.SettingsConnectors;
using DVProjectAssistant.SettingsPanels;

namespace DVProjectAssistant.Forms
{
	#region FrmCreate

	public partial class FrmPrjSettings : ControllableForm
	{
		#region constants

		private const int mSetPanelSize = 44;
		private const int mUcFrmDiffHeight = 77;

		#endregion

		#region fields

		private List<ISettingsPanel> mSetPanels;
		private List<UcSetSeparator> mSetSeps;
		private OperationMode mOpMode;
		private GUIDataConnector mCon;
		private bool mUserResized;
		private bool mIgnoreUserResizedFlag;
		private int mThisInitialHeight;
		private OperationMode mOldOpMode;

		#endregion

        public FrmPrjSettings()
        {
            InitializeComponent();

            Initialize();
        }

        #region Initialisation

        /// <summary>
        /// Initializes this instance the settings panels array and sets default values.
        /// </summary>
        private void Initialize()
        {
            mOpMode = OperationMode.Create;

            //Make an array of all settings panels we have
            mSetPanels = new List<ISettingsPanel>();
            mSetSeps = new List<UcSetSeparator>();
            // Panels and separators are collected in flow panel order. Only UcSettingsPanel
            // instances count as settings panels.
            foreach (Control myCntrl in flowLayer.Controls)
            {
                if (myCntrl is UcSettingsPanel)
                    mSetPanels.Add(myCntrl as ISettingsPanel);
                else if (myCntrl is UcSetSeparator)
                    mSetSeps.Add(myCntrl as UcSetSeparator);
            }

            //prepare the settings connectors so the Project class gets in sync
            //with data from the individual settings panels
            mCon = new GUIDataConnector();
            mCon.SetConGeneral(ucSetGeneral);
            mCon.SetConPrjFolder(ucSetPrjFolder);
            mCon.SetConSIP(ucSetSIP);
            mCon.SetConOutput(ucSetOutput);
            mCon.SetConTools(ucSetTools);
            mCon.SetConDvWs(ucSetDvWs);
            mCon.SetConInput(ucSetInputFiles);
            mCon.SetConStartmenu(ucSetStartmenu);

            //set application version to info label
            Assembly myAssembly = this.GetType().Assembly;
            Version myVersion = myAssembly.GetName().Version;
            string myVersionNo = myVersion.Major + "." + myVersion.Minor + "." + myVersion.Build;
            lblVersion.Text = "Version " + myVersionNo;

            // These subscriptions switch the operation mode when the create-from-existing option
            // or the SIP type changes.
            ucSetGeneral.CreateOutOfExistingChanged += ucSetGeneral_CreateOutOfExistingChanged;
            ucSetSIP.SIPTypeChanged += ucSetSIP_SIPTypeChanged;
        }

        #endregion

        #region public interface

        /// <summary>
        /// Gets or sets a value indicating what Mode this WinForm shall operate in.
        /// </summary>
        public OperationMode OpMode
        {
            get
            {
                return mOpMode;
            }
            set
            {
                mOpMode = value;
                // Going through SetOperationMode also updates the project data and every panel,
                // not only this field.
                SetOperationMode(mOpMode);
            }
        }

        /// <summary>
        /// Gets an array holding all settings panels this form has..
        /// </summary>
        public ReadOnlyCollection<ISettingsPanel> SettingsPanels
        {
            // Callers get a read-only view over the same list, so they cannot add or remove
            // panels.
            get { return mSetPanels.AsReadOnly(); }
        }

        #endregion

        #region EventHandling

        /// <summary>
        /// Handles the ElapseRequest of a settings panel.
        /// </summary>
        private void ucSet_ElapseRequest(object sender, EventArgs e)
        {
            UcSettingsPanel mySender = (UcSettingsPanel)sender;

            if (mFirstElapseRequest)
            {
                mFirstElapseRequest = false;
                /*No need of height adaption in this method because panel is initial enabled
                 */
            }
            // All panels are collapsed before the sender expands, so only one panel is ever open.
            foreach (UcSettingsPanel myPanel in mSetPanels)
                myPanel.Collapse();

            mySender.Elapse();

            CalcAndSetHeight(mySender);
        }

        private bool mFirstElapseRequest = true; //if a user clicks on an expandable setting first then the form height adaption has to take place

        private void ucSet_CollapseRequest(object sender, EventArgs e)
        {
            UcSettingsPanel mySender = (UcSettingsPanel)sender;
            mySender.Collapse();

            CalcAndSetHeight(mySender);
        }

        /// <summary>
        /// The new height is the height captured when the form was first shown plus the extra
        /// height of the open panel. For example, 510 + (236 - 36) = 710. This only holds because
        /// ucSet_ElapseRequest keeps at most one panel expanded.
        /// </summary>
        private void CalcAndSetHeight(UcSettingsPanel panClicked)
        {
            // Once the user has resized the form by hand, mUserResized stays true and the panels
            // never drive the form height again.
            if (!mUserResized)
            {
                // If the form has not been shown yet, mThisInitialHeight is still 0, so the result
                // would be just the panel's extra height.
                int myHeightForm = mThisInitialHeight + (panClicked.Height - panClicked.MinHeight);

                if (myHeightForm != Bounds.Height)
                {
                    Screen myScreen = FrmHelper.GetPAScreen(this.Bounds);
                    if (myScreen != null)
                    {
                        // The form is capped so its bottom stays inside the working area of its
                        // screen. If the computed height equals that cap exactly, neither branch
                        // assigns a height.
                        int myMaxScreenHeight = myScreen.WorkingArea.Height - this.Bounds.Top;
                        // This flag makes the Resize handler ignore this programmatic resize.
                        // Without it, the first automatic resize would set mUserResized and stop
                        // all later auto-sizing.
                        mIgnoreUserResizedFlag = true;
                        if (myHeightForm > myMaxScreenHeight)
                            Height = myMaxScreenHeight;
                        else if (myHeightForm < myMaxScreenHeight)
                            Height = myHeightForm;
                        mIgnoreUserResizedFlag = false;
                    }
                }
            }
        }

        private void FrmPrjSettings_Shown(object sender, EventArgs e)
        {
            // The shown height is the base for every later automatic height calculation.
            mThisInitialHeight = Height;
        }

        /// <summary>
        /// Cancel carries DialogResult Cancel. Apply carries none: HandleApply sets OK where Apply
        /// has passed, and None where it failed, which keeps the dialog open.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            if (sender.Equals(btnApply))
                HandleApply();
            else if (sender.Equals(btnCancel))
                HandleCancel();

            CleanUp();
        }

        public void CleanUp()
        {
            // In the create modes, a DialogResult of None means Apply failed, and only then is the
            // DPA file deleted. A plain Cancel leaves it in place.
            if (mOpMode == OperationMode.Create || mOpMode == OperationMode.CreateOutOfExisting || mOpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                if (DialogResult == DialogResult.None)
                    Helper.DeleteDPAFile();
            }
        }

        public void HandleCancel()
        {
            //data handling for cancel operation
        }

        public void HandleApply()
        {
            // checksFailed holds the per-panel checks and checksFailed2 holds the cross-panel
            // checks. Every check below runs even after an earlier one fails, so all affected
            // panels show their errors at the same time.
            bool checksFailed2 = false;
            bool checksFailed = false;
            var dvDevAccess = ToolDvDevAccess.Instance;
            // The Developer manager state is refreshed before the panel checks run, so DoChecks
            // and the checks below see the current instance.
            ucSetDvWs.CheckDvManager();
            checksFailed = DoChecks();

            //Perform checks ONLY if the CreateWs checkbox is checked
            //When checkbox 'CreateWs' is NOT checked in the create mode then the apply button is active even if the Dev is has a not supported version.
            //And the SPA switches back to create mode. But we don't want that (for CreateOnly and CreateCopy).
            if (Project.Instance.Additional.CreateDaVinciWorkspace)
            {
                var myCheck = PerformSipVsDevCheck();
                // A null result means the version check could not be done, for example with no
                // Developer instance, no SIP path or no DVRteGen.exe found. Null counts as
                // passing.
                if (myCheck != null && myCheck.ErrorFound)
                {
                    checksFailed2 = myCheck.ErrorFound;
                    string devName = dvDevAccess.DescriptionName;
                    string msg = null;
                    // Only one message is shown. An unsupported Developer version takes priority
                    // over an unsupported RTE version, and both take priority over a plain
                    // incompatibility.
                    if (myCheck.UnsupportedDEVVersion)
                    {
                        msg = "The active " + devName + " " + myCheck.VersionDEV + " is not supported.";
                    }
                    else if (myCheck.UnsupportedRTEVersion)
                    {
                        msg = "The selected SIP contains a not supported version (" + myCheck.VersionRTE + ") of the RTE.";
                    }
                    else
                    {
                        msg = "The active " + devName + " " + myCheck.VersionDEV + " is not compatible to the RTE " +
                              myCheck.VersionRTE + " from the selected SIP.\n\n" +
                              "Please activate a compatible " + devName + " " + myCheck.VersionDEVcorRTE + 
                              " using the DaVinci Installation Manager " +
                              "or select a SIP that contains the compatible RTE " +
                              myCheck.VersionRTEcorDEV;
                    }

                    ucSetSIP.SetDEVCheckFailed(msg);
                    ucSetTools.SetDevError(msg);
                }

                //The SIP versions check doesn't work for CFG5 (the older version will be marked as supported).
                //So the current workaround is to block CFG5 SIPs for the ws unless he has a CFG5 developer.
                if (!string.IsNullOrEmpty(Project.Instance.Folders.SIPFullPath))
                {
                    var myTmpSip = new SIP("check", Project.Instance.Folders.SIPFullPath);
                    if (myTmpSip.IsCFG5SIP && !dvDevAccess.SupportsCFG5)
                    {
                        var devName = dvDevAccess.DescriptionName;
                        checksFailed2 = true;
                        ucSetSIP.SetDEVCheckFailed("This SIP belongs to the DaVinci Configurator 5. Please activate a compatible " + devName + " using the DaVinci Installation Manager.");
                    }
                }

                if (!string.IsNullOrEmpty(Project.Instance.Folders.SIPFullPath) && !string.IsNullOrEmpty(Project.Instance.References.DvWs))
                {
                    var sip2 = new SIP("check", Project.Instance.Folders.SIPFullPath);
                    var extension = Path.GetExtension(Project.Instance.References.DvWs);
                    // The extension comparison ignores case, so ".DEV" is rejected as well.
                    if (sip2.IsCFG5SIP && !string.IsNullOrEmpty(extension) && extension.ToLower().Equals(".dev"))
                    {
                        checksFailed2 = true;
                        ucSetDvWs.SetError("This SIP belongs to the DaVinci Configurator 5. In this scope only DaVinci Developer Workspaces of type DCF are valid.");
                    }
                }
            }
            if (Project.Instance.Additional.CreateDaVinciWorkspace || (Project.Instance.References.DPAFileWsExtension != null &&
                Project.Instance.References.DPAFileWsExtension.ToLower().Equals(".dcf")))
            {
                var myCheck = PerformSipVsDevCheck();
                if (myCheck != null && myCheck.UnsupportedDCFVersion && Path.GetExtension(Project.Instance.References.DvWs).ToLower().Equals(".dcf"))
                {
                    checksFailed2 = true;
                    var devName = dvDevAccess.DescriptionName;
                    var msg = "The combination of active " + devName + " " + myCheck.VersionDEV + " and the RTE " +
                          myCheck.VersionRTE + " from the selected SIP only supports " +
                          "*.dev as valid DaVinci Developer Workspace type.\n\n" +
                          "Please activate a compatible " + devName + " " + myCheck.VersionDEV_RTE_corDCF + 
                          " using the DaVinci Installation Manager " +
                          "or select a SIP that contains the compatible RTE " +
                          myCheck.VersionRTE_DEV_corDCF;
                    ucSetSIP.SetDEVCheckFailed(msg);
                }
            }

            if (mOpMode == OperationMode.Update || mOpMode == OperationMode.Update_FlexRayFBL ||
                mOpMode == OperationMode.Edit || mOpMode == OperationMode.Edit_FlexRayFBL)
            {
                // In update and edit modes, an EcuC that cannot be locked blocks Apply. This
                // method adds no panel message for it.
                if (!EcucLockingHelper.IsEcuCLockable())
                {
                    checksFailed2 = true;
                }
            }

            if (mOpMode == OperationMode.Edit)
            {
                var myCheck = PerformSipVsDevCheck();
                if (myCheck != null && myCheck.ErrorFound)
                {
                    checksFailed2 = myCheck.ErrorFound;
                    string devName = dvDevAccess.DescriptionName;
                    string msg = null;
                    if (myCheck.UnsupportedDEVVersion)
                    {
                        msg = "The active " + devName + " " + myCheck.VersionDEV + " is not supported.";
                    }
                    else if (myCheck.UnsupportedRTEVersion)
                    {
                        msg = "The selected SIP contains a not supported version (" + myCheck.VersionRTE + ") of the RTE.";
                    }
                    else
                    {
                        msg = "The active " + devName + " " + myCheck.VersionDEV + " is not compatible to the RTE " +
                              myCheck.VersionRTE + " from the selected SIP.\n\n" +
                              "Please activate a compatible " + devName + " " + myCheck.VersionDEVcorRTE + " using " +
                              "the DaVinci Installation Manager or select a SIP that contains the compatible RTE " +
                              myCheck.VersionRTEcorDEV;
                    }

                    ucSetSIP.SetDEVCheckFailed(msg);
                    ucSetTools.SetDevError(msg);
                }
            }

            if (mOpMode == OperationMode.Update || mOpMode == OperationMode.Update_FlexRayFBL)
            {
                if (!string.IsNullOrEmpty(Project.Instance.References.DvWs) &&
                    Project.Instance.Additional.DaVinciWorkspaceExists && !dvDevAccess.IsInstanceAvailable)
                {
                    var message = "Project has a DaVinci Developer Workspace specified but no active DaVinci Developer found." + 
                                   Environment.NewLine + 
                                   "Activate a DaVinci Developer instance in order to perform an update.";
                    ucSetTools.SetDevError(message);
                    checksFailed2 = true;
                }
            }

            if (mOpMode == OperationMode.Update || mOpMode == OperationMode.Update_FlexRayFBL)
            {
                if (!string.IsNullOrEmpty(Project.Instance.References.DvWs) &&
                    Project.Instance.Additional.DaVinciWorkspaceExists && dvDevAccess.IsInstanceAvailable)
                {
                    if (dvDevAccess.IsComSet)
                    {
                        //Prepair dev version infos
                        FileVersionInfo myDevFileVerInfo = null;
                        if (dvDevAccess.IsComSet)
                        {
                            //If the SP gets built in the installation environment the getter for InstanceVersionInfo will return null.
                            //Because the SPA can be hosted in a newer dev version. So we have to retrieve the info of the SP host instead.
                            try
                            {
                                var myDevPath = Process.GetCurrentProcess().MainModule.FileName;
                                myDevFileVerInfo = FileVersionInfo.GetVersionInfo(myDevPath);
                            }
                            catch
                            {}
                        }
                        else
                        {
                            myDevFileVerInfo = dvDevAccess.InstanceVersionInfo;
                        }

                        //Only for compatibility reasons with SPs generated with older versions than 1.9.5.0
                        //(with newer versions this verification only takes place when the dev workspace is present and was initial generated with dev 4.5 and off course the dev is still 4.5 and not switched to 5.0
                        if (!string.IsNullOrEmpty(Project.Instance.Tools.DEV) &&
                            myDevFileVerInfo != null && myDevFileVerInfo.FileMinorPart < 5 &&
                            dvDevAccess.IsInstanceAvailable && dvDevAccess.InstallPath != null &&
                            !Project.Instance.Tools.DEV.Trim().ToLower().StartsWith(
                                dvDevAccess.InstallPath.Trim().ToLower()))
                        {
                            var message = "Active DaVinci Developer doesn't match the one specified in the project." +
                                          Environment.NewLine +
                                          "Activate the correct DaVinci Developer instance in order to perform an update.";
                            ucSetTools.SetDevError(message);
                            checksFailed2 = true;
                        }
                    }
                    //The ConfigTool.exe never triggers a cloase in order to be able to determine if the DaVinci Developer instance is present or not.
                    //Thus we can't check if called by the exe or by Configuration Tool.
                    else if (!dvDevAccess.IsComSet && !dvDevAccess.IsDllInstanceAvailable &&
                              !string.IsNullOrEmpty(Project.Instance.Tools.DEV) &&
                              dvDevAccess.IsInstanceAvailable && dvDevAccess.InstallPath != null &&
                              !Project.Instance.Tools.DEV.Trim().ToLower().StartsWith(
                            dvDevAccess.InstallPath.Trim().ToLower()))
                    {
                        var message = "Active DaVinci Developer doesn't match the one specified in the project." +
                                      Environment.NewLine +
                                      "Activate the correct DaVinci Developer instance in order to perform an update.";
                        ucSetTools.SetDevError(message);
                        checksFailed2 = true;
                    }
                }
            }

            // When generating a brand new SPA project in an existing ws folder while a dev instance using the same ws (?)
            // the dev complains if the ws gets saved in a folder containing other files and folders than the created project.
            if (mOpMode == OperationMode.Create || mOpMode == OperationMode.CreateOutOfExisting || mOpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)
            {
                // Create modes only. The workspace's parent folder must not be the project folder
                // itself. The paths are compared in full and ignoring case.
                if (dvDevAccess.IsInstanceAvailable && !string.IsNullOrEmpty(Project.Instance.References.DvWs) &&
                    Project.Instance.Additional.CreateDaVinciWorkspace && !string.IsNullOrEmpty(Project.Instance.Additional.ProjectFolder))
                {
                    var myDiPrjDir = new DirectoryInfo(Project.Instance.Additional.ProjectFolder);

                    // The workspace path is resolved first, so a relative workspace path is
                    // compared by the folder it actually lands in.
                    var myDiWsParentDir = new DirectoryInfo(Path.GetDirectoryName(Helper.ResolvePath(Project.Instance.References.DvWs)));

                    if (myDiPrjDir.FullName.ToLower().Equals(myDiWsParentDir.FullName.ToLower()))
                    {
                        var message = "The DaVinci Developer Workspace doesn't have to be located directly in the " +
                                      "project folder." + Environment.NewLine + "Please specify " +
                                      "another path for the Workspace.";
                        ucSetDvWs.SetError(message);
                        checksFailed2 = true;
                    }
                }
            }
            
            if (!(checksFailed || checksFailed2))
            {
                // FlexRayFBL uses the Create procedure. Both create branches treat ErrorOccurred
                // as a failure even when Perform returns true.
                if (mOpMode == OperationMode.Create || mOpMode == OperationMode.FlexRayFBL)
                {
                    var myPf = PerformFactory.GetPerformer(Procedure.Create);
                    if (myPf != null)
                    {
                        if (!myPf.Perform() || myPf.ErrorOccurred)
                        {
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }
					if (myPf != null)
						DialogResult = DialogResult.OK;
                }
                else if (mOpMode == OperationMode.Update || mOpMode == OperationMode.Update_FlexRayFBL)
                {
                    var myPf = PerformFactory.GetPerformer(Procedure.Update);
                    if (myPf != null)
                    {
                        // Update and edit look only at Perform's return value.
                        if (!myPf.Perform())
                        {
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }
                    DialogResult = DialogResult.OK;
                }
                else if (mOpMode == OperationMode.Edit || mOpMode == OperationMode.Edit_FlexRayFBL)
                {
                    var myPf = PerformFactory.GetPerformer(Procedure.Edit);
                    if (myPf != null)
                    {
                        if (!myPf.Perform())
                        {
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }
                    DialogResult = DialogResult.OK;
                }
                else if (mOpMode == OperationMode.CreateOutOfExisting || mOpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)
                {
                    var myPf = PerformFactory.GetPerformer(Procedure.CreateOutOfExisting);
                    if (myPf != null)
                    {
                        if (!myPf.Perform() || myPf.ErrorOccurred)
                        {
                            DialogResult = DialogResult.None;
                            return;
                        }
                    }
					if (myPf != null)
						DialogResult = DialogResult.OK;
                }
            }
            else
            {
                // Any failed check keeps the dialog open without running a procedure.
                DialogResult = DialogResult.None;
                return;
            }
        }

        /// <summary>
        /// Returns true when at least one check failed, despite the name. Only unlocked panels that
        /// implement both ILock and ICheck are checked, and all of them run so every panel shows
        /// its state.
        /// </summary>
        public bool DoChecks()
        {
            bool checksFailed = false;

            foreach (Control myCtrl in flowLayer.Controls)
            {
                if (myCtrl is UcSettingsPanel && myCtrl is ILock && !((ILock)myCtrl).Lock && myCtrl is ICheck)
                {
                    if (!((ICheck)myCtrl).Check())
                        checksFailed = true;
                }
            }
            return checksFailed;
        }

        /// <summary>
        /// Performs the selected sip vs active dev check.
        /// </summary>
        /// <returns>
        /// The selected sip to active dev version check
        /// </returns>
        private SipVsDevVersionCheck PerformSipVsDevCheck()
        {
            SipVsDevVersionCheck mySipVsDevCheck = null;
            if (ToolDvDevAccess.Instance.IsInstanceAvailable && !string.IsNullOrEmpty(ucSetSIP.Path))
            {
                // A relative SIP path is used only once a project folder is set, because
                // Helper.ResolvePath needs one to anchor it.
                if (Path.IsPathRooted(ucSetSIP.Path) || (!Path.IsPathRooted(ucSetSIP.Path) && !string.IsNullOrEmpty(ucSetPrjFolder.Path)))
                {
                    if (SIP.IsDirSIP(ucSetSIP.Path) || SIP.IsDirSIPRoot(ucSetSIP.Path))
                    {
                        string[] myRTEGenPath = new string[0];

                        //In case of dir SIP the ucSetSIP is the path to the parent dir of several SIPs (directory selected in file dialog).
                        //we have to get the DVRteGen.exe of all of them
                        if (SIP.IsDirSIP(ucSetSIP.Path))
                        {
                            //If this is true, it means that the Path selected represents a Dir containing several SIPs.
                            var myParentDir = Directory.GetParent(Helper.ResolvePath(ucSetSIP.Path));
                            myRTEGenPath = Directory.GetFiles(myParentDir.FullName, "DVRteGen.exe", SearchOption.AllDirectories);
                        }
                        //In case of dir SIP Root the ucSetSIP is the path to one SIP and we need the RTEGen of it.
                        else
                        {
                            //If this is true it means that the Path selected represents a SIP
                            string pathToGenerator = Path.Combine(Helper.ResolvePath(ucSetSIP.Path), "Generators");
                            // For a single SIP, only its Generators subfolder is searched.
                            myRTEGenPath = Directory.GetFiles(pathToGenerator, "DVRteGen.exe", SearchOption.AllDirectories);
                        }
                        //In case of StandardSIP, FumoSIP and FumoSIP_RL type the ucSetSIP is a file path
                        if (myRTEGenPath.Length > 0)
                        {
                            var mySipVersionInfo = FileVersionInfo.GetVersionInfo(myRTEGenPath[0]);
                            var mySipVersion = mySipVersionInfo.FileVersion;
                            var myDevInfo = GetDevFileVersionInfo();
                            string myDevVersion = null;
                            if (myDevInfo != null)
                                myDevVersion = myDevInfo.FileVersion;
                            // Both file versions must be non-empty. Otherwise null is returned and
                            // the caller skips the compatibility message.
                            if (!string.IsNullOrEmpty(mySipVersion) && !string.IsNullOrEmpty(myDevVersion))
                            {
                                mySipVsDevCheck = new SipVsDevVersionCheck(mySipVersion, myDevVersion);
                                mySipVsDevCheck.PerformCheck();
                            }
                        }
                    }
                }
            }
            return mySipVsDevCheck;
        }

        /// <summary>
        /// Gets the dev file version information.
        /// </summary>
        /// <returns>the file version information of the dev host, or the dev selected by
        /// the user if the SPA is not loaded by the Enhanced Dev as plugin.
        /// </returns>
        private FileVersionInfo GetDevFileVersionInfo()
        {
            var dvDevAccess = ToolDvDevAccess.Instance;
            if (dvDevAccess.IsComSet)
            {
                //If the SP gets built in the installation environment the getter for InstanceVersionInfo will return null.
                //Because the SPA can be hosted in a newer dev version. So we have to retrieve the info of the SP host instead.
                try
                {
                    var myDevPath = Process.GetCurrentProcess().MainModule.FileName;
                    return FileVersionInfo.GetVersionInfo(myDevPath);
                }
                catch
                {}
            }
            else
            {
                return dvDevAccess.InstanceVersionInfo;
            }
            return null;
        }


		private void FrmPrjSettings_Resize( object sender, EventArgs e )
		{
			// Programmatic resizes from CalcAndSetHeight are bracketed by mIgnoreUserResizedFlag.
			// Any other resize counts as a user resize.
			if( !mIgnoreUserResizedFlag )
			{
				mUserResized = true;
			}

			// Panels and separators track the flow panel width minus 24. With the designer's 558
			// this gives 534, the width the designer gives each panel.
			int myAdaptedWidth = (flowLayer.Width - 24);
			// Setting the size in InitializeComponent can raise Resize before Initialize has built
			// these lists, so they may still be null here.
			if( mSetPanels != null )
				foreach( UcSettingsPanel mySetPanel in mSetPanels )
					mySetPanel.Width = myAdaptedWidth;

			if( mSetSeps != null )
				foreach( var mySetSep in mSetSeps )
					mySetSep.Width = myAdaptedWidth;

		}

        private void ucSetGeneral_CreateOutOfExistingChanged(object sender, SettingChangedEventArgs<bool> e)
        {
            // Unchecking always returns to Create, even if the mode was FlexRayFBL before.
            this.SetOperationMode(e.Value ? OperationMode.CreateOutOfExisting : OperationMode.Create);
        }

        /// <summary>
        /// Maps the current mode and the new SIP type to a mode. FBL_Fr adds the FlexRay variant
        /// and any other SIP type removes it. Any other combination goes back to mOldOpMode.
        /// </summary>
        private void ucSetSIP_SIPTypeChanged(object sender, SettingChangedEventArgs<SIPType> e)
        {
            var tmpOpMode = this.OpMode;
            if (this.OpMode == OperationMode.CreateOutOfExisting && e.Value == SIPType.FBL_Fr)
            {
                tmpOpMode = OperationMode.CreateOutOfExisting_FlexRayFBL;
            }
            else if (this.OpMode == OperationMode.CreateOutOfExisting && e.Value != SIPType.FBL_Fr)
            {
                tmpOpMode = OperationMode.CreateOutOfExisting;
            }
            else if (this.OpMode == OperationMode.Edit && e.Value == SIPType.FBL_Fr)
            {
                tmpOpMode = OperationMode.Edit_FlexRayFBL;
            }
            else if (this.OpMode == OperationMode.Edit && e.Value != SIPType.FBL_Fr)
            {
                tmpOpMode = OperationMode.Edit;
            }
            else if (this.OpMode == OperationMode.Update && e.Value == SIPType.FBL_Fr)
            {
                tmpOpMode = OperationMode.Update_FlexRayFBL;
            }
            else if (this.OpMode == OperationMode.Update && e.Value != SIPType.FBL_Fr)
            {
                tmpOpMode = OperationMode.Update;
            }
            else if (e.Value == SIPType.FBL_Fr && this.OpMode != OperationMode.Edit_FlexRayFBL && this.OpMode != OperationMode.Update_FlexRayFBL)
            {
                tmpOpMode = OperationMode.FlexRayFBL;
            }
            else if(this.OpMode == OperationMode.Edit_FlexRayFBL && e.Value != SIPType.FBL_Fr)
            {
                tmpOpMode = OperationMode.Edit;
            }
            // Used to ensure that the selected mode persist when a dev workspace of an Edit_FlexRayFBL project gets deleted and a dev instance selected
            // or the opposite return back to Edit
            else if (this.OpMode == OperationMode.Edit_FlexRayFBL || this.OpMode == OperationMode.Update_FlexRayFBL)
            {
                tmpOpMode = this.OpMode;
            }
            else
            {
                tmpOpMode = mOldOpMode;
            }

            // mOldOpMode is saved only when the mode really changes, so the final else branch can
            // restore the mode that was active before the switch.
            if (tmpOpMode != this.OpMode)
            {
                mOldOpMode = this.OpMode;
                this.SetOperationMode(tmpOpMode);
            }
        }

        private void FrmPrjSettings_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a Create dialog closed with Cancel saves the entered values as last entries.
            if (this.DialogResult == DialogResult.Cancel && this.OpMode == OperationMode.Create)
            {
                LastEntrySettingsHandler.TakeSnapshot();
                LastEntrySettingsHandler.SaveSettings();
            }
        }

        #endregion

        #region interface-handling

        /// <summary>
        /// Loads the data into this form (and gui elements) from the given project file.
        /// </summary>
        /// <param name="file">The file to load.</param>
        public bool LoadProjectFile( string file, bool isCOMCall )
        {
            //activate data connectors so changes in the gui get passed to the data model
            mCon.Activate();

            if( DeSerializer.Load( file, false ) )
            {
                // The checks run only to mark invalid settings in the panels. Their result does
                // not affect the return value.
                foreach( Control control in flowLayer.Controls )
                {
                    if( control is UcSettingsPanel && control is ILock && !( (ILock)control ).Lock &&
                        control is ICheck )
                    {
                        ( (ICheck)control ).Check();
                    }
                }

                // For COM calls, the workspace panel is switched to Update regardless of the
                // form's own mode.
                if (isCOMCall)
                {
                    foreach (UcSettingsPanel settingsPanel in mSetPanels)
                    {
                        if (settingsPanel is UcSetDvWs)
                        {
                            settingsPanel.SetOperationMode(OperationMode.Update);
                        }
                    }
                }

                return true;
            }

            return false;
        }

        public void LoadProjectXml(string xml, bool isDefault)
        {
            //activate data connectors so changes in the gui get passed to the data model
            mCon.Activate();

            DeSerializer.LoadXml(xml, isDefault);
        }

        /// <summary>
        /// Sets the lock mode for the gui elements.
        /// </summary>
        /// <param name="lockModes">The lock modes flags to set.</param>
        public void SetLockMode(int lockModes)
        {
            // The same flags are passed on unchanged to every settings panel.
            foreach (UcSettingsPanel setPanel in mSetPanels)
            {
                setPanel.SetLockMode(lockModes);
            }
        }

        #endregion

        #region stray methods

        internal void PreInit()
        {
            foreach (UcSettingsPanel setPanel in mSetPanels)
            {
                setPanel.PreInit();
            }
        }

        private void SetOperationMode(OperationMode mode)
        {
            // Writes the mode both to this form and to the project data, so the procedures run
            // later see the same mode.
            mOpMode = mode;
            Project.Instance.Additional.AppOpMode = mode;
            // Modes not listed here still update mOpMode and AppOpMode, but they are not passed on
            // to the panels.
            switch (mode)
            {
                case OperationMode.Create:
                case OperationMode.Edit:
                case OperationMode.Update:
                case OperationMode.CreateOutOfExisting:
                case OperationMode.FlexRayFBL:
                case OperationMode.CreateOutOfExisting_FlexRayFBL:
                case OperationMode.Edit_FlexRayFBL:
                case OperationMode.Update_FlexRayFBL:
                    foreach (UcSettingsPanel setPanel in mSetPanels)
                    {
                        setPanel.SetOperationMode(mode);
                    }
                    break;
            }
        }

		#endregion

	}

	#endregion
}
