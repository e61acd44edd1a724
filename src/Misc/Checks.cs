/*
 * Runs file and folder existence checks for settings values and records why a check failed. Each
 * check replaces the shared static message list before it validates, so GetLastErrorMessages
 * reports only the most recent check. Relative paths are resolved against the current project's
 * folder before they are tested.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DVProjectAssistant.Misc
{
    public static class Checks
    {
        /// <summary>
        /// Shared by every check and replaced on each call, so messages from one check are lost
        /// when the next check starts.
        /// </summary>
        private static List<string> mMsgs;
        private static char[] mTrims = { '.', Path.DirectorySeparatorChar };

        public static bool CheckFile(string file)
        {
            bool hasError = false;
            mMsgs = new List<string>();

            try
            {
                if (!string.IsNullOrEmpty(file))
                {
                    // A relative path is resolved only when a project folder is known. For
                    // example, "data\a.txt" with project folder "C:\P" becomes "C:\P\data\a.txt",
                    // and FileInfo.FullName also normalises segments such as "..".
                    if (!Path.IsPathRooted(file) && !string.IsNullOrEmpty(DataModel.Project.Instance.Additional.ProjectFolder))
                    {
                        FileInfo info = new FileInfo(DataModel.Project.Instance.Additional.ProjectFolder + Path.DirectorySeparatorChar + file);
                        file = info.FullName;
                    }

                    if (!File.Exists(file))
                    {
                        hasError = true;
                        mMsgs.Add(Resources.MSG_CHECK_ERR_FILE_NOT_EXIST);
                    }
                }
                else
                {
                    hasError = true;
                    mMsgs.Add(Resources.MSG_CHECK_ERR_FILE_EMPTY);
                }
            }
            catch (Exception ex)
            {
                hasError = true;
                mMsgs.Add(Resources.MSG_CHECK_ERR_PATH_INVALID + ex.Message);
            }

            return !hasError;
        }

        public static bool CheckFolder(string folder)
        {
            bool hasError = false;
            mMsgs = new List<string>();

            if (!string.IsNullOrEmpty(folder))
            {
                string folderRooted = folder;

                if (!Path.IsPathRooted(folderRooted))
                {
                    // Unlike CheckFile, the relative folder is resolved through
                    // Helper.ResolvePath, and it is resolved even when no project folder is set.
                    folderRooted = Helper.ResolvePath(DataModel.Project.Instance.Additional.ProjectFolder, folder);
                }

                if (!Directory.Exists(folderRooted))
                {
                    hasError = true;
                    mMsgs.Add(Resources.MSG_CHECK_ERR_FOLDER_NOT_EXIST);
                }
            }
            else
            {
                hasError = true;
                mMsgs.Add(Resources.MSG_CHECK_ERR_FOLDER_EMPTY);
            }

            return !hasError;
        }

        public static bool CheckSIPSupport(string path)
        {
            bool hasError = false;
            mMsgs = new List<string>();

            return !hasError;
        }

        /// <summary>
        /// Returns one line for each message from the last check, or an empty string if that check
        /// passed. It must be called after a check has run, because the list is created only by a
        /// check.
        /// </summary>
        public static string GetLastErrorMessages()
        {
            StringBuilder builder = new StringBuilder();
            foreach (string msg in mMsgs)
            {
                builder.AppendLine(msg);
            }

            return builder.ToString();
        }
    }
}
