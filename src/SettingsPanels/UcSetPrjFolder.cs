/*
 * A settings panel with one text box for the project folder. Every change to the text, whether
 * typed, chosen in the folder dialog or made through the Path setter, is raised as PathChanged
 * through OnPathChanged. SetLockMode makes the folder read-only when the lock bits include the
 * project folder argument. DoCheck validates the text and shows the first failure in the error
 * colour on the label and on the step name.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DVProjectAssistant.SettingsPanels
{
    /// <summary>
    /// Usercontrol for the project folder: the folder that holds the project file and against
    /// which every relative path of the project is resolved.
    /// </summary>
    public partial class UcSetPrjFolder : UcSettingsPanel
    {
        #region Constructor

        public UcSetPrjFolder()
        {
            InitializeComponent();
            ResetToolTips();
            // With the designer's values this is 42 + 20 + 8 = 70, which is 8 pixels below the
            // text box.
            MaxHeight = txtPath.Location.Y + txtPath.Height + 8;
        }

        #endregion

        #region Events

        /// <summary>
        /// Event for signaling a change of the project folder.
        /// </summary>
        public event StringSettingChangedHandler PathChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// The project folder.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string Path
        {
            get { return txtPath.Text; }
            set
            {
                // A null value leaves the text as it is, and an equal value is not reassigned.
                if ((value != null) && (!value.Equals(txtPath.Text)))
                {
                    txtPath.Text = value;
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The event is raised through a virtual method, so a derived panel can override it to act
        /// on or suppress the notification.
        /// </summary>
        protected virtual void OnPathChanged(SettingChangedEventArgs<string> e)
        {
            if (PathChanged != null)
            {
                PathChanged(this, e);
            }
        }

        #endregion

        #region Public Methods

        public override void SetLockMode(int lockModes)
        {
            // The base lock handling runs first; the project folder controls are then locked as
            // well when their bit is set.
            base.SetLockMode(lockModes);

            // the project folder was given on the command line
            if ((lockModes & (int)Misc.Arg.PathProjectFolder) == (int)Misc.Arg.PathProjectFolder)
            {
                txtPath.ReadOnly = true;
                btnOpen.Enabled = false;
            }
        }

        public override void SetFirstEditable()
        {
            txtPath.Focus();
        }

        #endregion

        #region Private Methods

        private void ResetToolTips()
        {
            ToolTip.SetToolTip(this.btnStep, Resources.TTIP_PROJECT_FOLDER);
            ToolTip.SetToolTip(this.lblStepName, Resources.TTIP_PROJECT_FOLDER);
            ToolTip.SetToolTip(this.lblPath, Resources.TTIP_PROJECT_FOLDER);
        }

        private void MarkWithError(bool value)
        {
            Color val = value ? ErrorColor : DefaultColor;
            SetLongIdColor(val);
            lblPath.ForeColor = val;
        }

        #endregion

        #region EventHandler

        private void txtPath_TextChanged(object sender, EventArgs e)
        {
            OnPathChanged(new SettingChangedEventArgs<string>(txtPath.Text));
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            // The text is used without resolving it; a relative entry is tested against the
            // process's current directory.
            if (Directory.Exists(txtPath.Text))
            {
                fbd.SelectedPath = txtPath.Text;
            }
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                // The dialog returns an absolute path, so a chosen folder always passes the rooted
                // test in DoCheck.
                txtPath.Text = fbd.SelectedPath;
            }
        }

        #endregion

        #region EvaluateValues

        /// <summary>
        /// The folder must be given as an absolute path without invalid characters; a new project
        /// must not go into a folder that already holds a project file.
        /// </summary>
        protected override bool DoCheck()
        {
            // Earlier error marks are cleared first so that a corrected folder shows normal again.
            MarkWithError(false);
            ResetToolTips();

            string path = txtPath.Text;
            string error = null;
            // The checks run in order and the first failure wins, so only one message is shown.
            // Example: "prj" is rejected as not absolute. An absolute folder that already holds a
            // file with the project extension is rejected only in the three create modes.
            if (string.IsNullOrEmpty(path))
            {
                error = Resources.TTIP_ERROR_PRJ_FOLDER_PATH;
            }
            else if (path.IndexOfAny(System.IO.Path.GetInvalidPathChars()) >= 0)
            {
                error = Resources.TTIP_ERROR_FOLDER_INVALID_CHAR;
            }
            else if (!System.IO.Path.IsPathRooted(path))
            {
                error = Resources.TTIP_ERROR_PRJ_FOLDER_NOT_ABSOLUT;
            }
            else if ((OpMode == OperationMode.Create || OpMode == OperationMode.CreateOutOfExisting || OpMode == OperationMode.CreateOutOfExisting_FlexRayFBL)
                && Directory.Exists(path)
                && Directory.GetFiles(path, "*." + Properties.Resources.PRJ_FILE_EXTENSION).Length > 0)
            {
                error = Resources.TTIP_ERROR_PRJ_FOLDER_CONTAINS_ALREADY_PROJECT;
            }

            if (error != null)
            {
                SetError(lblPath, error);
                MarkWithError(true);
                return false;
            }
            return true;
        }

        #endregion
    }
}
