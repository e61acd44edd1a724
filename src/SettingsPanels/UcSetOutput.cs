/*
 * A settings panel that edits five output folders and whether the ECU configuration is split, and
 * reports each edit through its own event. A text box change, whether typed, chosen in the folder
 * dialog or made through a property setter, goes through txt_TextChanged, which raises the event
 * that belongs to that box. The SIP path and the configurator path come in through the Set methods
 * and can replace the ECU configuration folder with the default for their release. The
 * configurator and generator tool paths also decide in DoCheck whether the modules folder is
 * required. IsFBLSIP disables the service components row, and DoCheck then skips that row.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.SettingsPanels
{
    /// <summary>
    /// Usercontrol for the output paths of the project: the ECU configuration folder, the folders
    /// of the generated modules, the templates, the AUTOSAR service components and the logs, and
    /// whether the ECU configuration is split into several files. Relative paths are relative to
    /// the project folder.
    /// </summary>
    public partial class UcSetOutput : UcSettingsPanel
    {
        /// <summary>
        /// Read only by SetEcucDefault, together with mToolPathCFG, to pick the release-specific
        /// default ECU configuration folder.
        /// </summary>
        private string mSIPPath;
        /// <summary>
        /// Also read by DoCheck: if this path or mToolPathGENy is non-empty, a generator is assumed
        /// and the modules folder must be given.
        /// </summary>
        private string mToolPathCFG;
        private string mToolPathGENy;
        /// <summary>
        /// Backing field of IsFBLSIP; the setter also enables or disables the service components
        /// row.
        /// </summary>
        private bool mIsFBLSIP;

        #region Constructor

        public UcSetOutput()
        {
            InitializeComponent();
            ResetToolTips();
            // The panel's full height ends 8 pixels below the split checkbox, the lowest control;
            // a control placed below it needs this line changed.
            MaxHeight = chkEcucSplit.Location.Y + chkEcucSplit.Height + 8;
        }

        #endregion

        #region Events

        /// <summary>
        /// This event and the next four are raised by txt_TextChanged with the new text of their
        /// box, so changes made through a property setter notify listeners too.
        /// </summary>
        public event StringSettingChangedHandler PathChanged;

        public event StringSettingChangedHandler ModulesChanged;

        public event StringSettingChangedHandler TemplatesChanged;

        public event StringSettingChangedHandler ASRChanged;

        public event StringSettingChangedHandler LogsChanged;

        /// <summary>
        /// Raised by chkEcucSplit_CheckedChanged, so SetIsSplitted also raises it when it changes
        /// the checked state.
        /// </summary>
        public event BoolSettingChangedHandler EcuCSplitChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// The folder of the ECU configuration files.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Path
        {
            get { return txtEcuc.Text; }
            set { SetText(txtEcuc, value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Modules
        {
            get { return txtModules.Text; }
            set { SetText(txtModules, value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Templates
        {
            get { return txtTemplates.Text; }
            set { SetText(txtTemplates, value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ASR
        {
            get { return txtASR.Text; }
            set { SetText(txtASR, value); }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Logs
        {
            get { return txtLogs.Text; }
            set { SetText(txtLogs, value); }
        }

        /// <summary>
        /// An FBL SIP has no AUTOSAR service components, so their folder is not asked for.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsFBLSIP
        {
            get { return mIsFBLSIP; }
            set
            {
                mIsFBLSIP = value;
                // DoCheck skips disabled rows, so an empty service components folder does not fail
                // the check for an FBL SIP.
                txtASR.Enabled = !value;
                btnASR.Enabled = !value;
            }
        }

        #endregion

        #region Public Methods

        public void SetSIPPath(string sipPath)
        {
            mSIPPath = sipPath;
            // Both this method and SetToolPathCFG re-evaluate the default from both fields, so the
            // result does not depend on which one is called first.
            SetEcucDefault();
        }

        public void SetToolPathCFG(string toolPath)
        {
            mToolPathCFG = toolPath;
            SetEcucDefault();
        }

        public void SetToolPathGENy(string toolPath)
        {
            // Unlike the other two setters this one does not touch the ECU configuration folder;
            // it only affects the generator test in DoCheck.
            mToolPathGENy = toolPath;
        }

        public void SetIsSplitted(bool isSplitted)
        {
            // A change of the checked state raises CheckedChanged and therefore EcuCSplitChanged.
            chkEcucSplit.Checked = isSplitted;
        }

        public override void SetFirstEditable()
        {
            txtEcuc.Focus();
        }

        #endregion

        #region Private Methods

        private static void SetText(TextBox txt, string value)
        {
            // A null value leaves the box as it is, and an equal value is not reassigned.
            if ((value != null) && (!value.Equals(txt.Text)))
            {
                txt.Text = value;
            }
        }

        /// <summary>
        /// A new project keeps its ECU configuration in the folder the release of its SIP and
        /// configurator expects, as long as the user has not chosen another folder.
        /// </summary>
        private void SetEcucDefault()
        {
            // The folder is replaced only in these two modes and only while it still holds one of
            // the two defaults; a folder the user typed is kept. Example: the text is the
            // R9-or-lower default and both the SIP and the configurator are R10 or higher, so it
            // becomes the R10 default. If either one is lower, the R9 default is used. The
            // assignment raises PathChanged.
            if ((OpMode == OperationMode.Create || OpMode == OperationMode.FlexRayFBL)
                && (txtEcuc.Text.Equals(Properties.Resources.DEF_PATH_ECUC_R10_HIGHER) || txtEcuc.Text.Equals(Properties.Resources.DEF_PATH_ECUC_R9_LOWER)))
            {
                txtEcuc.Text = Helper.IsR10OrHigherSIP(mSIPPath) && Helper.IsR10CfgOrHigher(mToolPathCFG)
                    ? Properties.Resources.DEF_PATH_ECUC_R10_HIGHER
                    : Properties.Resources.DEF_PATH_ECUC_R9_LOWER;
            }
        }

        private void ResetToolTips()
        {
            ToolTip.SetToolTip(this.btnStep, Resources.TTIP_OUT);
            ToolTip.SetToolTip(this.lblStepName, Resources.TTIP_OUT);
            ToolTip.SetToolTip(this.lblEcuc, Resources.TTIP_ECUC_FOLDER);
            ToolTip.SetToolTip(this.lblModules, Resources.TTIP_OUT_MODULES);
            ToolTip.SetToolTip(this.lblTemplates, Resources.TTIP_OUT_TEMPLATES);
            ToolTip.SetToolTip(this.lblASR, Resources.TTIP_OUT_ASR);
            ToolTip.SetToolTip(this.lblLogs, Resources.TTIP_OUT_LOG);
            ToolTip.SetToolTip(this.chkEcucSplit, Resources.TTIP_OUT_ECUC_SPLIT);
        }

        #endregion

        #region EventHandler

        private void txt_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            // Any sender that is not one of the first four boxes maps to LogsChanged, so a newly
            // wired text box needs its own branch here.
            StringSettingChangedHandler handler =
                txt == txtEcuc ? PathChanged
                : txt == txtModules ? ModulesChanged
                : txt == txtTemplates ? TemplatesChanged
                : txt == txtASR ? ASRChanged
                : LogsChanged;
            if (handler != null)
            {
                handler(this, new SettingChangedEventArgs<string>(txt.Text));
            }
        }

        private void chkEcucSplit_CheckedChanged(object sender, EventArgs e)
        {
            if (EcuCSplitChanged != null)
            {
                EcuCSplitChanged(this, new SettingChangedEventArgs<bool>(chkEcucSplit.Checked));
            }
        }

        /// <summary>
        /// A folder chosen inside the project folder is kept relative to it.
        /// </summary>
        private void btn_Click(object sender, EventArgs e)
        {
            // Mirrors the mapping in txt_TextChanged: each browse button fills the text box on its
            // own row.
            TextBox txt = sender == btnEcuc ? txtEcuc
                : sender == btnModules ? txtModules
                : sender == btnTemplates ? txtTemplates
                : sender == btnASR ? txtASR
                : txtLogs;
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            // The stored text may be relative, so it is resolved before the existence test. If the
            // folder does not exist, the dialog opens at its own default location.
            string current = Helper.ResolvePath(txt.Text);
            if (Directory.Exists(current))
            {
                fbd.SelectedPath = current;
            }
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                string prjFolder = Project.Instance.Additional.ProjectFolder;
                // Without a project folder the absolute path is stored. The assignment raises the
                // changed event for that row.
                txt.Text = string.IsNullOrEmpty(prjFolder) ? fbd.SelectedPath : Helper.MakeFolderRelative(fbd.SelectedPath, prjFolder);
            }
        }

        #endregion

        #region EvaluateValues

        /// <summary>
        /// Every folder asked for must be given and must not hold an invalid character; the
        /// folder of the generated modules is asked for only when a generator tool is set.
        /// </summary>
        protected override bool DoCheck()
        {
            // Colours and tooltips are reset first so that marks from an earlier check do not stay
            // when the value is now correct.
            SetLongIdColor(DefaultColor);
            ResetToolTips();
            bool error = false;
            bool generator = !string.IsNullOrEmpty(mToolPathCFG) || !string.IsNullOrEmpty(mToolPathGENy);

            // Each row pairs a label, which receives the error colour and tooltip, with the text
            // box whose text is checked.
            foreach (Control[] row in new Control[][] {
                new Control[] { lblEcuc, txtEcuc }, new Control[] { lblModules, txtModules }, new Control[] { lblTemplates, txtTemplates },
                new Control[] { lblASR, txtASR }, new Control[] { lblLogs, txtLogs } })
            {
                Control lbl = row[0];
                string text = row[1].Text;
                lbl.ForeColor = DefaultColor;
                // An empty modules folder is accepted when no generator is set, but a non-empty
                // one is still checked for invalid characters.
                if (!row[1].Enabled || (row[1] == txtModules && !generator && string.IsNullOrEmpty(text)))
                {
                    continue;
                }
                // The empty test comes first, so an empty folder always gets the empty-path
                // message rather than the invalid-character one.
                string msg = string.IsNullOrEmpty(text) ? Resources.TTIP_ERROR_OUT_PATH_EMPTY
                    : text.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0 ? Resources.TTIP_ERROR_FOLDER_INVALID_CHAR
                    : null;
                if (msg != null)
                {
                    SetError(lbl, msg);
                    lbl.ForeColor = ErrorColor;
                    error = true;
                }
            }
            // Every row is checked instead of stopping at the first error, so all faulty labels
            // are marked in one pass.
            return !error;
        }

        #endregion
    }
}
