/*
 * Groups Identity objects under one name and InputFile. The name and file are fixed at
 * construction, and callers fill the live Identities list, which starts empty.
 */
using System.Collections.Generic;

namespace DVProjectAssistant.Forms.MultiConfig.Model
{
    public class Cluster
    {
        private string mName;

        private List<Identity> mIdentities;

        private InputFile mFile;

        public Cluster(string name, InputFile file)
        {
            mName = name;
            mFile = file;
            mIdentities = new List<Identity>();
        }

        public List<Identity> Identities
        {
            get { return mIdentities; }
        }

        public InputFile File
        {
            get { return mFile; }
        }

        public string Name
        {
            get { return mName; }
        }

        public override string ToString()
        {
            // Name "Main" with file name "a.cfg" gives "Main [a.cfg]"; a null file throws here.
            return mName + " [" + mFile.FileName + "]";
        }
    }
}
