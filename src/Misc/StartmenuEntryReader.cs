using System.Collections.Generic;
using System.IO;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Determines all installed DVPA versions with their corresponding paths
    /// </summary>
    internal class StartmenuEntryReader
    {
        private string mFldStartMenu;
        private string mFldASR;

        /// <summary>
        /// The root is the current user's start menu plus the configured project folder name.
        /// </summary>
        public StartmenuEntryReader()
        {
            mFldStartMenu = StartmenuEntryHelper.GetCurrentUsersStartmenuPath();

            this.mFldASR = mFldStartMenu + Path.DirectorySeparatorChar + Resources.STARTMENU_ASR_PRJ;
        }

        internal string GetStartMenuEntryRoot()
        {
            return this.mFldASR;
        }

        /// <summary>
        /// Returns the names of all entries below the start menu root.
        /// </summary>
        internal string[] GetEntries()
        {
            List<string> installations = new List<string>();
                        
            DirectoryInfo di = new DirectoryInfo(this.mFldASR);
            if (di.Exists)
            {
                DirectoryInfo[] subDirs = di.GetDirectories();
                foreach (DirectoryInfo s in subDirs)
                {
                    installations.Add(s.Name);
                }
            }   

            return installations.ToArray();
        }
    }
}
