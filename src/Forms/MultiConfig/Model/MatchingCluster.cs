/*
 * Holds a matching cluster's name, its list of identities, and an optional link to an original
 * Cluster that starts out as null. Identities returns the list itself, so callers add to it
 * directly.
 */
using System.Collections.Generic;

namespace DVProjectAssistant.Forms.MultiConfig.Model
{
    public class MatchingCluster
    {
        private string mName;
        private List<MatchingClusterIdentity> mIdentities;
        private Cluster mOrgCluster;

        public MatchingCluster(string name)
        {
            mName = name;
            mIdentities = new List<MatchingClusterIdentity>();
            mOrgCluster = null;
        }

        public List<MatchingClusterIdentity> Identities
        {
            get { return this.mIdentities; }
        }

        public string Name
        {
            get { return mName; }
            set { mName = value; }
        }

        public Cluster OrgCluster
        {
            get { return this.mOrgCluster; }
            set { this.mOrgCluster = value; }
        }

        public string GetDisplayName()
        {
            // The display text is the resource prefix followed by the name in parentheses; a null
            // name gives empty parentheses.
            return Properties.Resources.IMC_MATCHING_CLUSTERS_NAME + " (" + mName + ")";
        }
    }
}
