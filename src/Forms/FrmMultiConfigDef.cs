/*
 * Lets the user assign input files to IDs and turns those assignments into a multi configuration
 * definition file. The grid works as a matrix. Column 0 lists file names, and each further column
 * is an ID, named by its header, whose checkbox cells mark which files belong to it. Callers pass
 * the ECU instance, SIP path and input file handler before showing the form, and the handler fills
 * the grid rows. Generate collects one identity per ID column, shows the legacy generation dialog,
 * then writes the definition file to the temp folder and shows its path. Apply copies that path
 * into DefFilePath and closes with OK. Adding or removing an ID clears the path, which disables
 * Apply.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    //******************************
    //*** FrmMultiConfigDef ***
    //******************************
    /// <summary>
    /// Form to create multi configuration definition file.
    /// </summary>
    public class FrmMultiConfigDef : Form
    {
        #region Private members.

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPathDefFile;
        private System.Windows.Forms.Button btnAddID;
        private System.Windows.Forms.Label lblConfigureIDs;
        private System.Windows.Forms.Button btnGenEdit;
        private System.Windows.Forms.ImageList imgsMisc;
        private System.Windows.Forms.DataGridView grdIDs;
        private System.Windows.Forms.Button btnRemID;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFiles;

        /// <summary>
        /// Holds the result path, written by the DefFilePath setter or by Apply and read by the
        /// DefFilePath getter.
        /// </summary>
        private string mDefFilePath;
        private List<string> mIDs;
        private string mEcuInst;
        private InputFileHandler mInputFileHandler;
        /// <summary>
        /// When true, GetFiles returns grid file names as written; when false it maps each name
        /// back to a full path from mInputFiles.
        /// </summary>
        private bool mContainsDuplicateFiles = false;
        /// <summary>
        /// Forwarded to the legacy generation dialog and to the DBC conversion tool in GetExtract.
        /// </summary>
        private string mSIPPath;
        /// <summary>
        /// Passed to FrmHelper.AddInputFilesToGrid in SetInputFileHandler; GetFiles compares grid
        /// names with the file names of its entries.
        /// </summary>
        private List<string> mInputFiles;
        /// <summary>
        /// Given to the constructor and forwarded to both the legacy dialog and the DBC conversion
        /// tool.
        /// </summary>
        private string mLegacyASRVersion;

        #endregion

        #region Protected methods.
        /// <summary>
        /// Clean up resources being used.
        /// </summary>
        /// <param name="disposing">True to dispose managed resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Windows Form Designer generated code.

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMultiConfigDef));
            this.btnApply = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblPath = new System.Windows.Forms.Label();
            this.txtPathDefFile = new System.Windows.Forms.TextBox();
            this.btnAddID = new System.Windows.Forms.Button();
            this.imgsMisc = new System.Windows.Forms.ImageList(this.components);
            this.lblConfigureIDs = new System.Windows.Forms.Label();
            this.btnGenEdit = new System.Windows.Forms.Button();
            this.grdIDs = new System.Windows.Forms.DataGridView();
            this.colFiles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnRemID = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.grdIDs)).BeginInit();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Enabled = false;
            this.btnApply.Location = new System.Drawing.Point(291, 180);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 31;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(453, 180);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 30;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // lblPath
            // 
            this.lblPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(12, 157);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(105, 13);
            this.lblPath.TabIndex = 29;
            this.lblPath.Text = "Path to definition file:";
            // 
            // txtPathDefFile
            // 
            this.txtPathDefFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPathDefFile.Location = new System.Drawing.Point(123, 154);
            this.txtPathDefFile.Name = "txtPathDefFile";
            this.txtPathDefFile.ReadOnly = true;
            this.txtPathDefFile.Size = new System.Drawing.Size(405, 20);
            this.txtPathDefFile.TabIndex = 28;
            // 
            // btnAddID
            // 
            this.btnAddID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddID.ImageIndex = 0;
            this.btnAddID.ImageList = this.imgsMisc;
            this.btnAddID.Location = new System.Drawing.Point(534, 12);
            this.btnAddID.Name = "btnAddID";
            this.btnAddID.Size = new System.Drawing.Size(30, 23);
            this.btnAddID.TabIndex = 27;
            this.btnAddID.UseVisualStyleBackColor = true;
            this.btnAddID.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // imgsMisc
            // 
            this.imgsMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsMisc.ImageStream")));
            this.imgsMisc.TransparentColor = System.Drawing.Color.Transparent;
            this.imgsMisc.Images.SetKeyName(0, "signPlus.png");
            this.imgsMisc.Images.SetKeyName(1, "signMinus.png");
            // 
            // lblConfigureIDs
            // 
            this.lblConfigureIDs.AutoSize = true;
            this.lblConfigureIDs.Location = new System.Drawing.Point(43, 12);
            this.lblConfigureIDs.Name = "lblConfigureIDs";
            this.lblConfigureIDs.Size = new System.Drawing.Size(74, 13);
            this.lblConfigureIDs.TabIndex = 26;
            this.lblConfigureIDs.Text = "Configure IDs:";
            // 
            // btnGenEdit
            // 
            this.btnGenEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGenEdit.Enabled = false;
            this.btnGenEdit.Location = new System.Drawing.Point(372, 180);
            this.btnGenEdit.Name = "btnGenEdit";
            this.btnGenEdit.Size = new System.Drawing.Size(75, 23);
            this.btnGenEdit.TabIndex = 32;
            this.btnGenEdit.Text = "Generate";
            this.btnGenEdit.UseVisualStyleBackColor = true;
            this.btnGenEdit.Click += new System.EventHandler(this.btn_Clicked);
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
            this.grdIDs.Location = new System.Drawing.Point(123, 12);
            this.grdIDs.MultiSelect = false;
            this.grdIDs.Name = "grdIDs";
            this.grdIDs.RowHeadersVisible = false;
            this.grdIDs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdIDs.Size = new System.Drawing.Size(405, 136);
            this.grdIDs.TabIndex = 33;
            this.grdIDs.CurrentCellDirtyStateChanged += new System.EventHandler(this.grdIDs_CurrentCellDirtyStateChanged);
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
            // btnRemID
            // 
            this.btnRemID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemID.Enabled = false;
            this.btnRemID.ImageIndex = 1;
            this.btnRemID.ImageList = this.imgsMisc;
            this.btnRemID.Location = new System.Drawing.Point(534, 41);
            this.btnRemID.Name = "btnRemID";
            this.btnRemID.Size = new System.Drawing.Size(30, 23);
            this.btnRemID.TabIndex = 34;
            this.btnRemID.UseVisualStyleBackColor = true;
            this.btnRemID.Click += new System.EventHandler(this.btn_Clicked);
            // 
            // FrmMultiConfigDef
            // 
            this.AcceptButton = this.btnApply;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(576, 215);
            this.Controls.Add(this.btnRemID);
            this.Controls.Add(this.grdIDs);
            this.Controls.Add(this.btnGenEdit);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.txtPathDefFile);
            this.Controls.Add(this.btnAddID);
            this.Controls.Add(this.lblConfigureIDs);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(584, 223);
            this.Name = "FrmMultiConfigDef";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Create Multi Configuration Definition File";
            ((System.ComponentModel.ISupportInitialize)(this.grdIDs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Public methods.
        /// <summary>
        /// Constructor.
        /// </summary>
        public FrmMultiConfigDef(string legacyASRVersion)
        {
            InitializeComponent();
            mLegacyASRVersion = legacyASRVersion;
            // The lists must exist before SetInputFileHandler passes mInputFiles to the grid
            // helper.
            mIDs = new List<string>();
            mInputFiles = new List<string>();
        }
        #endregion


        #region Public properties.
        /// <summary>
        /// Get/Set path to definition file.
        /// </summary>
        public string DefFilePath
        {
            get { return mDefFilePath; }
            set
            {
                // Null is ignored. A value equal to the current text box text is also ignored, so
                // after Generate shows a path, setting that same path leaves mDefFilePath
                // unchanged until Apply copies it.
                if (null != value && !value.Equals(txtPathDefFile.Text))
                {
                    mDefFilePath = value;
                    txtPathDefFile.Text = value;
                }
            }
        }
        #endregion

        #region Event handling.
        /// <summary>
        /// Event handler for click on all buttons on form.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data.</param>
        private void btn_Clicked(object sender, EventArgs e)
        {
            // One handler serves all five buttons and dispatches on the sender; every branch falls
            // through to CheckApply.
            if (sender.Equals(this.btnAddID))
            {
                FrmHelper.AddNewIdToGrid(grdIDs);
                // The set of ID columns changed, so a previously generated file no longer matches
                // the grid; clearing the path makes CheckApply disable Apply.
                ResetGeneratedFile();
                CheckGenEdit();
            }
            else if (sender.Equals(this.btnRemID))
            {
                FrmHelper.RemoveIdFromGrid(grdIDs);
                ResetGeneratedFile();
                CheckGenEdit();
            }
            else if (sender.Equals(this.btnApply))
            {
                // The path is taken from the text box because Generate writes it there without
                // going through DefFilePath.
                mDefFilePath = txtPathDefFile.Text;
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.Close();
            }
            else if (sender.Equals(this.btnCancel))
            {
                // Setting DialogResult on a modally shown form closes it, so no Close call is
                // needed here.
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            else if (sender.Equals(this.btnGenEdit))
            {
                List<IMC_FileCreator.Imc_Identity> identities = new List<IMC_FileCreator.Imc_Identity>();
                // Starts at 1 to skip the file column. An ID column with an empty header or no
                // ticked files adds no identity; for example, ID "A" with nothing ticked is left
                // out.
                for (int i = 1; i < this.grdIDs.Columns.Count; i++)
                {
                    string id = GetID(this.grdIDs.Columns[i]);
                    string[] files = GetFiles(this.grdIDs.Columns[i]);

                    if (! string.IsNullOrEmpty(id) && files.Length > 0)
                    {
                        identities.Add(new IMC_FileCreator.Imc_Identity(id, files));
                    }
                }

                // The legacy dialog runs modally before the definition file is written, and its
                // result is not checked.
                FrmMultiConfigGenLegacy frmLegacy = new FrmMultiConfigGenLegacy(identities.ToArray(), mSIPPath, mEcuInst, mLegacyASRVersion);
                frmLegacy.ShowDialog();


                // The fixed name in the temp folder means each Generate overwrites the file from
                // the previous one.
                string definitionPath = Path.Combine(Path.GetTempPath(), "PA_Created.imc");
                IMC_FileCreator.CreateFromIdentities(identities.ToArray(), definitionPath);
                this.txtPathDefFile.Text = definitionPath;
            }
        
            CheckApply();
        }
        /// <summary>
        /// Event handler for selection changed on the grid.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data.</param>
        private void grdIDs_SelectionChanged(object sender, EventArgs e)
        {
            // Remove is enabled only when at least one cell is selected and none of the selected
            // cells is in the file column, so the file column itself can never be removed.
            bool enable = (0 < this.grdIDs.SelectedCells.Count) ? true : false;
            foreach (DataGridViewCell cell in this.grdIDs.SelectedCells)
            {
                if (0 == cell.ColumnIndex)
                {
                    enable = false;
                    break;
                }
            }
            this.btnRemID.Enabled = enable;
        }


        /// <summary>
        /// Event handler for change in the grid.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">Event data.</param>
        private void grdIDs_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Fires as soon as a checkbox is toggled, before the value is committed. Committing
            // right away lets the new value be seen at once. The commit only happens when the row
            // has a file name.
            if (this.grdIDs.IsCurrentCellDirty)
            {
                DataGridViewCell cellCurrent = this.grdIDs.CurrentCell;
                DataGridViewRow rowCurrent = this.grdIDs.Rows[cellCurrent.RowIndex];
                DataGridViewTextBoxCell fileCell = rowCurrent.Cells[0] as DataGridViewTextBoxCell;
                if (null != fileCell && null != fileCell.Value)
                {
                    // Check if it is a Arxml file, only allow one of each type in a ID-column.
                    if (Path.GetExtension((string)fileCell.Value).ToLower().EndsWith(".arxml"))
                    {
                        // Only ID columns hold checkboxes; the file column is text, so edits there
                        // skip the ARXML rule.
                        DataGridViewCheckBoxColumn currentColumnCheckBoxCol = this.grdIDs.Columns[cellCurrent.ColumnIndex] as DataGridViewCheckBoxColumn;
                        if (null != currentColumnCheckBoxCol)
                        {
                            // Every committed tick on an ARXML row in this column is cleared
                            // before the new edit is committed.
                            foreach (DataGridViewRow row in this.grdIDs.Rows)
                            {
                                DataGridViewTextBoxCell rowFileCell = row.Cells[0] as DataGridViewTextBoxCell;
                                bool rowIsArxml = null != rowFileCell && null != rowFileCell.Value && Path.GetExtension((string)rowFileCell.Value).ToLower().EndsWith(".arxml");
                                // The cell being edited still holds its old committed value here.
                                // The CommitEdit below then applies the new tick, so it is the
                                // only ARXML tick left in the column.
                                if (rowIsArxml && null != row.Cells[cellCurrent.ColumnIndex].Value && (bool)row.Cells[cellCurrent.ColumnIndex].Value)
                                {
                                    row.Cells[cellCurrent.ColumnIndex].Value = false;
                                }
                            }
                        }
                    }
                    // Now commit the change
                    this.grdIDs.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
            }
        }
        #endregion

        #region Private methods.
        private string GetID(DataGridViewColumn col)
        {
            // An ID is exactly the column header text, with no trimming or checks.
            return col.HeaderText;
        }
        private string[] GetFiles(DataGridViewColumn col)
        {
            // Cells are read by the column's DisplayIndex, not its Index.
            int columnDisplayIndex = col.DisplayIndex;
            List<string> result = new List<string>();
            foreach (DataGridViewRow row in this.grdIDs.Rows)
            {
                DataGridViewCheckBoxCell cellIsIncluded = row.Cells[columnDisplayIndex] as DataGridViewCheckBoxCell;
                // Rows with an unset or unticked cell are skipped.
                if (null != cellIsIncluded && null != cellIsIncluded.Value && (bool)cellIsIncluded.Value)
                {
                    DataGridViewTextBoxCell cellFile = row.Cells[0] as DataGridViewTextBoxCell;
                    if (null != cellFile && null != cellFile.Value)
                    {
                        // Is it a file or just generated information from IDs.
                        if (this.mContainsDuplicateFiles)
                        {
                            result.Add((string)cellFile.Value);
                        }
                        else
                        {
                            // Matching is case-insensitive on the file name alone. For example,
                            // grid name "a.arxml" matches input "C:\x\A.ARXML", and the full path
                            // is added. The first match wins, and a name with no match adds
                            // nothing.
                            foreach (string input in this.mInputFiles)
                            {
                                string inputLower = Path.GetFileName(input).ToLower();
                                if (((string)cellFile.Value).ToLower().Equals(inputLower))
                                {
                                    result.Add(input);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return result.ToArray();
        }

        internal void SetECUInstance(string ecuInst)
        {
            this.mEcuInst = ecuInst;
        }

        internal void SetSIPPath(string sipPath)
        {
            this.mSIPPath = sipPath;
        }

        internal void SetInputFileHandler(InputFileHandler ifh)
        {
            this.mInputFileHandler = ifh;
            // Fills the grid rows from the handler, so this must be called after construction and
            // before the form is used.
            FrmHelper.AddInputFilesToGrid(grdIDs, this.mInputFileHandler, false, this.mInputFiles, true, true);
        }

        /// <summary>
        /// Converts one legacy file with the DBC2SysDescr tool and returns the first file in the
        /// tool's temporary directory whose name ends in "_&lt;ecuInst&gt;.arxml", ignoring case.
        /// If none matches, it returns an empty string.
        /// </summary>
        private string GetExtract(string legacyFile, string ecuInst)
        {
            string result = string.Empty;

            // Create tools DBC2SysDescr
            ToolDBC2SysDescr dbc2SysDescr = new ToolDBC2SysDescr(mSIPPath);
            // For example, ecuInst "Ecu1" gives the filter "_ecu1.arxml".
            string lowerFilter = "_" + ecuInst + ".arxml";
            lowerFilter = lowerFilter.ToLower();
            dbc2SysDescr.Call(new string[] { legacyFile }, null, true, mLegacyASRVersion);
            string temporaryDirectory = dbc2SysDescr.TemporaryDirectory;

            // Get "Correct" extract
            string[] arxmlFiles = Directory.GetFiles(temporaryDirectory);
            foreach (string arxmlFile in arxmlFiles)
            {
                if (arxmlFile.ToLower().EndsWith(lowerFilter))
                {
                    return arxmlFile;
                }
            }
            return result;
        }

        private void CheckApply()
        {
            // Apply is enabled exactly when a definition path is shown; this runs after every
            // button click.
            this.btnApply.Enabled = !string.IsNullOrEmpty(this.txtPathDefFile.Text);
        }
        private void CheckGenEdit()
        {
            // Generate needs at least one ID column besides the file column at index 0.
            this.btnGenEdit.Enabled = this.grdIDs.Columns.Count > 1;
        }
        private void ResetGeneratedFile()
        {
            // Clearing the path here is what lets CheckApply disable Apply after the IDs change.
            this.txtPathDefFile.Text = string.Empty;
        }
        #endregion
    }
}
