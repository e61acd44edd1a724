/*
 * Shows a grid where column 0 lists files and each further column is a check-box column for one
 * identity, with a tick linking that file to that identity. The grid is filled either from an
 * input file handler or from the shared LegacyModel singleton. When filled from the model, one row
 * is built for each file linked to any identity, and boxes are ticked from each identity's file
 * list. On OK the grid is written back into the singleton after a reset, and the dialog closes
 * with an OK result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Forms.MultiConfig.LegacyModel;

namespace DVProjectAssistant.Forms.MultiConfig
{
    public class FrmIdentityToLegacyFiles : Form
    {
        public FrmIdentityToLegacyFiles()
        {
            mInputFiles = new List<string>();
            InitializeComponent();
        }

        protected void btn_Clicked(object sender, EventArgs e)
        {
            // All four buttons' Click events are wired to this handler, so it tells them apart by
            // comparing the sender.
            if (sender.Equals(btnAddID))
                FrmHelper.AddNewIdToGrid(grdIDs);
            else if (sender.Equals(btnRemID))
                FrmHelper.RemoveIdFromGrid(grdIDs);
            else if (sender.Equals(btnOK))
            {
                // The model is rebuilt before Close so the singleton already holds the grid's
                // ticks when the dialog returns OK.
                DumpIdentitiesToModel();

                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
            }
            else if (sender.Equals(btnCancel))
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void grdIDs_SelectionChanged(object sender, System.EventArgs e)
        {
            // Removal is allowed only if a cell is selected and none of the selected cells is in
            // the file column. MultiSelect is off, so at most one cell is checked.
            bool btnRemIDState = (grdIDs.SelectedCells.Count > 0);

            foreach (DataGridViewCell cell in grdIDs.SelectedCells)
            {
                if (cell.ColumnIndex == 0)
                {
                    btnRemIDState = false;
                    break;       // may be too many cells
                }
            }

            btnRemID.Enabled = btnRemIDState;
        }

        private void DumpIdentitiesToModel()
        {
            // The model is reset before rebuilding so its identities come from the grid's current
            // columns.
            LegacyModel.LegacyModel.Instance.Reset();
            DataGridViewColumnCollection coll = grdIDs.Columns;
            DataGridViewRowCollection rows = grdIDs.Rows;

            // Each identity column's header text becomes the identity name; for example, columns
            // Files, A and B give identities A and B.
            for (int ic = 1; ic < coll.Count; ic++)     // colum 0: full pathname
            {
                // create the ID
                LegacyIdentity id = LegacyModel.LegacyModel.Instance.AddIdentity(coll[ic].HeaderText);
                for (int ir = 0; ir < rows.Count; ir++)
                {
                    DataGridViewCell cell = rows[ir].Cells[ic];
                    if (cell is DataGridViewCheckBoxCell)
                    {
                        DataGridViewCheckBoxCell cellCheck = (DataGridViewCheckBoxCell)cell;
                        // A cell that was never ticked may hold null, so null and non-bool values
                        // count as unticked.
                        if ((cellCheck.Value != null) && (cellCheck.Value is bool))
                        {
                            bool bVal = (bool)cellCheck.Value;
                            if (bVal)
                            {
                                // it's ticked; is the first column a string type?
                                if (rows[ir].Cells[0].Tag is string)
                                    id.AddFile((string)rows[ir].Cells[0].Tag);
                            }
                        }
                    }
                }
            }
        }

        public void SetInputFileHandler(InputFileHandler inputFileHandler)
        {
            FrmHelper.AddInputFilesToGrid(grdIDs, inputFileHandler, true, mInputFiles, true, false);
        }

        public void SetInputFromLegacyModel()
        {
            List<string> recentlyAdded = new List<string>();
            LegacyIdentity[] ids = LegacyModel.LegacyModel.Instance.Identities;

            // first add all columns for the identies
            foreach (LegacyIdentity id in ids)
            {
                // Columns are created before rows so each added row gets a cell for every
                // identity.
                FrmHelper.CreateCheckBoxColumnForID(grdIDs, id.IdentityName);
            }

            // then go through files and create rows
            string[] files = LegacyModel.LegacyModel.Instance.GetAllLegacyFilesConnectedToAnIdentity();

            Dictionary<string, DataGridViewRow> rowsAssigned = new Dictionary<string, DataGridViewRow>();

            // add files as rows
            foreach (string file in files)
            {
                DataGridViewRow row = FrmHelper.AddRow(grdIDs, file, true, recentlyAdded);
                // Dictionary.Add throws if the same file appears twice in the list.
                rowsAssigned.Add(file, row);
            }

            foreach (LegacyIdentity id in ids)
            {
                string[] assignedFiles = id.Files;

                foreach (string file in assignedFiles)
                {
                    // The indexer throws KeyNotFoundException if an identity lists a file that is
                    // missing from the full file list.
                    DataGridViewRow row = rowsAssigned[file];

                    // The cell is looked up by the column whose name equals the identity name.
                    DataGridViewCell idCell = row.Cells[id.IdentityName];
                    if (idCell is DataGridViewCheckBoxCell)
                        ((DataGridViewCheckBoxCell)idCell).Value = true;
                }
            }
        }

        public void AddAdditionFilesFromInputFileHandler(InputFileHandler inputFileHandler)
        {
            FrmHelper.AddInputFilesToGrid(grdIDs, inputFileHandler, true, mInputFiles, true, false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private IContainer components;
        private Button btnOK;
        private Button btnCancel;
        private Button btnRemID;
        private Button btnAddID;
        private ImageList imgsMisc;
        private DataGridView grdIDs;
        private DataGridViewTextBoxColumn colFiles;
        /// <summary>
        /// This list is created in the constructor and passed to every AddInputFilesToGrid call, so
        /// it is shared across calls.
        /// </summary>
        private List<string> mInputFiles;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmIdentityToLegacyFiles));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRemID = new System.Windows.Forms.Button();
            this.imgsMisc = new System.Windows.Forms.ImageList(this.components);
            this.btnAddID = new System.Windows.Forms.Button();
            this.grdIDs = new System.Windows.Forms.DataGridView();
            this.colFiles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.grdIDs)).BeginInit();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(410, 215);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(491, 215);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // btnRemID
            // 
            this.btnRemID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemID.Enabled = false;
            this.btnRemID.ImageIndex = 1;
            this.btnRemID.ImageList = this.imgsMisc;
            this.btnRemID.Location = new System.Drawing.Point(536, 41);
            this.btnRemID.Name = "btnRemID";
            this.btnRemID.Size = new System.Drawing.Size(30, 23);
            this.btnRemID.TabIndex = 36;
            this.btnRemID.UseVisualStyleBackColor = true;
            this.btnRemID.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // imgsMisc
            // 
            this.imgsMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsMisc.ImageStream")));
            this.imgsMisc.TransparentColor = System.Drawing.Color.Transparent;
            this.imgsMisc.Images.SetKeyName(0, "signPlus.png");
            this.imgsMisc.Images.SetKeyName(1, "signMinus.png");
            // 
            // btnAddID
            // 
            this.btnAddID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddID.ImageIndex = 0;
            this.btnAddID.ImageList = this.imgsMisc;
            this.btnAddID.Location = new System.Drawing.Point(536, 12);
            this.btnAddID.Name = "btnAddID";
            this.btnAddID.Size = new System.Drawing.Size(30, 23);
            this.btnAddID.TabIndex = 35;
            this.btnAddID.UseVisualStyleBackColor = true;
            this.btnAddID.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // grdIDs
            // 
            this.grdIDs.AllowUserToAddRows = false;
            this.grdIDs.AllowUserToDeleteRows = false;
            this.grdIDs.AllowUserToResizeRows = false;
            this.grdIDs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.grdIDs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdIDs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFiles});
            this.grdIDs.Location = new System.Drawing.Point(12, 12);
            this.grdIDs.MultiSelect = false;
            this.grdIDs.Name = "grdIDs";
            this.grdIDs.RowHeadersVisible = false;
            this.grdIDs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdIDs.Size = new System.Drawing.Size(518, 197);
            this.grdIDs.TabIndex = 37;
            this.grdIDs.SelectionChanged += new System.EventHandler(this.grdIDs_SelectionChanged);
            // 
            // colFiles
            // 
            this.colFiles.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.DisplayedCells;
            this.colFiles.HeaderText = "Files";
            this.colFiles.Name = "colFiles";
            this.colFiles.ReadOnly = true;
            this.colFiles.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFiles.Width = 34;
            // 
            // FrmIdentityToLegacyFiles
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(578, 250);
            this.Controls.Add(this.grdIDs);
            this.Controls.Add(this.btnRemID);
            this.Controls.Add(this.btnAddID);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmIdentityToLegacyFiles";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Assignment of Identities to Legacy Files";
            ((System.ComponentModel.ISupportInitialize)(this.grdIDs)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
