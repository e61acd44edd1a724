/*
 * Settings panel where the user chooses the path of the zip file to write. The read-only text box
 * is filled only from the project file path or from a save dialog. DoCheck checks it before the
 * value is read through TargetPath.
 */
using DVProjectAssistant.SettingsPanels;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace DVProjectAssistant.SupportRequest.SettingsPanels
{
    public partial class UcSetTargetPath : UcSettingsPanel
    {
        public UcSetTargetPath()
        {
            InitializeComponent();
            Initialize();
        }

        private void Initialize()
        {
            SetSizes();
            ResetToolTips();
        }

        public string TargetPath
        {
            get { return txtPath.Text; }
        }

        /// <summary>
        /// The panel's maximum height ends at the bottom of the browse button: 62 + 23 = 85 with
        /// the designer layout.
        /// </summary>
        private void SetSizes()
        {
            MaxHeight = btnOpenDlg.Location.Y + btnOpenDlg.Height;
        }

        /// <summary>
        /// Colours the step title and the "File:" label together, so both always show the same
        /// error state.
        /// </summary>
        private void MarkWithError(bool value)
        {
            Color color = value ? ErrorColor : DefaultColor;
            SetLongIdColor(color);
            lblPath.ForeColor = color;
        }

        public override void SetFirstEditable()
        {
            btnOpenDlg.Focus();
        }

        private void ResetToolTips()
        {
            this.ToolTip.SetToolTip(this.lblPath, ToolTips.TTIP_TP_TARGET_PATH);
        }
        
        /// <summary>
        /// Suggests a default path next to the project file, with the same base name. For example,
        /// "C:\proj\demo.dvp" becomes "C:\proj\demo.zip". An empty or null path leaves the box
        /// unchanged.
        /// </summary>
        internal void SetProjectFilePath(string projectFile)
        {
            if (!string.IsNullOrEmpty(projectFile))
            {
                string directory = System.IO.Path.GetDirectoryName(projectFile);
                string projectFileName = System.IO.Path.GetFileNameWithoutExtension(projectFile);
                string zipFileName = projectFileName + ".zip";

                txtPath.Text = System.IO.Path.Combine(directory, zipFileName);
            }
        }

        private void btnOpenDlg_Click(object sender, EventArgs e)
        {
            if (sender.Equals(btnOpenDlg))
            {
                SaveFileDialog fileDialog = new SaveFileDialog();
                fileDialog.Filter = "zip files (*.zip)|*.zip";
                // Cancelling the dialog keeps the previous path.
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    txtPath.Text = fileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Clears any earlier error marking first, so a value that has been corrected no longer
        /// shows as wrong. An empty path gives the mandatory-setting error. Otherwise, the
        /// extension check ignores case, so "OUT.ZIP" passes and "out.zip.bak" fails.
        /// </summary>
        protected override bool DoCheck()
        {
            bool errorOccurred = false;

            //reset error notifications
            ToolTip.SetToolTip(this.lblPath, string.Empty);
            MarkWithError(false);

            if (string.IsNullOrEmpty(txtPath.Text))
            {
                SetError(lblPath, ToolTips.TTIP_ERROR_MANDATORY_SETTING);
                MarkWithError(true);
                errorOccurred = true;
            }
            else if(!txtPath.Text.ToLower().EndsWith(".zip"))
            {
                SetError(lblPath, ToolTips.TTIP_ERROR_PACKAGE_EXTENSION_ZIP);
                MarkWithError(true);
                errorOccurred = true;
            }

            return !errorOccurred;
        }
    }
}
