/*
 * Holds one input file path with the clusters read from it and a flag marking it as FrTp-related.
 * The cluster list starts empty and is returned directly, so callers fill it in place. FileName
 * gives only the file-name part of the stored path.
 */
using System.Collections.Generic;
using System.IO;

namespace DVProjectAssistant.Forms.MultiConfig.Model
{
    public class InputFile
    {
        //member variables
        private string mFilePath;
        private List<Cluster> mClusters;
        private bool mIsFrTp;

        //constructor
        public InputFile(string path)
        {
            mFilePath = path;
            mClusters = new List<Cluster>();
            mIsFrTp = false;
        }

        //properties
        public List<Cluster> Clusters
        {
            get { return mClusters; }
        }

        public string FilePath
        {
            get { return mFilePath; }
        }

        public bool IsFrTp
        {
            get { return mIsFrTp; }
            set { mIsFrTp = value; }
        }

        public string FileName
        {
            get { return Path.GetFileName(mFilePath); }
        }
    }
}
