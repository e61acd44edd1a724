/*
 * Keeps one lazily created shared model: a list of LegacyIdentity objects in insertion order plus
 * two flags that callers set and read. Callers add identities through AddIdentity, then collect
 * either every generated extract file or a de-duplicated list of connected files across all
 * identities. Reset clears the current object and replaces the shared instance with a new empty
 * one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DVProjectAssistant.Forms.MultiConfig.LegacyModel
{
    public class LegacyModel
    {
        /// <summary>
        /// Changed only by AddIdentity and Reset. The Identities property exposes it as an array.
        /// </summary>
        List<LegacyIdentity> mIdentities;
        private LegacyModel()
        {
            this.mIdentities = new List<LegacyIdentity>();
        }
        #region Properties
        public LegacyIdentity[] Identities
        {
            // ToArray returns a new array, so callers cannot add or remove list entries through
            // it. The identity objects themselves are still shared.
            get { return this.mIdentities.ToArray(); }
        }

        private static LegacyModel instance = null;
        private bool mUsedInWorkflow;
        private bool mContainsDataFromDeserialization;
        public static LegacyModel Instance
        {
            get
            {
                // The instance is created on first access, and again only after Reset.
                if (instance == null)
                {
                    instance = new LegacyModel();
                }

                return instance;
            }
        }

        public bool UsedInWorkflow
        {
            get
	        {
                return mUsedInWorkflow;
	        }
            set
            {
                mUsedInWorkflow = value;
            }
        }

        public bool ContainsDataFromDeserialization
        {
            get
            {
                return mContainsDataFromDeserialization;
            }
            set
            {
                mContainsDataFromDeserialization = value;
            }
        }


        #endregion

        #region Public Methods
        public LegacyIdentity AddIdentity(string identityName)
        {
            // Names are not checked, so adding the same name twice appends a second identity.
            LegacyIdentity newIdentity = new LegacyIdentity(identityName);
            mIdentities.Add(newIdentity);


            return newIdentity;
        }

        public string[] GetAllExtractFiles()
        {
            List<string> files = new List<string>();

            foreach (LegacyIdentity item in this.mIdentities)
            {
                // Duplicates are kept. If two identities both generated "a", the result contains
                // "a" twice.
                files.AddRange(item.GeneratedExtracts);
            }

            return files.ToArray();
        }

        public void Reset()
        {
            this.mIdentities.Clear();
            this.mUsedInWorkflow = false;
            this.mContainsDataFromDeserialization = false;
            // Instance now returns a new object. Any reference fetched earlier still points to the
            // old, cleared one.
            instance = new LegacyModel();
        }

        public string[] GetAllLegacyFilesConnectedToAnIdentity()
        {
            List<string> returnValue = new List<string>();
            foreach (LegacyIdentity item in mIdentities)
            {
                string[] identityFiles = item.Files;
                foreach (String singleFileString in identityFiles)
                {
                    // Uses case-sensitive string equality and keeps first-seen order. Identities
                    // with files {x, y} and {y, z} give {x, y, z}.
                    if (!returnValue.Contains(singleFileString))
                    {
                        returnValue.Add(singleFileString);
                    }
                }
            }
            
            return returnValue.ToArray();
        }
        #endregion
    }
}
