using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    public class FrmHelper
    {

        /// <summary>
        /// get the screen on which the PA main form currently is
        /// </summary>
        /// <param name="bounds">the bounds of the Desktop PA form</param>
        /// <returns>the screen the PA form is loacted</returns>
        internal static Screen GetPAScreen(System.Drawing.Rectangle bounds)
        {
            Screen[] screens = Screen.AllScreens;
            Screen paScreen = null;

            foreach (Screen s in screens)
            {
                // The strict comparisons exclude the edges: a form whose top-left corner sits
                // exactly on a screen border, or off every screen, matches nothing and null is
                // returned.
                if (bounds.X > s.Bounds.Left && bounds.X < s.Bounds.Right && bounds.Y > s.Bounds.Top && bounds.Y < s.Bounds.Bottom)
                {
                    paScreen = s;
                    break;
                }
            }
            return paScreen;
        }

        /// <summary>
        /// get a list of the IDs which are already known i.e. found in the existing grid columns
        /// </summary>
        /// <param name="grdIDs">the grid with the IDs</param>
        /// <returns>a string array with the IDs in the grid</returns>
        public static string[] GetAlreadyKnownIDs(DataGridView grdIDs)
        {
            List<string> knownIDs = new List<string>();
            foreach (DataGridViewColumn col in grdIDs.Columns)
            {
                // Header texts are collected for every column, so the file name column's header is
                // in the list as well as the IDs.
                knownIDs.Add(col.HeaderText);
            }
            return knownIDs.ToArray();
        }

        /// <summary>
        /// add a new ID to the grid (popup a dialog to choose one)
        /// </summary>
        /// <param name="grdIDs">the grid with the IDs</param>
        public static void AddNewIdToGrid(DataGridView grdIDs)
        {
            FrmMultiConfigDefID frm = new FrmMultiConfigDefID(GetAlreadyKnownIDs(grdIDs));

            if (frm.ShowDialog() == DialogResult.OK)
            {
                string currID = frm.ID;
                CreateCheckBoxColumnForID(grdIDs, currID);
            }

        }

        public static void CreateCheckBoxColumnForID(DataGridView grdIDs, string id)
        {
            // The column is created without the three-state option, so each cell is only checked
            // or unchecked.
            DataGridViewCheckBoxColumn chkColumn = new DataGridViewCheckBoxColumn(false);
            chkColumn.Name = id;
            chkColumn.HeaderText = id;
            chkColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
            chkColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.ColumnHeader;
            grdIDs.Columns.Add(chkColumn);

        }

        /// <summary>
        /// remove selected ID from the grid
        /// </summary>
        public static void RemoveIdFromGrid(DataGridView grdIDs)
        {
            List<int> ColumnsToRemove = new List<int>();
            foreach (DataGridViewCell dgvCell in grdIDs.SelectedCells)
            {
                // Column 0 holds the file name, so it is never removed; only the ID checkbox
                // columns after it can go.
                if (dgvCell.ColumnIndex > 0 && !ColumnsToRemove.Contains(dgvCell.ColumnIndex))
                {
                    ColumnsToRemove.Add(dgvCell.ColumnIndex);
                }
            }

            ColumnsToRemove.Sort();

            // Indexes are removed from highest to lowest so each removal leaves the lower indexes
            // still pointing at the right columns. Several selected cells in one column add that
            // index only once, so no column is removed twice.
            for (int idx = ColumnsToRemove.Count-1; idx >= 0; idx--)
            {
                grdIDs.Columns.RemoveAt(ColumnsToRemove[idx]);
            }
        }

        public static void AddInputFilesToGrid(DataGridView grdIDs, InputFileHandler inputFileHandler, bool containsDuplicateFiles, List<string> addedInputFiles, bool addLegacyFiles, bool addExtractFiles)
        {
            if (inputFileHandler != null)
            {

                // Extract files are added before the network description files, which fixes the
                // row order.
                if (addExtractFiles)
                {
                    foreach (string currFile in inputFileHandler.ECUExFiles)
                    {
                        AddRow(grdIDs, currFile, containsDuplicateFiles, addedInputFiles);
                    }
                }

                if (addLegacyFiles)
                {
                
                    foreach (string currFile in inputFileHandler.DBCFiles)
                    {
                        AddRow(grdIDs, currFile, containsDuplicateFiles, addedInputFiles);
                    }

                    foreach (string currFile in inputFileHandler.FIBEXFiles)
                    {
                        AddRow(grdIDs, currFile, containsDuplicateFiles, addedInputFiles);
                    }

                    foreach (string currFile in inputFileHandler.LDFFiles)
                    {
                        AddRow(grdIDs, currFile, containsDuplicateFiles, addedInputFiles);
                    }
                    foreach (string currFile in inputFileHandler.VsdeFiles)
                    {
                        AddRow(grdIDs, currFile, containsDuplicateFiles, addedInputFiles);
                    }
                }
            }
        }

        public static DataGridViewRow AddRow(DataGridView grdIDs, string filename, bool containsDuplicateFiles, List<string> addedInputFiles)
        {
            // Rows.Add returns the index of the new row, which is read back so the cells of the
            // row held by the grid are filled.
            int newIdx = grdIDs.Rows.Add(new DataGridViewRow());
            DataGridViewRow currRow = grdIDs.Rows[newIdx];
            // With duplicate names among the inputs, the full path is shown so equal file names in
            // different folders can be told apart.
            if (!containsDuplicateFiles)
            {
                currRow.Cells[0].Value = System.IO.Path.GetFileName(filename);
            }
            else
            {
                currRow.Cells[0].Value = filename;
            }
            // The tag always keeps the full path, whatever the cell shows.
            currRow.Cells[0].Tag = filename;
            addedInputFiles.Add(filename);
            return currRow;

        }
    }
}
