/*
 * Creates folders under the current user's start menu: one root folder named by a resource string,
 * and project folders inside it. The constructor stores the start menu path, CreateRoot sets
 * mFldASR and makes the root folder if it is missing, and CreateProject uses mFldASR, calling
 * CreateRoot first when it is still empty. Both creating methods return the folder's full path on
 * success, or an empty string after logging an error. GetPath only computes the expected project
 * path and does not touch the disk.
 */
using System;
using System.IO;

namespace DVProjectAssistant.Misc
{
    public class StartmenuEntryCreator
    {
        private string mFldStartMenu;
        private string mFldASR;

        /// <summary>
        /// Initializes the creator with the startmenu path of the current user.
        /// </summary>
        public StartmenuEntryCreator()
        {
            mFldStartMenu = StartmenuEntryHelper.GetCurrentUsersStartmenuPath();
            mFldASR = null;
        }

        public string CreateRoot()
        {
            // Set before any disk check, so mFldASR is non-empty after the first call even if
            // creating the folder fails.
            mFldASR = mFldStartMenu + Path.DirectorySeparatorChar + Resources.STARTMENU_ASR_PRJ;

            DirectoryInfo dirStartMenu = new DirectoryInfo(mFldStartMenu);
            DirectoryInfo dirASR = new DirectoryInfo(mFldASR);

            // create folder only if necessary
            if (dirASR.Exists)
            {
                return dirASR.FullName;
            }

            // create subdir
            try
            {
                dirASR = dirStartMenu.CreateSubdirectory(Resources.STARTMENU_ASR_PRJ);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_SM_ERR_SUB_DIR_P1 + mFldASR + LogMessages.LOG_SM_ERR_SUB_DIR_P3 + ex.Message);
            }
            
            // If CreateSubdirectory threw, dirASR still points at the missing folder, so this
            // check fails and the method returns an empty string.
            if (dirASR.Exists)
            {
                return dirASR.FullName;
            }

            return string.Empty;
        }

        /// <summary>
        /// Creates the startmenu entries according to STARTMENU_ASR_PRJ Name and Prj Name
        /// </summary>
        public string CreateProject(string prjName)
        {
            string path = mFldASR + Path.DirectorySeparatorChar + prjName;
            DirectoryInfo dirPrj = new DirectoryInfo(path);

            if (string.IsNullOrEmpty(mFldASR))
            {
                if (string.IsNullOrEmpty(CreateRoot()))
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_SM_ERR_RETR_PATH_P1 + path + LogMessages.LOG_SM_ERR_RETR_PATH_P3);
                }
            }

            // If CreateRoot failed, mFldASR is still set but the folder does not exist, so the
            // method skips to the empty result.
            DirectoryInfo dirASR = new DirectoryInfo(mFldASR);
            if (dirASR != null && dirASR.Exists)
            {
                // create folder only if necessary
                try
                {
                    // Returns the folder whether it is new or already existed, so calling this for
                    // an existing project still succeeds.
                    dirPrj = dirASR.CreateSubdirectory(prjName);
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_SM_ERR_RETR_PATH_P1 + path + LogMessages.LOG_SM_ERR_RETR_PATH_P3_REASON + ex.Message);
                }

                if (dirPrj != null && dirPrj.Exists)
                {
                    return dirPrj.FullName;
                }

                Logger.Instance.LogMessage(LogMessages.LOG_SM_ERR_RETR_PATH_P1 + path + LogMessages.LOG_SM_ERR_RETR_PATH_P3);
            }

            return string.Empty;
        }


        
        /// <summary>
        /// Reads the start menu path again instead of using mFldStartMenu, and does not need
        /// CreateRoot to have run.
        /// </summary>
        public string GetPath(string prjName)
        {
            string path;
            path = StartmenuEntryHelper.GetCurrentUsersStartmenuPath()
                + Path.DirectorySeparatorChar + Resources.STARTMENU_ASR_PRJ + Path.DirectorySeparatorChar + prjName;
            
            return path;
        }
    }
}
