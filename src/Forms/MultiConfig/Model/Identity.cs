using System.Collections.Generic;

namespace DVProjectAssistant.Forms.MultiConfig.Model
{
    /// <summary>
    /// One identity of a multi-configuration: its name, the clusters and FlexRay TP files assigned
    /// to it, and the ECU extract generated for it. Two identities are equal when their names are
    /// (ordinal), so the model's lists and maps hold one entry per name.
    /// </summary>
    public class Identity
    {
        private string mName;
        private List<Cluster> mClusters = new List<Cluster>();
        private List<IsoFrTp> mFrTps = new List<IsoFrTp>();

        public Identity(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public List<Cluster> Clusters
        {
            get { return mClusters; }
        }

        public List<IsoFrTp> FrTps
        {
            get { return mFrTps; }
        }

        public string Extract { get; set; }

        public override bool Equals(object obj)
        {
            Identity other = obj as Identity;
            return other != null && string.Equals(mName, other.mName);
        }

        public override int GetHashCode()
        {
            return mName == null ? 0 : mName.GetHashCode();
        }

        public override string ToString()
        {
            return mName;
        }
    }
}
