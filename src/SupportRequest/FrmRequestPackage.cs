/*
 * Runs the dialog that collects the settings for a support request package, using three settings
 * panels stacked in a scrolling flow panel with divider lines between them. The constructor builds
 * the controls, stores the project file, and then Initialize sorts the flow panel's children into
 * panel and divider lists, which later handlers rely on. Expanding a panel collapses the others
 * and resizes the form from the height captured when it was first shown, until the user resizes it
 * by hand. Apply validates the unlocked panels, builds a DialogModel from them and runs the
 * progress dialog modally before closing with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using DVProjectAssistant.AutomationInterface;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Serialize;
using DVProjectAssistant.SettingsPanels;
using DVProjectAssistant.SupportRequest.SettingsPanels;
using System.Reflection;

namespace DVProjectAssistant.SupportRequest
{
    public class FrmRequestPackage : ControllableForm
    {
        #region "Member data"

        private System.ComponentModel.IContainer components;
        private Label lblVersion;
        private ImageList imgLst;
        private Label lblInfo;
        private Button btnInfo;
        private Button btnApply;
        private Button btnCancel;
        private Label lblFunctionDescription;
        private FlowLayoutPanel flowLayer;
        private UcSetCustomerInformation ucSetCI;
        private UcSetSeparator ucSetSeparator1;
        private UcSetProjectInformation ucSetProjectInformation;
        private UcSetSeparator ucSetSeparator3;
        private UcSetTargetPath ucSetTargetPath;

        /// <summary>
        /// Filled once by Initialize in flow-panel order; the Resize handler and the expand handler
        /// iterate these lists rather than the flow panel's controls.
        /// </summary>
        List<UcSettingsPanel> mSetPanels;
        List<UcSetSeparator> mSetSeps;

        /// <summary>
        /// Once true it stays true, so a manual resize turns off automatic height fitting for the
        /// rest of the dialog's life.
        /// </summary>
        bool mUserResized = false;
        /// <summary>
        /// Captured in Shown, while every panel is still at its designer height of 36, which equals
        /// its MinHeight. This is the baseline that CalcAndSetHeight adds the expanded panel's
        /// extra height to.
        /// </summary>
        int mThisInitialHeight;
        bool mFirstElapseRequest = true;
        /// <summary>
        /// Set only while CalcAndSetHeight changes Height, so the Resize that this triggers is not
        /// taken for a user resize.
        /// </summary>
        bool mIgnoreUserResizedFlag = false;
        string mProjectFile; 

        #endregion

        #region "Init code"

        public FrmRequestPackage(string projectFile)
        {
            // InitializeComponent must run first so that flowLayer has its children, and
            // mProjectFile must be set before Initialize hands it to the target-path panel.
            InitializeComponent();
            mProjectFile = projectFile;
            Initialize();
        }

        // Dispose overriden to dispose components.
        // See documentation for more details.
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmRequestPackage));
            this.lblVersion = new Label();
            this.imgLst = new ImageList(this.components);
            this.lblInfo = new Label();
            this.btnInfo = new Button();
            this.btnApply = new Button();
            this.btnCancel = new Button();
            this.lblFunctionDescription = new Label();
            this.flowLayer = new FlowLayoutPanel();
            this.ucSetCI = new UcSetCustomerInformation();
            this.ucSetSeparator1 = new UcSetSeparator();
            this.ucSetProjectInformation = new UcSetProjectInformation();
            this.ucSetSeparator3 = new UcSetSeparator();
            this.ucSetTargetPath = new UcSetTargetPath();
            this.flowLayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblVersion.AutoSize = true;
            this.lblVersion.Location = new Point(483, 4);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(0, 13);
            this.lblVersion.TabIndex = 4;
            // 
            // imgLst
            // 
            this.imgLst.ImageStream = (ImageListStreamer)resources.GetObject("imgLst.ImageStream");
            this.imgLst.TransparentColor = Color.Black;
            this.imgLst.Images.SetKeyName(0, "INFO.png");
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new Point(45, 237);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new Size(292, 39);
            this.lblInfo.TabIndex = 9;
            this.lblInfo.Text = "When the mouse cursor hovers over a label a corresponding\r\ntool tip is shown.\r\nThis applies to incorrect settings too.";
            // 
            // btnInfo
            // 
            this.btnInfo.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnInfo.FlatAppearance.BorderSize = 0;
            this.btnInfo.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnInfo.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnInfo.FlatStyle = FlatStyle.Flat;
            this.btnInfo.ImageKey = "INFO.png";
            this.btnInfo.ImageList = this.imgLst;
            this.btnInfo.Location = new Point(11, 237);
            this.btnInfo.Name = "btnInfo";
            this.btnInfo.Size = new Size(28, 28);
            this.btnInfo.TabIndex = 8;
            this.btnInfo.UseVisualStyleBackColor = true;
            // 
            // btnApply
            // 
            this.btnApply.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnApply.BackColor = SystemColors.Control;
            this.btnApply.Location = new Point(401, 252);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new Size(75, 23);
            this.btnApply.TabIndex = 7;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new EventHandler(this.btn_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.BackColor = SystemColors.Control;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(482, 252);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 23);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblFunctionDescription
            // 
            this.lblFunctionDescription.AutoSize = true;
            this.lblFunctionDescription.Location = new Point(12, 22);
            this.lblFunctionDescription.Name = "lblFunctionDescription";
            this.lblFunctionDescription.Size = new Size(516, 52);
            this.lblFunctionDescription.TabIndex = 10;
            this.lblFunctionDescription.Text = resources.GetString("lblFunctionDescription.Text");
            // 
            // flowLayer
            // 
            this.flowLayer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flowLayer.AutoScroll = true;
            this.flowLayer.Controls.Add(this.ucSetCI);
            this.flowLayer.Controls.Add(this.ucSetSeparator1);
            this.flowLayer.Controls.Add(this.ucSetProjectInformation);
            this.flowLayer.Controls.Add(this.ucSetSeparator3);
            this.flowLayer.Controls.Add(this.ucSetTargetPath);
            this.flowLayer.Location = new Point(15, 77);
            this.flowLayer.Name = "flowLayer";
            this.flowLayer.Size = new Size(543, 154);
            this.flowLayer.TabIndex = 11;
            // 
            // ucSetCI
            // 
            this.ucSetCI.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucSetCI.BackColor = SystemColors.Control;
            this.ucSetCI.DefaultColor = Color.Black;
            this.ucSetCI.ErrorColor = Color.Red;
            this.ucSetCI.Location = new Point(3, 3);
            this.ucSetCI.Lock = false;
            this.ucSetCI.MinHeight = 36;
            this.ucSetCI.Name = "ucSetCI";
            this.ucSetCI.OpMode = OperationMode.Create;
            this.ucSetCI.Size = new Size(534, 36);
            this.ucSetCI.StepLongId = "Customer Information";
            this.ucSetCI.StepShortId = 1;
            this.ucSetCI.TabIndex = 0;
            this.ucSetCI.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
            this.ucSetCI.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
            // 
            // ucSetSeparator1
            // 
            this.ucSetSeparator1.BackColor = SystemColors.ControlDarkDark;
            this.ucSetSeparator1.Location = new Point(3, 45);
            this.ucSetSeparator1.Name = "ucSetSeparator1";
            this.ucSetSeparator1.Size = new Size(534, 1);
            this.ucSetSeparator1.TabIndex = 1;
            // 
            // ucSetProjectInformation
            // 
            this.ucSetProjectInformation.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucSetProjectInformation.BackColor = SystemColors.Control;
            this.ucSetProjectInformation.DefaultColor = Color.Black;
            this.ucSetProjectInformation.ErrorColor = Color.Red;
            this.ucSetProjectInformation.Location = new Point(3, 52);
            this.ucSetProjectInformation.Lock = false;
            this.ucSetProjectInformation.MinHeight = 36;
            this.ucSetProjectInformation.Name = "ucSetProjectInformation";
            this.ucSetProjectInformation.OpMode = OperationMode.Create;
            this.ucSetProjectInformation.Size = new Size(534, 36);
            this.ucSetProjectInformation.StepLongId = "Project Information";
            this.ucSetProjectInformation.StepShortId = 2;
            this.ucSetProjectInformation.TabIndex = 4;
            this.ucSetProjectInformation.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
            this.ucSetProjectInformation.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
            // 
            // ucSetSeparator3
            // 
            this.ucSetSeparator3.BackColor = SystemColors.ControlDarkDark;
            this.ucSetSeparator3.Location = new Point(3, 94);
            this.ucSetSeparator3.Name = "ucSetSeparator3";
            this.ucSetSeparator3.Size = new Size(534, 1);
            this.ucSetSeparator3.TabIndex = 5;
            // 
            // ucSetTargetPath
            // 
            this.ucSetTargetPath.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ucSetTargetPath.BackColor = SystemColors.Control;
            this.ucSetTargetPath.DefaultColor = Color.Black;
            this.ucSetTargetPath.ErrorColor = Color.Red;
            this.ucSetTargetPath.Location = new Point(3, 101);
            this.ucSetTargetPath.Lock = false;
            this.ucSetTargetPath.MinHeight = 36;
            this.ucSetTargetPath.Name = "ucSetTargetPath";
            this.ucSetTargetPath.OpMode = OperationMode.Create;
            this.ucSetTargetPath.Size = new Size(534, 36);
            this.ucSetTargetPath.StepLongId = "Target Path";
            this.ucSetTargetPath.StepShortId = 3;
            this.ucSetTargetPath.TabIndex = 6;
            this.ucSetTargetPath.ElapseRequest += new ElapseRequestHandler(this.ucSet_ElapseRequest);
            this.ucSetTargetPath.CollapseRequest += new ElapseRequestHandler(this.ucSet_CollapseRequest);
            // 
            // FrmRequestPackage
            // 
            this.AcceptButton = this.btnApply;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(570, 285);
            this.Controls.Add(this.flowLayer);
            this.Controls.Add(this.lblFunctionDescription);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnInfo);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblVersion);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimumSize = new Size(578, 319);
            this.Name = "FrmRequestPackage";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "DaVinci Project Assistant - Support Request Package";
            this.Shown += new EventHandler(this.FrmRequestPackage_Shown);
            this.Resize += new EventHandler(this.FrmRequestPackage_Resize);
            this.flowLayer.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void Initialize()
        {
            Control ctrl;
            mSetPanels = new List<UcSettingsPanel>();
            mSetSeps = new List<UcSetSeparator>();
            for (int i = 0; i < flowLayer.Controls.Count; i++)
            {
                ctrl = flowLayer.Controls[i];
                if (ctrl is UcSettingsPanel)
                {
                    mSetPanels.Add(ctrl as UcSettingsPanel);
                }
                else if (ctrl is UcSetSeparator)
                {
                    mSetSeps.Add(ctrl as UcSetSeparator);
                }

                if (ctrl is UcSetTargetPath)
                {
                    ((UcSetTargetPath)ctrl).SetProjectFilePath(this.mProjectFile);
                }
            }

            Assembly current = this.GetType().Assembly;
            Version ver = current.GetName().Version;
            // Only Major, Minor and Build are shown, so the revision part of the assembly version
            // is dropped.
            string l = String.Concat(ver.Major.ToString(), ".", ver.Minor.ToString(), ".", ver.Build.ToString());
            this.lblVersion.Text = "Version " + l;
        }

        #endregion

        #region "Event handler code"

        private void ucSet_ElapseRequest(object sender, EventArgs e)
        {
            UcSettingsPanel clicked = (UcSettingsPanel)sender;
            if (mFirstElapseRequest)
            {
                mFirstElapseRequest = false;
            }

            // Every panel is collapsed, including the one that was clicked, before that one is
            // expanded. This means at most one panel is open afterwards, which the height
            // calculation assumes.
            foreach (UcSettingsPanel set in this.mSetPanels)
            {
                set.Collapse();
            }
            clicked.Elapse();
            CalcAndSetHeight(clicked);
        }

        private void ucSet_CollapseRequest(object sender, EventArgs e)
        {
            UcSettingsPanel clicked = (UcSettingsPanel)sender;
            clicked.Collapse();
            CalcAndSetHeight(clicked);
        }

        private void CalcAndSetHeight(UcSettingsPanel panClicked)
        {
            if (!mUserResized)
            {
                // Adds only the clicked panel's growth beyond MinHeight. For example, an initial
                // height of 319 and a panel expanded to 136 with MinHeight 36 give 319 + 100 + 5 =
                // 424.
                int iTargetHeight = mThisInitialHeight + (panClicked.Height - panClicked.MinHeight) + 5 /*frame offset*/;
                Screen crtScreen;
                Rectangle wa;
                int iMaxHeight;
                if (iTargetHeight != this.Bounds.Height)
                {
                    crtScreen = FrmHelper.GetPAScreen(this.Bounds);
                    if (crtScreen != null)
                    {
                        wa = crtScreen.WorkingArea;
                        // The form may extend only to the bottom of the working area. With a
                        // working-area height of 1040 and a form top of 700, the limit is 340, so
                        // a 424 target is cut to 340.
                        iMaxHeight = wa.Height - this.Bounds.Top;
                        mIgnoreUserResizedFlag = true;
                        if (iTargetHeight > iMaxHeight)
                        {
                            this.Height = iMaxHeight;
                        }
                        else if (iTargetHeight < iMaxHeight)
                        {
                            this.Height = iTargetHeight;
                        }
                        mIgnoreUserResizedFlag = false;
                    }
                }
            }
        }


        private void FrmRequestPackage_Shown(object sender, EventArgs e)
        {
            mThisInitialHeight = this.Height;
        }

        private void FrmRequestPackage_Resize(object sender, EventArgs e)
        {
            if (!mIgnoreUserResizedFlag)
            {
                mUserResized = true;
            }
            
            const int FRAMEOFFSET = 24;
            // Panels and dividers are made 24 pixels narrower than the flow panel. With the
            // designer width of 543, that gives 519.
            int iSetWidth = this.flowLayer.Width - FRAMEOFFSET;

            // The null checks cover a Resize raised before Initialize has built the lists.
            if (this.mSetPanels != null)
            {
                for(int i = 0; i < mSetPanels.Count; i++)
                {
                    UcSettingsPanel set = this.mSetPanels[i];
                    set.Width = iSetWidth;
                }
            }

            if (this.mSetSeps != null)
            {
                for(int i = 0; i < mSetSeps.Count; i++)
                {
                    UcSetSeparator sep = this.mSetSeps[i];
                    sep.Width = iSetWidth;
                }
            }
        }

        private void btn_Click(object sender, EventArgs e)
        {
            FrmProgressRequestPackage frmProgReqPack;
            // Only Apply is wired to this handler; Cancel closes the dialog through its
            // DialogResult.Cancel setting and the form's CancelButton.
            if (sender.Equals(btnApply))
            {
                bool iHasInvalidInputs = false;
                // The loop does not stop at the first failure, so Check runs on every unlocked
                // panel. Locked panels, and controls that do not implement both interfaces, are
                // never counted as invalid.
                foreach (Control ctrl in this.flowLayer.Controls)
                {
                    if (ctrl is UcSettingsPanel &&
                        ctrl is ILock &&
                        !((ILock)ctrl).Lock &&
                        ctrl is ICheck &&
                        !((ICheck)ctrl).Check())
                    {
                        iHasInvalidInputs = true;
                    }
                }

                if (!iHasInvalidInputs)
                {
                    // The model is read from the panels at this moment, after validation. The
                    // progress dialog's result is ignored, and setting OK then closes this modal
                    // form.
                    frmProgReqPack = new FrmProgressRequestPackage(mProjectFile, GetDialogModel());
                    frmProgReqPack.ShowDialog();
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                else
                {
                    // Apply carries no DialogResult, so None keeps the dialog open for the user
                    // to correct inputs.
                    DialogResult = System.Windows.Forms.DialogResult.None;
                }
            }
        }

        public bool LoadProjectFile(string file)
        {
            // Returns DeSerializer.Load's result unchanged, passing false as its second argument.
            return DeSerializer.Load(file, false);
        }

        public DialogModel GetDialogModel()
        {
            // Copies the current values of the three panels' properties into a new model on every
            // call. Customer fields come from ucSetCI, project data from ucSetProjectInformation,
            // and the target path from ucSetTargetPath.
            DialogModel model = new DialogModel();
            model.UserFirstName = this.ucSetCI.UserFirstName;
            model.UserLastName = this.ucSetCI.UserLastName;
            model.UserEMail = this.ucSetCI.UserEMail;
            model.HWInfo = this.ucSetProjectInformation.HardwareInfo;
            model.ToolVersionInfo = this.ucSetProjectInformation.ToolVersionInfo;
            model.SIPInfo = this.ucSetProjectInformation.SIPInfo;
            model.ECUCFiles = this.ucSetProjectInformation.ECUCFiles;
            model.DvWs = this.ucSetProjectInformation.DaVinciWorkspace;
            model.InputFiles = this.ucSetProjectInformation.ProjectInputFiles;
            model.GeneratedFiles = this.ucSetProjectInformation.GeneratedFiles;
            model.LogFiles = this.ucSetProjectInformation.LogFiles;
            model.TargetPath = this.ucSetTargetPath.TargetPath;
            return model;
        }

        #endregion
    }
}
