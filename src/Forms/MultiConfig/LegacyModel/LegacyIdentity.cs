using System;
using System.Collections.Generic;
using System.Linq;

namespace DVProjectAssistant.Forms.MultiConfig.LegacyModel
{
    /// <summary>
    /// This class represents one identity from previous 
    /// identity export file.
    /// </summary>
    public class LegacyIdentity
    {
        /// <summary>
        /// The Identity Name
        /// </summary>
        private string mName;
        /// <summary>
        /// The file paths that belong to this identity
        /// </summary>
        private List<string> mFileNames;
        /// <summary>
        /// The path that was generated: <code>Config/System/identity/identity_SystemDescription.arxml</code>
        /// </summary>
        private string mGeneratedSystemDescription;
        /// <summary>
        /// The paths that was generated: <code>Config/System/identity/ECU[1,2].arxml</code>
        /// There can only be more than one generated Extract arxml if the identity
        /// file included a System-Extract (but no single ECU extract).
        /// </summary>
        private List<string> mGeneratedExtracts;

        /// <summary>
        /// Constructor for class for legacy identity.
        /// </summary>
        /// <param name="name">the name of the identity</param>
        public LegacyIdentity(string name)
        {
            mName = name;
            this.mFileNames = new List<string>();
            this.mGeneratedSystemDescription = null;
            // Lists start empty; the system description stays null until it is set.
            this.mGeneratedExtracts = new List<string>();
        }

        /// <summary>
        /// the name of the identity
        /// </summary>
        public string IdentityName
        {
            get { return mName; }
        }
        /// <summary>
        /// the files belonging to the identity (can be ecu extracts and/or a system)
        /// </summary>
        public string[] Files
        {
            // Getters return copies, so changes to the returned arrays do not reach the identity.
            get { return mFileNames.ToArray(); }
        }
        /// <summary>
        /// the path that was generated: <code>Config/System/identity/identity_SystemDescription.arxml</code>
        /// </summary>
        public string GeneratedSystemDescription 
        {
            get { return mGeneratedSystemDescription; }
            set { mGeneratedSystemDescription = value; }
        }
        /// <summary>
        /// the path that was generated: <code>Config/System/identity/identity_ECUn.arxml</code>
        /// </summary>
        public string[] GeneratedExtracts
        {
            get { return mGeneratedExtracts.ToArray(); }
        }
        /// <summary>
        /// Adds a file to the list of hence identity bound files
        /// </summary>
        /// <param name="fileName">The path to the file under identity control</param>
        public void AddFile(string fileName)
        {
            // No duplicate check; the same file can be added more than once.
            this.mFileNames.Add(fileName);
        }
        /// <summary>
        /// Adds extract arxml to the internal list
        /// </summary>
        /// <param name="extractsToAdd">the paths to add to the list</param>
        public void AddGeneratedExtracts(string[] extractsToAdd)
        {
            // A null array throws ArgumentNullException.
            mGeneratedExtracts.AddRange(extractsToAdd);
        }
        /// <summary>
        /// Determines if the specified file belongs to this identity
        /// </summary>
        /// <param name="fileName">file to query</param>
        /// <returns>true if the file is part of this identity; else false</returns>
        public bool IsFilePartOf(string fileName)
        {
            // Exact, case-sensitive string match; paths differing only in case or separators do
            // not match.
            return this.mFileNames.Contains(fileName);
        }
    }
}
