using System.Collections.Generic;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Class to handle input files to the Tool.
    /// </summary>
    internal class InputFileHandlerExistingProject
    {
        /// <summary>
        /// Files to handle.
        /// </summary>
        private List<string> mFiles;

        /// <summary>
        /// Name of the EcuCProject which will to be created.
        /// </summary>
        private string mEcuCProjectName;

        /// <summary>
        /// Ecuc files.
        /// </summary>
        private List<string> mEcuCFiles;

        /// <summary>
        /// System description files.
        /// </summary>
        private List<string> mSystemFiles;

        /// <summary>
        /// The ECU Extract.
        /// </summary>
        private string mEcuExtract;

        /// <summary>
        /// Dpa file.
        /// </summary>
        private string mDpaFile;

        /// <summary>
        /// DaVinci Developer workspace from Dpa.
        /// </summary>
        private string mDpaFileDvWs;

        /// <summary>
        /// Ecuc path from Dpa.
        /// </summary>
        private string mDpaFileEcucFolder;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputFileHandlerExistingProject"/> class.
        /// </summary>
        public InputFileHandlerExistingProject()
        {
            this.mFiles = new List<string>();
            this.mEcuCFiles = new List<string>();
            this.mSystemFiles = new List<string>();
        }

        /// <summary>
        /// Gets the name for the EcuCProject.
        /// </summary>
        public string EcuCProjectName => this.mEcuCProjectName;

        /// <summary>
        /// Gets the list of Ecuc files.
        /// </summary>
        public string[] EcuCFiles => this.mEcuCFiles.ToArray();

        /// <summary>
        /// Gets the list of system description files.
        /// </summary>
        public string[] SystemFiles => this.mSystemFiles.ToArray();

        /// <summary>
        /// Gets the ECU extract file.
        /// </summary>
        public string EcuExtract => this.mEcuExtract;

        /// <summary>
        /// Gets the list of files.
        /// </summary>
        public string[] Files => this.mFiles.ToArray();

        /// <summary>
        /// Gets the Dpa file.
        /// </summary>
        public string DpaFile => this.mDpaFile;

        /// <summary>
        /// Gets the project DaVinci Developer workspace folder.
        /// </summary>
        public string DpaFileDvWs => this.mDpaFileDvWs;

        /// <summary>
        /// Gets the project ECUC folder.
        /// </summary>
        public string DpaFileEcucFolder => this.mDpaFileEcucFolder;

        /// <summary>
        /// Adds new files to the handler.
        /// </summary>
        /// <param name="filesToAdd">Files to add.</param>
        public void AddFiles(string[] filesToAdd)
        {
            // Adding the same path twice keeps both entries, so a duplicate is sorted and listed
            // twice.
            this.mFiles.AddRange(filesToAdd);
            // The name is derived before sorting; both steps read only mFiles, so the order
            // between them does not matter.
            this.TryToExtractProjectName();
            this.SortFiles();
        }

        /// <summary>
        /// Removes a file from the handler.
        /// </summary>
        /// <param name="fileToRemove">File to remove.</param>
        public void RemoveFile(string fileToRemove)
        {
            this.mFiles.Remove(fileToRemove);
            this.TryToExtractProjectName();
            this.SortFiles();
        }

        /// <summary>
        /// Clears the list of files.
        /// </summary>
        public void Clear()
        {
            // Clearing still re-derives and re-sorts so the sorted lists and Dpa values are reset
            // to null.
            this.mFiles.Clear();
            this.TryToExtractProjectName();
            this.SortFiles();
        }

        /// <summary>
        /// Derives the project name from the files. A name already derived is kept when no file
        /// supplies a new one, even after Clear.
        /// </summary>
        private void TryToExtractProjectName()
        {
            string ecuCfile = null;

            // A Dpa file sets the name first, but an EcuC file found later in the list overrides
            // it and ends the search.
            foreach (string file in this.mFiles)
            {
                if (this.IsDpaFile(file))
                {
                    this.mEcuCProjectName = System.IO.Path.GetFileNameWithoutExtension(file);
                }

                if (this.IsActiveEcuCFile(file))
                {
                    ecuCfile = file;
                    break;
                }
            }
            if (!string.IsNullOrEmpty(ecuCfile))
            {
                var fileName = System.IO.Path.GetFileName(ecuCfile);
                if (!string.IsNullOrEmpty(fileName))
                {
                    var index = fileName.ToLower().LastIndexOf("ecuc.arxml");
                    // The index must exceed 1 so a separator character and at least one name
                    // character come before the suffix. Example: "Abc_EcuC.arxml" gives index 4,
                    // and Remove(3) leaves "Abc".
                    if (index > 1)
                    {
                        this.mEcuCProjectName = fileName.Remove(index - 1);
                    }
                }
            }

            if (!string.IsNullOrEmpty(this.mEcuCProjectName))
            {
                // The derived name is made a legal AUTOSAR short name before it is exposed.
                this.mEcuCProjectName = ASRNameChecker.ConvertToLegalASR(this.mEcuCProjectName);
            }
        }

        /// <summary>
        /// Determines whether or not the file;ie a dpa file.
        /// </summary>
        /// <param name="file">File to check.</param>
        /// <returns>True/False.</returns>
        public bool IsDpaFile(string file)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(file))
            {
                string extension = System.IO.Path.GetExtension(file);
                if (!string.IsNullOrEmpty(extension))
                {
                    if (extension.ToLower().Equals(".dpa"))
                    {
                        return true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Determines whether or not the file;ie an EcuC file on Activa format.
        /// </summary>
        /// <param name="file">File to check.</param>
        /// <returns>True/False.</returns>
        private bool IsActiveEcuCFile(string file)
        {
            bool ret = false;
            if (!string.IsNullOrEmpty(file))
            {
                string extension = System.IO.Path.GetExtension(file);
                if (!string.IsNullOrEmpty(extension))
                {
                    // Suffix checks are case-insensitive, so "X.ECUC.ARXML" also matches.
                    if (extension.ToLower().Equals(".arxml") && file.ToLower().EndsWith("ecuc.arxml"))
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Adds file to the correct file sorter.
        /// </summary>
        private void SortFiles()
        {
            // Every derived value is reset on each call, so the results depend only on the current
            // file list.
            this.mEcuCFiles.Clear();
            this.mSystemFiles.Clear();
            this.mDpaFile = null;
            this.mDpaFileDvWs = null;
            this.mDpaFileEcucFolder = null;
            this.mEcuExtract = null;

            foreach (string file in this.mFiles)
            {
                if (!string.IsNullOrEmpty(file))
                {
                    string extension = System.IO.Path.GetExtension(file);
                    if (!string.IsNullOrEmpty(extension))
                    {
                        string lowerExtension = extension.ToLower();
                        string filePath = file.ToLower();
                        // Order matters: an arxml file ending in "ecuc.arxml" is taken as EcuC
                        // here and never reaches the ECU extract check below.
                        if (lowerExtension.Equals(".vdsxml") ||
                            lowerExtension.Equals(".vixml") ||
                            (lowerExtension.Equals(".arxml") && filePath.EndsWith("ecuc.arxml")) ||
                            (lowerExtension.Equals(".arxml") && filePath.EndsWith(".ecuc.initial.arxml")) ||
                                filePath.EndsWith("autosar_ecucparamdef.arxml"))
                        {
                            this.mEcuCFiles.Add(file);
                        }
                        else if (lowerExtension.Equals(".dpa"))
                        {
                            // With several Dpa files the last one in the list wins.
                            this.mDpaFile = file;
                            this.TryToExtractDaVinciDeveloperWorkspace();
                            this.TryToExtractEcucFolder();
                        }
                        else
                        {
                            this.mSystemFiles.Add(file);
                            // "frtp.arxml" files stay system files but are never taken as the
                            // extract; among several matching files the last one wins.
                            if (lowerExtension.Equals(".arxml") && !filePath.EndsWith("frtp.arxml") && Helper.IsSysExFile(file, false))
                            {
                                this.mEcuExtract = file;
                            }
                        }
                    }
                }
            }
        }

        private void TryToExtractDaVinciDeveloperWorkspace()
        {
            string daVinciDeveloperWorkspacePath;
            // Scans every Dpa file in the list, not only mDpaFile, and keeps the last non-empty
            // workspace path.
            foreach (string file in this.mFiles)
            {
                if (this.IsDpaFile(file))
                {
                    daVinciDeveloperWorkspacePath = Helper.GetExistingDvWsFromDpaFile(file);
                    if (!string.IsNullOrEmpty(daVinciDeveloperWorkspacePath))
                    {
                        this.mDpaFileDvWs = daVinciDeveloperWorkspacePath;
                    }
                }
            }
        }

        private void TryToExtractEcucFolder()
        {
            string ecucFolder;
            // As with the workspace, the last Dpa file with a non-empty folder wins; the path is
            // kept unresolved.
            foreach (string file in this.mFiles)
            {
                if (this.IsDpaFile(file))
                {
                    ecucFolder = Helper.GetExistingEcucPathFromDpaFileNotResolved(file);
                    if (!string.IsNullOrEmpty(ecucFolder))
                    {
                        this.mDpaFileEcucFolder = ecucFolder;
                    }
                }
            }
        }
    }
}
