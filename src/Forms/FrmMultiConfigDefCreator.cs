/*
 * Lets the user assign identities in UcSetIdentities, then runs generation through a progress
 * dialog. The file that generation produced is copied to the path in the text box. That path
 * starts as the project name plus .imc under the ECUC folder, and can be changed with a save
 * dialog. Input arrives through SetInputFileHandler or LoadInputFromModel.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Forms.MultiConfig;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Creates the multi-configuration definition file (*.imc): the identities are assigned to
    /// the clusters of the input files in the identities panel, then their extracts and the file
    /// are generated and the file is saved where the user says.
    /// </summary>
    public class FrmMultiConfigDefCreator : Form
    {
        /// <summary>
        /// Handed to the progress dialog together with the generation method.
        /// </summary>
        private readonly string mSipPath;
        /// <summary>
        /// Set only after a successful copy, so it stays null when the form is cancelled or
        /// generation gives no file.
        /// </summary>
        private string mDefFilePath;

        private UcSetIdentities ucSetIdentities;
        private Label lblFile;
        private TextBox txtFile;
        private Button btnFile;
        private Button btnOK;
        private Button btnCancel;

        public FrmMultiConfigDefCreator(string sipPath)
        {
            mSipPath = sipPath;
            InitializeComponent();
            ucSetIdentities.Elapse();
            IDataModel prj = Project.Instance;
            // A null ECUC folder counts as empty, e.g. name Demo gives just "Demo.imc" before
            // ResolvePath.
            txtFile.Text = Helper.ResolvePath(Path.Combine(prj.Folders.ECUC ?? string.Empty, prj.General.Name + ".imc"));
        }

        /// <summary>
        /// The saved definition file, after OK.
        /// </summary>
        public string DefFilePath
        {
            get { return mDefFilePath; }
        }

        public void LoadInputFromModel(MultiConfig.LegacyModel.LegacyModel model)
        {
            ucSetIdentities.LoadFromLegacyModel(model);
        }

        internal void SetInputFileHandler(InputFileHandler inputFileHandler)
        {
            // The window starts without identities: the files of a window opened before go.
            MultiConfig.Model.Model.Instance.Reset();
            ucSetIdentities.SetInputFileHandler(inputFileHandler);
        }

        private void btnFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = Properties.Resources.DLG_FILTER_IMC;
            sfd.FileName = txtFile.Text;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = sfd.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // GenerateExtracts is passed as a delegate, so generation runs under the progress
            // dialog; the form stays open if the dialog isn't OK or left no file.
            FrmProgressMultiConfigDefGeneration progress = new FrmProgressMultiConfigDefGeneration(ucSetIdentities.GenerateExtracts, mSipPath);
            if (progress.ShowDialog() == DialogResult.OK && File.Exists(progress.DefFilePath))
            {
                // Creates the target folder first, since File.Copy fails on a missing folder;
                // overwrite is true, so an existing file is replaced.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(txtFile.Text)));
                File.Copy(progress.DefFilePath, txtFile.Text, true);
                mDefFilePath = txtFile.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucSetIdentities = new DVProjectAssistant.Forms.MultiConfig.UcSetIdentities();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnFile = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // ucSetIdentities
            // 
            this.ucSetIdentities.Location = new System.Drawing.Point(3, 3);
            this.ucSetIdentities.Name = "ucSetIdentities";
            this.ucSetIdentities.Size = new System.Drawing.Size(534, 218);
            this.ucSetIdentities.StepLongId = "Identities";
            this.ucSetIdentities.StepShortId = 1;
            // 
            // lblFile
            // 
            this.lblFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(12, 263);
            this.lblFile.Name = "lblFile";
            this.lblFile.Text = "Definition file:";
            // 
            // txtFile
            // 
            this.txtFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtFile.Location = new System.Drawing.Point(100, 260);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(384, 20);
            this.txtFile.TabIndex = 1;
            // 
            // btnFile
            // 
            this.btnFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnFile.Location = new System.Drawing.Point(490, 258);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(30, 23);
            this.btnFile.TabIndex = 2;
            this.btnFile.Text = "...";
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(364, 295);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "Generate";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(445, 295);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            // 
            // FrmMultiConfigDefCreator
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(540, 330);
            this.Controls.Add(this.ucSetIdentities);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Name = "FrmMultiConfigDefCreator";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Multi Configuration Definition";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
