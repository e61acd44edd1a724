using System.Diagnostics;
using System.IO;
using DVProjectAssistant.DataModel;

namespace DVProjectAssistant.ExtTools
{
    class Explorer
    {
        /// <summary>
        /// Opens the given path in Windows Explorer.
        /// </summary>
        /// <param name="path">The path</param>
        internal static void OpenInExplorer(string path)
        {
            // Process.Start hands the path to the shell, so a folder opens in Explorer, while a
            // file opens in the program associated with it.
            Process.Start(path);
        }

        /// <summary>
        /// Opens the Project Folder in Windows Explorer.
        /// </summary>
        internal static void OpenProjectFolderInExplorer()
        {
            OpenInExplorer(GetProjectFolder());
        }
        
        /// <summary>
        /// Only an existing directory counts as openable, so a path to a file returns false here.
        /// </summary>
        internal static bool PathIsOpenable(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Check the given Project Folder is accessible in Windows Explorer.
        /// </summary>
        internal static bool ProjectFolderIsOpenable
        {
            get { return Directory.Exists(GetProjectFolder()); }
        }

        /// <summary>
        /// Read again on every call, so the checks and the opening follow the project that is
        /// current at that moment.
        /// </summary>
        private static string GetProjectFolder()
        {
            return Project.Instance.Additional.ProjectFolder;
        }

    }
}
