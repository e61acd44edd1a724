/*
 * A dialog where the user picks one master ECU extract from the input files, ticks the extracts to
 * merge into it, and chooses where the multi-ECU definition file goes. SetInputFileHandler fills
 * both lists with the same files, all ticked, and selects the first one as master. Choosing a
 * master unticks it in the merge list. OK is enabled only while a master is selected and a target
 * path is typed. On OK, the ticked files other than the master go to MECU_FileCreator, the path is
 * kept in DefFilePath and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Builds a multi-ECU definition file (*.mecu) from the ECU extracts of the input files: one
    /// master extract and the merging extracts, in the order they are listed.
    /// </summary>
    public class FrmMultiECUDef : Form
    {
        private string mDefFilePath;

        private Label lblMaster;
        private ComboBox cmbMaster;
        private Label lblMerging;
        private CheckedListBox lstMerging;
        private Label lblFile;
        private TextBox txtFile;
        private Button btnFile;
        private Button btnOK;
        private Button btnCancel;

        public FrmMultiECUDef()
        {
            InitializeComponent();
            IDataModel prj = Project.Instance;
            // The default target is the ECUC folder joined with the project name plus a resource
            // suffix. When there is no ECUC folder, only that file name is passed to
            // Helper.ResolvePath.
            txtFile.Text = Helper.ResolvePath(Path.Combine(prj.Folders.ECUC ?? string.Empty, prj.General.Name + Properties.Resources.DEF_PATH_MECU_P3));
        }

        /// <summary>
        /// The written definition file, after OK.
        /// </summary>
        public string DefFilePath
        {
            get { return mDefFilePath; }
        }

        /// <summary>
        /// Offers the ECU extracts of the input files; the first is the master until another is
        /// chosen.
        /// </summary>
        internal void SetInputFileHandler(InputFileHandler inputFileHandler)
        {
            cmbMaster.Items.Clear();
            lstMerging.Items.Clear();
            foreach (string file in inputFileHandler.ECUExFiles)
            {
                cmbMaster.Items.Add(file);
                lstMerging.Items.Add(file, true);
            }
            if (cmbMaster.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which unticks the first file in
                // the merge list and rechecks OK.
                cmbMaster.SelectedIndex = 0;
            }
            CheckOK();
        }

        private void CheckOK()
        {
            btnOK.Enabled = cmbMaster.SelectedItem != null && txtFile.Text.Length > 0;
        }

        private void cmbMaster_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The master is never merged into itself.
            for (int i = 0; i < lstMerging.Items.Count; i++)
            {
                if (lstMerging.Items[i].Equals(cmbMaster.SelectedItem))
                    lstMerging.SetItemChecked(i, false);
            }
            CheckOK();
        }

        private void txtFile_TextChanged(object sender, EventArgs e)
        {
            CheckOK();
        }

        private void btnFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = Properties.Resources.DLG_FILTER_MECU;
            sfd.FileName = txtFile.Text;
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                txtFile.Text = sfd.FileName;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            string master = (string)cmbMaster.SelectedItem;
            List<string> merging = new List<string>();
            foreach (string file in lstMerging.CheckedItems)
            {
                // Checked again here because the user can tick the master again after choosing it.
                if (!file.Equals(master))
                    merging.Add(file);
            }
            MECU_FileCreator.FilesToMecu(merging.ToArray(), master, txtFile.Text);
            // Set only after FilesToMecu returns, so after Cancel DefFilePath stays null.
            mDefFilePath = txtFile.Text;
            DialogResult = DialogResult.OK;
            Close();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblMaster = new System.Windows.Forms.Label();
            this.cmbMaster = new System.Windows.Forms.ComboBox();
            this.lblMerging = new System.Windows.Forms.Label();
            this.lstMerging = new System.Windows.Forms.CheckedListBox();
            this.lblFile = new System.Windows.Forms.Label();
            this.txtFile = new System.Windows.Forms.TextBox();
            this.btnFile = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMaster
            // 
            this.lblMaster.AutoSize = true;
            this.lblMaster.Location = new System.Drawing.Point(12, 15);
            this.lblMaster.Name = "lblMaster";
            this.lblMaster.Text = "Master extract:";
            // 
            // cmbMaster
            // 
            this.cmbMaster.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMaster.Location = new System.Drawing.Point(120, 12);
            this.cmbMaster.Name = "cmbMaster";
            this.cmbMaster.Size = new System.Drawing.Size(400, 21);
            this.cmbMaster.TabIndex = 0;
            this.cmbMaster.SelectedIndexChanged += new System.EventHandler(this.cmbMaster_SelectedIndexChanged);
            // 
            // lblMerging
            // 
            this.lblMerging.AutoSize = true;
            this.lblMerging.Location = new System.Drawing.Point(12, 45);
            this.lblMerging.Name = "lblMerging";
            this.lblMerging.Text = "Merging extracts:";
            // 
            // lstMerging
            // 
            this.lstMerging.CheckOnClick = true;
            this.lstMerging.Location = new System.Drawing.Point(120, 45);
            this.lstMerging.Name = "lstMerging";
            this.lstMerging.Size = new System.Drawing.Size(400, 124);
            this.lstMerging.TabIndex = 1;
            // 
            // lblFile
            // 
            this.lblFile.AutoSize = true;
            this.lblFile.Location = new System.Drawing.Point(12, 183);
            this.lblFile.Name = "lblFile";
            this.lblFile.Text = "Definition file:";
            // 
            // txtFile
            // 
            this.txtFile.Location = new System.Drawing.Point(120, 180);
            this.txtFile.Name = "txtFile";
            this.txtFile.Size = new System.Drawing.Size(364, 20);
            this.txtFile.TabIndex = 2;
            this.txtFile.TextChanged += new System.EventHandler(this.txtFile_TextChanged);
            // 
            // btnFile
            // 
            this.btnFile.Location = new System.Drawing.Point(490, 178);
            this.btnFile.Name = "btnFile";
            this.btnFile.Size = new System.Drawing.Size(30, 23);
            this.btnFile.TabIndex = 3;
            this.btnFile.Text = "...";
            this.btnFile.Click += new System.EventHandler(this.btnFile_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(364, 215);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(445, 215);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            // 
            // FrmMultiECUDef
            // 
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(532, 250);
            this.Controls.Add(this.lblMaster);
            this.Controls.Add(this.cmbMaster);
            this.Controls.Add(this.lblMerging);
            this.Controls.Add(this.lstMerging);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.txtFile);
            this.Controls.Add(this.btnFile);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmMultiECUDef";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Multi ECU Definition";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
