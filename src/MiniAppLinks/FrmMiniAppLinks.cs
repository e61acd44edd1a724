/*
 * A small fixed dialog that launches configuration tools, or this same executable in another mode,
 * for one project file. LoadProjectFile deserializes the project into the shared Project.Instance
 * and stores the path. Initialize then enables or disables the button and link-label pairs from
 * the SIP folder, the configured tool paths and version checks. In one version branch it may ask
 * for a new SIP folder, write it back to the file and start CFG5 at once. Each link click picks a
 * Tools value for StartTool. StartTool builds an executable and a quoted argument string, checks
 * them, starts the process and closes the form. LoadProjectFile must run before any click, because
 * every argument string uses mProjectFile.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Serialize;
using Resources = DVProjectAssistant.Serialize.Resources;

namespace DVProjectAssistant.MiniAppLinks
{
    public class FrmMiniAppLinks : Form
    {
        /// <summary>
        /// Targets for StartTool; linkClicked chooses all but CFG5, which only Initialize starts.
        /// </summary>
        private enum Tools { CFG, DEV, GENy, PA_Edit, PA_Update, PA_SupportRequest, CFG5 }

        private IContainer components = null;
        private Button btnConfigureBSW;
        private ImageList imgsTools;
        private Button btnConfigureComBSW;
        private Button btnConfigureSWC_RTE;
        private Button btnEditProjectSettings;
        private Button btnUpdateInputFiles;
        private LinkLabel llblConfBSW;
        private LinkLabel llblConfComBSW;
        private LinkLabel llblConfSWC_RTE;
        private LinkLabel llblEditPrjSettings;
        private LinkLabel llblUpdateInputFiles;
        private LinkLabel llblConfBootBSW;
        private Button btnConfigureBootBSW;
        private LinkLabel llblSupportReqPackage;
        private Button btnSupportReqPackage;
        /// <summary>
        /// Set only after DeSerializer.Load succeeds; it is quoted into the arguments of most tools
        /// and rewritten by the SIP prompt in Initialize.
        /// </summary>
        private string mProjectFile;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Each icon button at x=12 sits beside a link label at x=50, in rows 34 pixels apart
        /// (y=12, 46, 80 … 216). Only the link labels subscribe to linkClicked; the buttons are
        /// enabled and disabled together with their labels.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMiniAppLinks));
            this.btnConfigureBSW = new System.Windows.Forms.Button();
            this.imgsTools = new System.Windows.Forms.ImageList(this.components);
            this.btnConfigureComBSW = new System.Windows.Forms.Button();
            this.btnConfigureSWC_RTE = new System.Windows.Forms.Button();
            this.btnEditProjectSettings = new System.Windows.Forms.Button();
            this.btnUpdateInputFiles = new System.Windows.Forms.Button();
            this.llblConfBSW = new System.Windows.Forms.LinkLabel();
            this.llblConfComBSW = new System.Windows.Forms.LinkLabel();
            this.llblConfSWC_RTE = new System.Windows.Forms.LinkLabel();
            this.llblEditPrjSettings = new System.Windows.Forms.LinkLabel();
            this.llblUpdateInputFiles = new System.Windows.Forms.LinkLabel();
            this.llblConfBootBSW = new System.Windows.Forms.LinkLabel();
            this.btnConfigureBootBSW = new System.Windows.Forms.Button();
            this.llblSupportReqPackage = new System.Windows.Forms.LinkLabel();
            this.btnSupportReqPackage = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnConfigureBSW
            // 
            this.btnConfigureBSW.FlatAppearance.BorderSize = 0;
            this.btnConfigureBSW.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureBSW.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureBSW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConfigureBSW.Image = ((System.Drawing.Image)(resources.GetObject("btnConfigureBSW.Image")));
            this.btnConfigureBSW.Location = new System.Drawing.Point(12, 12);
            this.btnConfigureBSW.Name = "btnConfigureBSW";
            this.btnConfigureBSW.Size = new System.Drawing.Size(32, 28);
            this.btnConfigureBSW.TabIndex = 0;
            this.btnConfigureBSW.UseVisualStyleBackColor = true;
            // 
            // imgsTools
            // 
            this.imgsTools.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsTools.ImageStream")));
            this.imgsTools.TransparentColor = System.Drawing.Color.Transparent;
            this.imgsTools.Images.SetKeyName(0, "DaVinciProjectAssistantMulticolor.ico");
            this.imgsTools.Images.SetKeyName(1, "GENyIconLauncher.png");
            this.imgsTools.Images.SetKeyName(2, "DaVinci.ico");
            this.imgsTools.Images.SetKeyName(3, "open.png");
            // 
            // btnConfigureComBSW
            // 
            this.btnConfigureComBSW.FlatAppearance.BorderSize = 0;
            this.btnConfigureComBSW.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureComBSW.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureComBSW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConfigureComBSW.ImageIndex = 1;
            this.btnConfigureComBSW.ImageList = this.imgsTools;
            this.btnConfigureComBSW.Location = new System.Drawing.Point(12, 80);
            this.btnConfigureComBSW.Name = "btnConfigureComBSW";
            this.btnConfigureComBSW.Size = new System.Drawing.Size(32, 28);
            this.btnConfigureComBSW.TabIndex = 2;
            this.btnConfigureComBSW.UseVisualStyleBackColor = true;
            // 
            // btnConfigureSWC_RTE
            // 
            this.btnConfigureSWC_RTE.FlatAppearance.BorderSize = 0;
            this.btnConfigureSWC_RTE.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureSWC_RTE.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureSWC_RTE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConfigureSWC_RTE.Image = ((System.Drawing.Image)(resources.GetObject("btnConfigureSWC_RTE.Image")));
            this.btnConfigureSWC_RTE.Location = new System.Drawing.Point(12, 114);
            this.btnConfigureSWC_RTE.Name = "btnConfigureSWC_RTE";
            this.btnConfigureSWC_RTE.Size = new System.Drawing.Size(32, 28);
            this.btnConfigureSWC_RTE.TabIndex = 4;
            this.btnConfigureSWC_RTE.UseVisualStyleBackColor = true;
            // 
            // btnEditProjectSettings
            // 
            this.btnEditProjectSettings.FlatAppearance.BorderSize = 0;
            this.btnEditProjectSettings.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnEditProjectSettings.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnEditProjectSettings.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnEditProjectSettings.Image = ((System.Drawing.Image)(resources.GetObject("btnEditProjectSettings.Image")));
            this.btnEditProjectSettings.Location = new System.Drawing.Point(12, 148);
            this.btnEditProjectSettings.Name = "btnEditProjectSettings";
            this.btnEditProjectSettings.Size = new System.Drawing.Size(32, 28);
            this.btnEditProjectSettings.TabIndex = 6;
            this.btnEditProjectSettings.UseVisualStyleBackColor = true;
            // 
            // btnUpdateInputFiles
            // 
            this.btnUpdateInputFiles.FlatAppearance.BorderSize = 0;
            this.btnUpdateInputFiles.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnUpdateInputFiles.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnUpdateInputFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpdateInputFiles.Image = ((System.Drawing.Image)(resources.GetObject("btnUpdateInputFiles.Image")));
            this.btnUpdateInputFiles.Location = new System.Drawing.Point(12, 182);
            this.btnUpdateInputFiles.Name = "btnUpdateInputFiles";
            this.btnUpdateInputFiles.Size = new System.Drawing.Size(32, 28);
            this.btnUpdateInputFiles.TabIndex = 8;
            this.btnUpdateInputFiles.UseVisualStyleBackColor = true;
            // 
            // llblConfBSW
            // 
            this.llblConfBSW.AutoSize = true;
            this.llblConfBSW.Location = new System.Drawing.Point(50, 20);
            this.llblConfBSW.Name = "llblConfBSW";
            this.llblConfBSW.Size = new System.Drawing.Size(80, 13);
            this.llblConfBSW.TabIndex = 9;
            this.llblConfBSW.TabStop = true;
            this.llblConfBSW.Text = "Configure BSW";
            this.llblConfBSW.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkClicked);
            // 
            // llblConfComBSW
            // 
            this.llblConfComBSW.AutoSize = true;
            this.llblConfComBSW.Location = new System.Drawing.Point(50, 88);
            this.llblConfComBSW.Name = "llblConfComBSW";
            this.llblConfComBSW.Size = new System.Drawing.Size(155, 13);
            this.llblConfComBSW.TabIndex = 10;
            this.llblConfComBSW.TabStop = true;
            this.llblConfComBSW.Text = "Configure Communication BSW";
            this.llblConfComBSW.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkClicked);
            // 
            // llblConfSWC_RTE
            // 
            this.llblConfSWC_RTE.AutoSize = true;
            this.llblConfSWC_RTE.Location = new System.Drawing.Point(50, 122);
            this.llblConfSWC_RTE.Name = "llblConfSWC_RTE";
            this.llblConfSWC_RTE.Size = new System.Drawing.Size(126, 13);
            this.llblConfSWC_RTE.TabIndex = 11;
            this.llblConfSWC_RTE.TabStop = true;
            this.llblConfSWC_RTE.Text = "Configure SWC and RTE";
            this.llblConfSWC_RTE.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkClicked);
            // 
            // llblEditPrjSettings
            // 
            this.llblEditPrjSettings.AutoSize = true;
            this.llblEditPrjSettings.Location = new System.Drawing.Point(50, 156);
            this.llblEditPrjSettings.Name = "llblEditPrjSettings";
            this.llblEditPrjSettings.Size = new System.Drawing.Size(102, 13);
            this.llblEditPrjSettings.TabIndex = 12;
            this.llblEditPrjSettings.TabStop = true;
            this.llblEditPrjSettings.Text = "Edit Project Settings";
            this.llblEditPrjSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkClicked);
            // 
            // llblUpdateInputFiles
            // 
            this.llblUpdateInputFiles.AutoSize = true;
            this.llblUpdateInputFiles.Location = new System.Drawing.Point(50, 190);
            this.llblUpdateInputFiles.Name = "llblUpdateInputFiles";
            this.llblUpdateInputFiles.Size = new System.Drawing.Size(93, 13);
            this.llblUpdateInputFiles.TabIndex = 13;
            this.llblUpdateInputFiles.TabStop = true;
            this.llblUpdateInputFiles.Text = "Update Input Files";
            this.llblUpdateInputFiles.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkClicked);
            // 
            // llblConfBootBSW
            // 
            this.llblConfBootBSW.AutoSize = true;
            this.llblConfBootBSW.Location = new System.Drawing.Point(50, 54);
            this.llblConfBootBSW.Name = "llblConfBootBSW";
            this.llblConfBootBSW.Size = new System.Drawing.Size(134, 13);
            this.llblConfBootBSW.TabIndex = 17;
            this.llblConfBootBSW.TabStop = true;
            this.llblConfBootBSW.Text = "Configure Bootloader BSW";
            this.llblConfBootBSW.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkClicked);
            // 
            // btnConfigureBootBSW
            // 
            this.btnConfigureBootBSW.FlatAppearance.BorderSize = 0;
            this.btnConfigureBootBSW.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureBootBSW.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnConfigureBootBSW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnConfigureBootBSW.ImageIndex = 1;
            this.btnConfigureBootBSW.ImageList = this.imgsTools;
            this.btnConfigureBootBSW.Location = new System.Drawing.Point(12, 46);
            this.btnConfigureBootBSW.Name = "btnConfigureBootBSW";
            this.btnConfigureBootBSW.Size = new System.Drawing.Size(32, 28);
            this.btnConfigureBootBSW.TabIndex = 16;
            this.btnConfigureBootBSW.UseVisualStyleBackColor = true;
            // 
            // llblSupportReqPackage
            // 
            this.llblSupportReqPackage.AutoSize = true;
            this.llblSupportReqPackage.Location = new System.Drawing.Point(50, 224);
            this.llblSupportReqPackage.Name = "llblSupportReqPackage";
            this.llblSupportReqPackage.Size = new System.Drawing.Size(167, 13);
            this.llblSupportReqPackage.TabIndex = 19;
            this.llblSupportReqPackage.TabStop = true;
            this.llblSupportReqPackage.Text = "Create Support Request Package";
            this.llblSupportReqPackage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkClicked);
            // 
            // btnSupportReqPackage
            // 
            this.btnSupportReqPackage.FlatAppearance.BorderSize = 0;
            this.btnSupportReqPackage.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnSupportReqPackage.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnSupportReqPackage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSupportReqPackage.Image = ((System.Drawing.Image)(resources.GetObject("btnSupportReqPackage.Image")));
            this.btnSupportReqPackage.Location = new System.Drawing.Point(12, 216);
            this.btnSupportReqPackage.Name = "btnSupportReqPackage";
            this.btnSupportReqPackage.Size = new System.Drawing.Size(32, 28);
            this.btnSupportReqPackage.TabIndex = 18;
            this.btnSupportReqPackage.UseVisualStyleBackColor = true;
            // 
            // FrmMiniAppLinks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(233, 260);
            this.Controls.Add(this.llblSupportReqPackage);
            this.Controls.Add(this.btnSupportReqPackage);
            this.Controls.Add(this.llblConfBootBSW);
            this.Controls.Add(this.btnConfigureBootBSW);
            this.Controls.Add(this.llblUpdateInputFiles);
            this.Controls.Add(this.llblEditPrjSettings);
            this.Controls.Add(this.llblConfSWC_RTE);
            this.Controls.Add(this.llblConfComBSW);
            this.Controls.Add(this.llblConfBSW);
            this.Controls.Add(this.btnUpdateInputFiles);
            this.Controls.Add(this.btnEditProjectSettings);
            this.Controls.Add(this.btnConfigureSWC_RTE);
            this.Controls.Add(this.btnConfigureComBSW);
            this.Controls.Add(this.btnConfigureBSW);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMiniAppLinks";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "DPA Launcher";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Builds the controls only; nothing can launch until LoadProjectFile has set the project.
        /// </summary>
        public FrmMiniAppLinks()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false when loading fails, leaving mProjectFile unset; otherwise returns the
        /// result of Initialize.
        /// </summary>
        internal bool LoadProjectFile(string projectFile)
        {
            if (DeSerializer.Load(projectFile, true))
            {
                this.mProjectFile = projectFile;
                return Initialize();
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// True means the dialog is set up for use. False means the user cancelled the SIP prompt,
        /// or CFG5 was already started and StartTool has closed the form.
        /// </summary>
        private bool Initialize()
        {
            if (Helper.IsCfg5RegardingVersion())
            {
                // An empty or missing SIP folder triggers a prompt instead of a launch.
                if (string.IsNullOrEmpty(Project.Instance.Folders.SIPFullPath) || !Directory.Exists(Project.Instance.Folders.SIPFullPath))
                {
                    FolderBrowserDialog dlg = new FolderBrowserDialog();
                    dlg.Description = "The SIP path contained in the .dpa file does not exist. Please select the correct path.";
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        string selectedPath = dlg.SelectedPath;
                        // The trailing separator makes MakeRelativeUri treat the project folder as
                        // a directory. For example, project C:\P\a.dpa with C:\P\SIP chosen gives
                        // "SIP"; without the separator, "P" would be taken as a file name and the
                        // result would climb one level.
                        Uri projectFileMainFolder = new Uri(Path.GetDirectoryName(mProjectFile) + Path.DirectorySeparatorChar);
                        Uri relativePath = new Uri(selectedPath);
                        Uri relUri = projectFileMainFolder.MakeRelativeUri(relativePath);
                        // A folder on another drive cannot be made relative, so the URI stays
                        // absolute and the chosen path is kept as is. Relative URIs use '/', so it
                        // is turned back into '\'.
                        string newSIP = relUri.IsAbsoluteUri ? selectedPath : relUri.ToString().Replace("/", @"\");

                        // The in-memory model is updated before the file write, so the new value
                        // holds for this session even if saving fails below.
                        Project.Instance.Folders.SIP = newSIP;
                        // Any failure here is swallowed, such as a missing node or an unwritable
                        // file. The file then keeps its old SIP value while the model has the new
                        // one.
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(mProjectFile);
                            XmlNode folderPathSettings = doc.SelectSingleNode(Resources.XPATH_ROOT + Resources.XPATH_CUR_FOLDERS);
                            XmlNode sipNode = folderPathSettings.SelectSingleNode(Resources.XPATH_CUR_SIP);
                            sipNode.InnerText = newSIP;

                            doc.Save(mProjectFile);
                        }
                        catch { }
                    }
                    else
                    {
                        // Cancelling the prompt aborts without starting anything.
                        return false;
                    }
                }

                // If the folder is still invalid, the code falls through and returns true with the
                // controls left as designed.
                if (!string.IsNullOrEmpty(Project.Instance.Folders.SIPFullPath) && Directory.Exists(Project.Instance.Folders.SIPFullPath))
                {
                    this.StartTool(Tools.CFG5);
                    return false;
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(Project.Instance.Folders.SIPFullPath) && Directory.Exists(Project.Instance.Folders.SIPFullPath))
                {
                    SIP sip = new SIP(string.Empty, Helper.ResolvePath(Project.Instance.Folders.SIPFullPath));
                    // A SIP that reports IsFBLSIP leaves only the bootloader, edit, update and
                    // support actions.
                    if (sip.IsFBLSIP)
                    {
                        this.btnConfigureBSW.Enabled = false;
                        this.llblConfBSW.Enabled = false;
                        this.btnConfigureComBSW.Enabled = false;
                        this.llblConfComBSW.Enabled = false;
                        this.btnConfigureSWC_RTE.Enabled = false;
                        this.llblConfSWC_RTE.Enabled = false;
                    }
                    else
                    {
                        // A non-FBL SIP never offers the bootloader action; the remaining actions
                        // depend on tool availability.
                        this.btnConfigureBootBSW.Enabled = false;
                        this.llblConfBootBSW.Enabled = false;
                        // SWC/RTE needs both a DEV tool and an existing workspace file.
                        if (!this.isDevInvolved())
                        {
                            this.btnConfigureSWC_RTE.Enabled = false;
                            this.llblConfSWC_RTE.Enabled = false;
                        }
                        if (string.IsNullOrEmpty(Project.Instance.Tools.CFG))
                        {
                            this.btnConfigureBSW.Enabled = false;
                            this.llblConfBSW.Enabled = false;
                        }
                        // With no GENy path in CFG5 mode, the BSW and communication links are
                        // re-enabled even if Tools.CFG is empty. StartTool ignores Tools.CFG there
                        // and opens CFG5, while the project-assistant actions are switched off.
                        if (string.IsNullOrEmpty(Project.Instance.Tools.GENy))
                        {
                            if (!Helper.IsCfg5())
                            {
                                this.btnConfigureComBSW.Enabled = false;
                                this.llblConfComBSW.Enabled = false;
                            }
                            else
                            {
                                this.btnConfigureBSW.Enabled = true;
                                this.llblConfBSW.Enabled = true;
                                this.btnConfigureComBSW.Enabled = true;
                                this.llblConfComBSW.Enabled = true;
                                this.btnConfigureBootBSW.Enabled = false;
                                this.llblConfBootBSW.Enabled = false;
                                this.btnEditProjectSettings.Enabled = false;
                                this.llblEditPrjSettings.Enabled = false;
                                this.btnUpdateInputFiles.Enabled = false;
                                this.llblUpdateInputFiles.Enabled = false;
                                this.btnSupportReqPackage.Enabled = false;
                                this.llblSupportReqPackage.Enabled = false;
                            }
                        }
                    }
                }
                else
                {
                    // Edit Project Settings is the one action left enabled, so the user can
                    // correct the path.
                    this.ShowMessageDialog(Messages.SIP_NOT_FOUND + " '" + Project.Instance.Folders.SIPFullPath + "'. Set a valid path via the 'Edit Project Settings' function.");
                    this.btnConfigureBSW.Enabled = false;
                    this.llblConfBSW.Enabled = false;
                    this.btnConfigureComBSW.Enabled = false;
                    this.llblConfComBSW.Enabled = false;
                    this.btnConfigureSWC_RTE.Enabled = false;
                    this.llblConfSWC_RTE.Enabled = false;
                    this.btnConfigureBootBSW.Enabled = false;
                    this.llblConfBootBSW.Enabled = false;
                    this.btnUpdateInputFiles.Enabled = false;
                    this.llblUpdateInputFiles.Enabled = false;
                    this.btnSupportReqPackage.Enabled = false;
                    this.llblSupportReqPackage.Enabled = false;
                }
            }

            return true;
        }

        /// <summary>
        /// True only when a DEV tool path and a DvWs reference are set and the resolved reference
        /// names an existing file.
        /// </summary>
        private bool isDevInvolved()
        {
            bool isDevInvolved = false;

            if (!string.IsNullOrEmpty(Project.Instance.Tools.DEV) && !string.IsNullOrEmpty(Project.Instance.References.DvWs))
            {
                string presConfName = Helper.ResolvePath(Project.Instance.References.DvWs);
                if (!string.IsNullOrEmpty(presConfName) && File.Exists(presConfName))
                {
                    isDevInvolved = true;
                }
            }

            return isDevInvolved;
        }

        /// <summary>
        /// Every message shown through here uses an error caption and icon.
        /// </summary>
        private void ShowMessageDialog(string message)
        {
            MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }

        /// <summary>
        /// Fills ToolEXE and ToolCMD per tool, then validates both and starts the process. The form
        /// closes even when validation fails, except in the default case and the GENy-to-CFG
        /// hand-off.
        /// </summary>
        private void StartTool(Tools tool)
        {
            string ToolEXE = null;
            string ToolCMD = null;
            string cmdInvalidDetail = string.Empty;
            bool startTool = true;

            switch (tool)
            {
                case Tools.CFG:
                    ToolEXE = Project.Instance.Tools.CFG;

                    bool isCfg5Vesrion = Helper.IsCfg5();
                    if (!isCfg5Vesrion)
                    {
                        // A split config passes only the project file. Otherwise the argument is a
                        // path built from the ECUC folder, the project name and a resource suffix,
                        // plus a -sip option.
                        if (Project.Instance.Additional.IsSplittedConfig)
                        {
                            ToolCMD = "\"" + this.mProjectFile + "\"";
                        }
                        else
                        {
                            try
                            {
                                string cfgFile = Project.Instance.Folders.ECUC + "\\" + Project.Instance.General.Name + DVProjectAssistant.Properties.Resources.SH_LNK_ARGS_CFG;
                                ToolCMD = "\"" + Helper.ResolvePath(cfgFile) + "\" -sip " + "\"" + Project.Instance.Folders.SIPFullPath + "\"";
                            }
                            catch (Exception ex)
                            {
                                ToolCMD = null;
                                cmdInvalidDetail = ex.Message;
                            }
                        }
                    }
                    else
                    {
                        // In CFG5 mode the executable comes from GetCfg5ExePath, replacing
                        // Tools.CFG.
                        ToolEXE = Helper.GetCfg5ExePath();
                        ToolCMD = "--project " + "\"" + this.mProjectFile + "\"";
                    }

                    break;
                case Tools.DEV:
                    ToolEXE = Project.Instance.Tools.DEV;
                    ToolCMD = "\"" + this.mProjectFile + "\"";
                    break;
                case Tools.GENy:
                    bool isCfg5Version = Helper.IsCfg5();
                    if (!isCfg5Version)
                    {
                        ToolEXE = Project.Instance.Tools.GENy;
                        ToolCMD = "\"" + this.mProjectFile + "\"";
                    }
                    else
                    {
                        // The recursive call does the launch and the Close, so returning here
                        // avoids a second validation and Close.
                        this.StartTool(Tools.CFG);
                        return;
                    }
                    break;
                case Tools.PA_Edit: // DVProjectAssistant - Edit
                    // Relaunches this assembly with a mode switch (-e, -u or -i) and -p with the
                    // project file.
                    ToolEXE = Assembly.GetExecutingAssembly().Location;
                    ToolCMD = "-e -p \"" + this.mProjectFile + "\"";
                    break;
                case Tools.PA_Update: // DVProjectAssistant - Update
                    ToolEXE = Assembly.GetExecutingAssembly().Location;
                    ToolCMD = "-u -p \"" + this.mProjectFile + "\"";
                    break;
                case Tools.PA_SupportRequest:
                    ToolEXE = Assembly.GetExecutingAssembly().Location;
                    ToolCMD = "-i -p \"" + this.mProjectFile + "\"";
                    break;
                case Tools.CFG5: // open CFG5 
                    ToolEXE = Helper.GetCfg5ExePath();
                    ToolCMD = "--project " + "\"" + this.mProjectFile + "\"";
                    break;
                // Unknown values return without closing the form.
                default:
                    return;
            }

            // Both checks run, so a bad executable and bad arguments can each show a message.
            if (string.IsNullOrEmpty(ToolEXE) || !File.Exists(ToolEXE))
            {
                this.ShowMessageDialog(Messages.EXE_INVALID + " " + ToolEXE);
                startTool = false;
            }
            if (string.IsNullOrEmpty(ToolCMD))
            {
                this.ShowMessageDialog(Messages.ARGS_INVALID + " " + cmdInvalidDetail);
                startTool = false;
            }
            if (startTool)
            {
                Process p = new Process();
                p.StartInfo.FileName = ToolEXE;
                p.StartInfo.Arguments = ToolCMD;
                p.StartInfo.CreateNoWindow = true;
                // Without the shell, FileName must be an executable file; the arguments are passed
                // as built and the process is not awaited.
                p.StartInfo.UseShellExecute = false;
                p.Start();
            }
            // Closes the launcher whether or not a process was started.
            Close();
        }

        /// <summary>
        /// The bootloader and communication BSW links both map to GENy; any other sender does
        /// nothing.
        /// </summary>
        private void linkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (sender.Equals(this.llblConfBSW)) { this.StartTool(Tools.CFG); return; }
            if (sender.Equals(this.llblConfBootBSW)) { this.StartTool(Tools.GENy); return; }
            if (sender.Equals(this.llblConfComBSW)) { this.StartTool(Tools.GENy); return; }
            if (sender.Equals(this.llblConfSWC_RTE)) { this.StartTool(Tools.DEV); return; }
            if (sender.Equals(this.llblEditPrjSettings)) { this.StartTool(Tools.PA_Edit); return; }
            if (sender.Equals(this.llblUpdateInputFiles)) { this.StartTool(Tools.PA_Update); return; }
            if (sender.Equals(this.llblSupportReqPackage)) { this.StartTool(Tools.PA_SupportRequest); return; }
        }
    }
}
