/*
 * Runs a WinForms settings step where each grid row is a bus cluster read from an extract file or
 * an FrTp file, and each column after the first is an identity shown as checkboxes. File lists
 * come from an InputFileHandler or a legacy model. GetDisplayItems registers InputFile, Cluster
 * and IsoFrTp objects in the singleton Model and adds one tagged row for each. A ticked checkbox
 * is committed at once, and CellValueChanged rebuilds that row's identity list while keeping
 * back-links on each Identity. mIdName2IdentMap holds one Identity per header text, and
 * GetIdentity, RemoveIdentity and the legacy copy path all share it.
 */
namespace DVProjectAssistant.Forms.MultiConfig
{
    using DVProjectAssistant.DataModel;
    using DVProjectAssistant.Forms.MultiConfig.LegacyModel;
    using DVProjectAssistant.Forms.MultiConfig.Model;
    using DVProjectAssistant.Misc;
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Xml;
    using System.Drawing;
    using System.ComponentModel;
    using SettingsPanels;
    using System.IO;

    public class UcSetIdentities : UcSettingsPanel
    {
        private IContainer components;
        private Label lblConfigureIDs;
        private ImageList imgsMisc;
        private Button btnRemID;
        private Button btnAddID;
        private DataGridView grdIDs;
        private DataGridViewTextBoxColumn colFiles;
        private CheckBox ckbCallIdentitiesOrdered;

        /// <summary>
        /// Keyed by column header text. GetIdentity fills it lazily and RemoveIdentity drops
        /// entries, so an Identity's Clusters and FrTps lists reflect every link made through that
        /// name.
        /// </summary>
        private Dictionary<string, Identity> mIdName2IdentMap = new Dictionary<string, Identity>();
        
        public UcSetIdentities()
        {
            InitializeComponent();

            // Must follow InitializeComponent because it reads the grid's designer position and
            // size.
            SetSizes();

            // The CheckedChanged handler is already attached here, so this assignment may fire it,
            // which writes the same value back to the project.
            this.ckbCallIdentitiesOrdered.Checked = Project.Instance.Additional.OrderExtractsForGeneratingIdentities;
        }

        public bool GenerateExtracts
        {
            get
            {
                return true;
            }
        }
        
        /// <summary>
        /// Shared Click handler for both buttons, told apart by comparing the sender.
        /// </summary>
        private void btnID_Click(object sender, EventArgs e)
        {
            if (sender.Equals(btnAddID))
            {
                // Every current header, including the leading "Files" column, is handed to the
                // dialog.
                List<string> names = new List<string>();
                foreach (DataGridViewColumn col in grdIDs.Columns)
                {
                    names.Add(col.HeaderText);
                }
                FrmMultiConfigDefID frm = new FrmMultiConfigDefID(names.ToArray());
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    string id = frm.ID;
                    // The new checkbox column's cells start with a null Value, and
                    // CellValueChanged ignores null cells until they are first ticked.
                    this.CreateID(id, false);
                }
            }
            else if (sender.Equals(this.btnRemID))
            {
                // Column 0 is the Files text column and is never removed. With MultiSelect off,
                // this usually collects at most one index.
                List<int> indices = new List<int>();
                foreach (DataGridViewCell cell in grdIDs.SelectedCells)
                {
                    if (cell.ColumnIndex > 0)
                    {
                        indices.Add(cell.ColumnIndex);
                    }
                }
                // Sorting and then removing from the highest index down keeps the remaining
                // indices valid. For example, [2,4] removes column 4 first, so column 2 has not
                // shifted.
                indices.Sort();
                for (int i = indices.Count - 1; i >= 0; i--)
                {
                    // The header text is read before RemoveAt, because the column is needed to
                    // find the identity to unlink.
                    this.RemoveIdentity(grdIDs.Columns[indices[i]].HeaderText);
                    grdIDs.Columns.RemoveAt(indices[i]);
                }
            }
        }

        private void grdIDs_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Works on the row of the grid's current cell rather than on e.RowIndex.
            DataGridViewCell currentCell = this.grdIDs.CurrentCell;
            if (currentCell != null)
            {
                DataGridViewRow row = this.grdIDs.Rows[currentCell.RowIndex];
                System.Diagnostics.Debug.Assert(row != null);
                if (row.Tag is Cluster)
                {
                    Cluster cluster = (Cluster) row.Tag;
                    System.Diagnostics.Debug.Assert(cluster != null);
                    
                    // The cluster's list is cleared and rebuilt from every ticked cell in the row,
                    // so its identities end up in column order. Starting at 1 skips the Files
                    // column.
                    cluster.Identities.Clear();
                    
                    for (int i = 1; i < row.Cells.Count; i++)
                    {
                        DataGridViewCheckBoxCell cbCell = row.Cells[i] as DataGridViewCheckBoxCell;
                        if (cbCell != null)
                        {
                            // A null Value means the cell was never set, so it neither adds nor
                            // removes a link.
                            if (cbCell.Value != null && ((bool) cbCell.Value))
                            {
                                String header = grdIDs.Columns[cbCell.ColumnIndex].HeaderText;
                                Identity identity = GetIdentity(header);
                                // The handler runs on every change and re-adds ticked identities
                                // each time, so this check keeps the back-link list free of
                                // duplicates.
                                if (!identity.Clusters.Contains(cluster))
                                {
                                    identity.Clusters.Add(cluster);
                                }
                                // add the identity itself (also new identities)
                                cluster.Identities.Add(identity);
                            }
                            else if (cbCell.Value != null && !((bool)cbCell.Value))
                            {
                                // check if the identity should be removed
                                String header = grdIDs.Columns[cbCell.ColumnIndex].HeaderText;
                                Identity identity = GetIdentity(header);
                                // The list was just cleared, so the first test fails only if an
                                // earlier column with the same header text re-added this identity
                                // during this pass.
                                if (!cluster.Identities.Contains(identity) && identity.Clusters.Contains(cluster))
                                {
                                    identity.Clusters.Remove(cluster);
                                }
                            }
                        }
                    }        
                }
                else if (row.Tag is IsoFrTp)
                {
                    IsoFrTp frtp = (IsoFrTp)row.Tag;
                    System.Diagnostics.Debug.Assert(frtp != null);

                    // Rebuilt from scratch like the cluster branch.
                    frtp.Identities.Clear();

                    // Unlike the cluster branch this starts at 0, but column 0 is a text column,
                    // so the cast skips it. Unticking also drops the file from the identity's
                    // FrTps list.
                    for (int i = 0; i < row.Cells.Count; i++)
                    {
                        DataGridViewCheckBoxCell cbCell = row.Cells[i] as DataGridViewCheckBoxCell;
                        if (cbCell != null)
                        {
                            if (cbCell.Value != null && ((bool)cbCell.Value))
                            {
                                String header = grdIDs.Columns[cbCell.ColumnIndex].HeaderText;
                                Identity identity = GetIdentity(header);
                                if (!identity.FrTps.Contains(frtp))
                                {
                                    identity.FrTps.Add(frtp);
                                }
                                frtp.Identities.Add(identity);
                            }
                            else if (cbCell.Value != null && !((bool)cbCell.Value))
                            {
                                String header = grdIDs.Columns[cbCell.ColumnIndex].HeaderText;
                                Identity identity = GetIdentity(header);
                                // List.Remove is a no-op when the file is not linked.
                                identity.FrTps.Remove(frtp);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A checkbox edit otherwise stays uncommitted until the cell loses focus. Committing while
        /// dirty makes CellValueChanged fire on each click.
        /// </summary>
        private void grdIDs_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (this.grdIDs.IsCurrentCellDirty)
            {
                this.grdIDs.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void ckbCallIdentitiesOrdered_CheckedChanged(object sender, EventArgs e)
        {
            // Writes straight to the project settings with no separate apply step.
            Project.Instance.Additional.OrderExtractsForGeneratingIdentities = this.ckbCallIdentitiesOrdered.Checked;
        }

        private void UcSetIdentities_SizeChanged(object sender, EventArgs e)
        {
            // With the grid's top at 74, this keeps its bottom 14 pixels above the control's edge.
            // For example, Height 218 gives a grid height of 130 ending at 204.
            grdIDs.Height = this.Height - 88;
        }

        /// <summary>
        /// Returns the one shared Identity per header text, creating and caching it on first use,
        /// so ticks in different rows under the same column point at the same object. A removed
        /// column's identity is dropped from the map by RemoveIdentity.
        /// </summary>
        private Identity GetIdentity(String headerText)
        {
            Identity identity = null;
            if (mIdName2IdentMap.ContainsKey(headerText))
            {
                identity = mIdName2IdentMap[headerText];
            }
            else
            {
                // The first request for a name creates and caches the Identity, so later ticks
                // under that header share it.
                identity = new Identity(headerText);
                this.mIdName2IdentMap.Add(headerText, identity);
            }
            return identity;
        }

        /// <summary>
        /// Unlinks the identity from both sides before dropping the map entry. A name not in the
        /// map does nothing.
        /// </summary>
        private void RemoveIdentity(String headerText)
        {
            Identity identity;
            if (this.mIdName2IdentMap.TryGetValue(headerText, out identity))
            {
                foreach (Cluster cluster in identity.Clusters)
                {
                    cluster.Identities.Remove(identity);
                }
                foreach (IsoFrTp frtp in identity.FrTps)
                {
                    frtp.Identities.Remove(identity);
                }
                // Clearing the lists leaves the removed Identity with no links, even if another
                // object still references it.
                identity.Clusters.Clear();
                identity.FrTps.Clear();
                this.mIdName2IdentMap.Remove(headerText);
            }
        }

        private void SetSizes()
        {
            // With the designer values this gives 74 + 120 = 194.
            this.MaxHeight = this.grdIDs.Location.Y + this.grdIDs.Height;
        }

        /// <summary>
        /// With a null handler, nothing is loaded.
        /// </summary>
        internal void SetInputFileHandler(InputFileHandler inputFileHandler)
        {
            this.SetInputFiles(inputFileHandler);
        }

        /// <summary>
        /// Returns the new column's index. Setting Name as well as HeaderText lets row.Cells[name]
        /// find the cell in LoadFromLegacyModel. Both callers shown pass readOnly false.
        /// </summary>
        private int CreateID(string name, bool readOnly)
        {
            DataGridViewCheckBoxColumn col = new DataGridViewCheckBoxColumn(false);
            col.HeaderText = name;
            col.Name = name;
            col.SortMode = DataGridViewColumnSortMode.NotSortable;
            col.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            col.ReadOnly = readOnly;
            return this.grdIDs.Columns.Add(col);
        }

        /// <summary>
        /// ECUEx files come first. Then, if legacy files exist, either the legacy extracts along
        /// with their identity columns, or the plain legacy ECUEx files when no legacy assignment
        /// is present.
        /// </summary>
        private void SetInputFiles(InputFileHandler inputFileHandler)
        {
            List<string> inputFiles = new List<string>();
            if (inputFileHandler != null)
            {
                inputFiles.AddRange(inputFileHandler.ECUExFiles);

                if (inputFileHandler.ContainsLegacyFiles)
                {
                    LegacyModel.LegacyModel legacyModelAssignment = inputFileHandler.LegacyModelAssignment;
                    if (legacyModelAssignment != null)
                    {
                        // Also adds one identity column per legacy identity before any rows are
                        // built.
                        LoadFromLegacyModelAssignments(inputFiles, legacyModelAssignment);
                    }
                    else if (inputFileHandler.ContainsLegacyFiles && inputFileHandler.LegacyEcuExFiles.Length > 0)
                    {
                        inputFiles.AddRange(inputFileHandler.LegacyEcuExFiles);
                    }
                }
                GetDisplayItems(inputFiles);
            }
        }

        /// <summary>
        /// Order matters: keep the old file list, reset the model, rebuild columns and rows from
        /// the legacy model, copy links from the old files, tick the matching cells, then lock
        /// cells outside each identity's extracts.
        /// </summary>
        public void LoadFromLegacyModel(LegacyModel.LegacyModel legacyModelAssignment)
        {
            // This reference is taken before Reset, and the later copy step reads old clusters and
            // identities through it.
            List<InputFile> modelInputFilesOld = Model.Model.Instance.Files;
            Model.Model.Instance.Reset();
            List<string> inputFiles = new List<string>();
            LoadFromLegacyModelAssignments(inputFiles, legacyModelAssignment);
            this.GetDisplayItems(inputFiles);
            
            // transfer cluster to identity assignments from the old to the new model (if files are equal)
            List<InputFile> modelInputFiles = Model.Model.Instance.Files;
            this.CopyOldAssignmentsToNewOnes(modelInputFilesOld, modelInputFiles);

            // Programmatic ticks raise CellValueChanged, which acts on the grid's current cell
            // row.
            foreach(var inputFile in modelInputFiles)
            {
                List<Cluster> clusters = inputFile.Clusters;
                foreach (Cluster cluster in clusters)
                {
                    List<Identity> identities = cluster.Identities;
                    foreach (Identity idty in identities)
                    {
                        DataGridViewRowCollection rows = grdIDs.Rows;
                        foreach(DataGridViewRow row in rows)
                        {
                            // Rows are matched by the cluster's ToString text, not by reference.
                            // Every matching row gets the identity's column ticked.
                            if (row.Tag != null && row.Tag is Cluster && ((Cluster)row.Tag).ToString().Equals(cluster.ToString()))
                            {
                                DataGridViewCell cell = row.Cells[idty.Name];
                                if (cell is DataGridViewCheckBoxCell)
                                {
                                    ((DataGridViewCheckBoxCell)cell).Value = true;
                                }
                            }
                        }  
                    }
                }
            }

            // disable unassigned clusters for identities if assignment is read from same files
            foreach (LegacyIdentity lid in legacyModelAssignment.Identities)
            {
                // For each legacy identity, cluster rows whose file path is not in that identity's
                // generated extracts get that identity's cell greyed out and made read-only. For
                // example, if identity A lists only a.arxml, a cluster row from b.arxml is locked
                // under A. FrTp rows are never locked.
                String[] generatedExtracts = lid.GeneratedExtracts;
                List<String> compareList = new List<string>(generatedExtracts);
                DataGridViewRowCollection rows = grdIDs.Rows;
                foreach (DataGridViewRow row in rows)
                {
                    if (row.Tag != null && row.Tag is Cluster)
                    {
                        Cluster modelCluster = (Cluster)row.Tag;
                        if (modelCluster.File != null && modelCluster.File.FilePath != null && !compareList.Contains(modelCluster.File.FilePath))
                        {
                            DataGridViewCell cell = row.Cells[lid.IdentityName];
                            cell.Style.BackColor = Color.LightGray;
                            cell.ReadOnly = true;
                            cell.ToolTipText = "Disabled for this identity because of previous database assignment.";
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Files are matched by FileName and clusters by Name. Files with no clusters on either
        /// side are skipped. Identities are resolved through GetIdentity, so the new cluster links
        /// to the shared Identity for that name, creating one if needed.
        /// </summary>
        private void CopyOldAssignmentsToNewOnes(List<InputFile> modelInputFilesOld, List<InputFile> modelInputFiles)
        {
            foreach (InputFile inputFileOld in modelInputFilesOld)
            {
                String fileNameOld = inputFileOld.FileName;
                InputFile inputFileNew = this.GetNewInputFileRepresentation(fileNameOld, modelInputFiles);
                if (inputFileNew != null && inputFileOld.Clusters != null && inputFileOld.Clusters.Count > 0 && inputFileNew.Clusters != null && inputFileNew.Clusters.Count > 0)
                {
                    List<Cluster> clstrsOld = inputFileOld.Clusters;
                    foreach (Cluster clstrOld in clstrsOld)
                    {
                        Cluster clstrNew = this.GetNewClusterRepresentation(clstrOld, inputFileNew.Clusters);
                        if (clstrNew != null)
                        {
                            List<Identity> idntttsOld = clstrOld.Identities;
                            foreach (Identity idntttOld in idntttsOld)
                            {
                                if (idntttOld.Name != null)
                                {
                                    Identity idntttNew = this.GetIdentity(idntttOld.Name);
                                    if (idntttNew != null)
                                    {
                                        clstrNew.Identities.Add(idntttNew);
                                        idntttNew.Clusters.Add(clstrNew);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first new cluster with the same name. A null name on either side never
        /// matches.
        /// </summary>
        private Cluster GetNewClusterRepresentation(Cluster clusterOld, List<Cluster> clustersNew)
        {
            foreach (Cluster clusterNew in clustersNew)
            {
                if (clusterOld.Name != null && clusterNew.Name != null && clusterOld.Name.Equals(clusterNew.Name))
                {
                    return clusterNew;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first file with an equal name, or null when the name is null or not found.
        /// </summary>
        private InputFile GetNewInputFileRepresentation(String fileNameOld, List<InputFile> modelInputFiles)
        {
            if(fileNameOld != null)
            {
                foreach (InputFile inputFileNew in modelInputFiles)
                {
                    if (inputFileNew.FileName != null && inputFileNew.FileName.Equals(fileNameOld))
                    {
                        return inputFileNew;
                    }
                }
            }
            return null;
        }

        private void LoadFromLegacyModelAssignments(List<string> inputFiles, LegacyModel.LegacyModel legacyModelAssignment)
        {
            // Extract paths are appended to the caller's list, which GetDisplayItems later turns
            // into rows.
            inputFiles.AddRange(legacyModelAssignment.GetAllExtractFiles());
            LegacyIdentity[] ids = legacyModelAssignment.Identities;
            foreach (LegacyIdentity id in ids)
            {
                this.CreateID(id.IdentityName, false);
            }
        }

        /// <summary>
        /// Each path is classified by Helper.IsFrTpFile, which also receives the total file count.
        /// A cluster file adds one InputFile and one row per cluster name. An FrTp file adds one
        /// InputFile flagged IsFrTp and one row. A cluster file with no readable clusters is still
        /// added to the model but gets no rows.
        /// </summary>
        private void GetDisplayItems(List<string> inputFiles)
        {
            foreach (String inputFile in inputFiles)
            {
                if (!Helper.IsFrTpFile(inputFile, inputFiles.Count))
                {
                    InputFile modelFile = new InputFile(inputFile);
                    Model.Model.Instance.Files.Add(modelFile);
                    string[] clusters = GetClusters(inputFile);
                    foreach (string cluster in clusters)
                    {
                        Cluster modelCluster = new Cluster(cluster, modelFile);
                        modelFile.Clusters.Add(modelCluster);
                        this.AddCluster(cluster, inputFile, modelCluster);
                    }
                }
                else
                {
                    InputFile modelFile = new InputFile(inputFile);
                    modelFile.IsFrTp = true;
                    Model.Model.Instance.Files.Add(modelFile);
                    IsoFrTp imodelFrTp = new IsoFrTp(modelFile);
                    this.AddFrTp(imodelFrTp);
                }
            }
        }

        /// <summary>
        /// Collects the SHORT-NAME of each CAN, LIN and FlexRay cluster element: all CAN clusters
        /// first, then LIN, then FlexRay, each group in document order. local-name() matches the
        /// elements whatever their XML namespace. A cluster without a SHORT-NAME child is skipped.
        /// </summary>
        private string[] GetClusters(string extract)
        {
            List<string> names = new List<string>();
            try
            {
                XmlDocument document = new XmlDocument();
                // With no resolver, external DTDs and entities are not fetched while loading.
                document.XmlResolver = null;
                document.Load(extract);
                //CAN-CLUSTER
                XmlNodeList nodes = document.SelectNodes("//*[local-name()='CAN-CLUSTER']");
                foreach (XmlNode node in nodes)
                {
                    XmlNode node2 = node.SelectSingleNode("./*[local-name()='SHORT-NAME']");
                    if (node2 != null)
                    {
                        names.Add(node2.InnerText);
                    }
                }
                //LIN-CLUSTER
                nodes = document.SelectNodes("//*[local-name()='LIN-CLUSTER']");
                foreach (XmlNode node in nodes)
                {
                    XmlNode node2 = node.SelectSingleNode("./*[local-name()='SHORT-NAME']");
                    if (node2 != null)
                    {
                        names.Add(node2.InnerText);
                    }
                }
                //FLEXRAY-CLUSTER
                nodes = document.SelectNodes("//*[local-name()='FLEXRAY-CLUSTER']");
                foreach (XmlNode node in nodes)
                {
                    XmlNode node2 = node.SelectSingleNode("./*[local-name()='SHORT-NAME']");
                    if (node2 != null)
                    {
                        names.Add(node2.InnerText);
                    }
                }
            }
            catch
            {
            }
            // Any exception is swallowed, so a file that fails to load yields an empty array.
            return names.ToArray();
        }

        private void AddCluster(string cluster, string inputFile, Cluster modelCluster)
        {
            int index = this.grdIDs.Rows.Add(new DataGridViewRow());
            DataGridViewRow row = this.grdIDs.Rows[index];
            // The label is "cluster [file name]", for example "Body [ecu.arxml]". The Tag links
            // the row to its model object for CellValueChanged and LoadFromLegacyModel.
            row.Cells[0].Value = cluster + " [" + Path.GetFileName(inputFile) + @"]";
            row.Tag = modelCluster;
        }

        private void AddFrTp(IsoFrTp frtp)
        {
            int index = this.grdIDs.Rows.Add(new DataGridViewRow());
            DataGridViewRow row = this.grdIDs.Rows[index];
            // Only the bare file name is shown, for example "tp" for a path ending in "tp.xml".
            row.Cells[0].Value = Path.GetFileNameWithoutExtension(frtp.File.FilePath);
            row.Tag = frtp;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. It also sets the base panel's step label, step button and step ids. The
        /// grid starts with only the read-only "Files" text column at index 0, which the loops
        /// above skip. Row adding and deleting are disabled, and MultiSelect is off.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DVProjectAssistant.Forms.MultiConfig.UcSetIdentities));
            this.lblConfigureIDs = new System.Windows.Forms.Label();
            this.imgsMisc = new System.Windows.Forms.ImageList(this.components);
            this.btnRemID = new System.Windows.Forms.Button();
            this.btnAddID = new System.Windows.Forms.Button();
            this.grdIDs = new System.Windows.Forms.DataGridView();
            this.colFiles = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ckbCallIdentitiesOrdered = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.grdIDs)).BeginInit();
            this.SuspendLayout();
            // 
            // lblStepName
            // 
            this.lblStepName.Size = new System.Drawing.Size(74, 17);
            this.lblStepName.Text = "Identities";
            // 
            // btnStep
            // 
            this.btnStep.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.btnStep.FlatAppearance.BorderSize = 0;
            this.btnStep.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnStep.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnStep.Image = ((System.Drawing.Image)(resources.GetObject("btnStep.Image")));
            this.btnStep.ImageIndex = -1;
            // 
            // lblConfigureIDs
            // 
            this.lblConfigureIDs.AutoSize = true;
            this.lblConfigureIDs.Location = new System.Drawing.Point(28, 74);
            this.lblConfigureIDs.Name = "lblConfigureIDs";
            this.lblConfigureIDs.Size = new System.Drawing.Size(74, 13);
            this.lblConfigureIDs.TabIndex = 4;
            this.lblConfigureIDs.Text = "Configure IDs:";
            // 
            // imgsMisc
            // 
            this.imgsMisc.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsMisc.ImageStream")));
            this.imgsMisc.TransparentColor = System.Drawing.Color.Transparent;
            this.imgsMisc.Images.SetKeyName(0, "signPlus.png");
            this.imgsMisc.Images.SetKeyName(1, "signMinus.png");
            // 
            // btnRemID
            // 
            this.btnRemID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRemID.ImageIndex = 1;
            this.btnRemID.ImageList = this.imgsMisc;
            this.btnRemID.Location = new System.Drawing.Point(501, 103);
            this.btnRemID.Name = "btnRemID";
            this.btnRemID.Size = new System.Drawing.Size(30, 23);
            this.btnRemID.TabIndex = 36;
            this.btnRemID.Text = "-";
            this.btnRemID.UseVisualStyleBackColor = true;
            this.btnRemID.Click += new System.EventHandler(this.btnID_Click);
            // 
            // btnAddID
            // 
            this.btnAddID.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddID.ImageIndex = 0;
            this.btnAddID.ImageList = this.imgsMisc;
            this.btnAddID.Location = new System.Drawing.Point(501, 74);
            this.btnAddID.Name = "btnAddID";
            this.btnAddID.Size = new System.Drawing.Size(30, 23);
            this.btnAddID.TabIndex = 35;
            this.btnAddID.Text = "+";
            this.btnAddID.UseVisualStyleBackColor = true;
            this.btnAddID.Click += new System.EventHandler(this.btnID_Click);
            // 
            // grdIDs
            // 
            this.grdIDs.AllowUserToAddRows = false;
            this.grdIDs.AllowUserToDeleteRows = false;
            this.grdIDs.AllowUserToResizeRows = false;
            this.grdIDs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdIDs.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdIDs.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colFiles});
            this.grdIDs.Location = new System.Drawing.Point(108, 74);
            this.grdIDs.MultiSelect = false;
            this.grdIDs.Name = "grdIDs";
            this.grdIDs.RowHeadersVisible = false;
            this.grdIDs.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdIDs.Size = new System.Drawing.Size(387, 120);
            this.grdIDs.TabIndex = 37;
            this.grdIDs.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdIDs_CellValueChanged);
            this.grdIDs.CurrentCellDirtyStateChanged += new System.EventHandler(this.grdIDs_CurrentCellDirtyStateChanged);
            // 
            // colFiles
            // 
            this.colFiles.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.colFiles.HeaderText = "Files";
            this.colFiles.Name = "colFiles";
            this.colFiles.ReadOnly = true;
            this.colFiles.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.colFiles.Width = 34;
            // 
            // ckbCallIdentitiesOrdered
            // 
            this.ckbCallIdentitiesOrdered.AutoSize = true;
            this.ckbCallIdentitiesOrdered.Location = new System.Drawing.Point(31, 38);
            this.ckbCallIdentitiesOrdered.Name = "ckbCallIdentitiesOrdered";
            this.ckbCallIdentitiesOrdered.Size = new System.Drawing.Size(298, 30);
            this.ckbCallIdentitiesOrdered.TabIndex = 38;
            this.ckbCallIdentitiesOrdered.Text = "Sort extracts alphabetically when creating identity extracts\r\n(Otherwise the assig" +
                "nment order is used)";
            this.ckbCallIdentitiesOrdered.UseVisualStyleBackColor = true;
            this.ckbCallIdentitiesOrdered.CheckedChanged += new System.EventHandler(this.ckbCallIdentitiesOrdered_CheckedChanged);
            // 
            // UcSetIdentities
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.ckbCallIdentitiesOrdered);
            this.Controls.Add(this.grdIDs);
            this.Controls.Add(this.btnRemID);
            this.Controls.Add(this.btnAddID);
            this.Controls.Add(this.lblConfigureIDs);
            this.Name = "UcSetIdentities";
            this.Size = new System.Drawing.Size(534, 218);
            this.StepLongId = "Identities";
            this.StepShortId = 1;
            this.SizeChanged += new System.EventHandler(this.UcSetIdentities_SizeChanged);
            this.Controls.SetChildIndex(this.lblConfigureIDs, 0);
            this.Controls.SetChildIndex(this.lblStepName, 0);
            this.Controls.SetChildIndex(this.btnStep, 0);
            this.Controls.SetChildIndex(this.btnAddID, 0);
            this.Controls.SetChildIndex(this.btnRemID, 0);
            this.Controls.SetChildIndex(this.grdIDs, 0);
            this.Controls.SetChildIndex(this.ckbCallIdentitiesOrdered, 0);
            ((System.ComponentModel.ISupportInitialize)(this.grdIDs)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
