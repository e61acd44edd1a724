/*
 * Builds external tool callers by application type and finds tool executables on disk. GetCaller
 * maps each type to its caller, and FindToolExe searches a folder tree for an executable name.
 * Either one reports "nothing found" rather than throwing: GetCaller returns null, and FindToolExe
 * returns an empty string. CommonProgramFiles gives the shared folder, with a fallback for systems
 * that name none.
 */
using System;
using System.IO;
using System.Management;

namespace DVProjectAssistant.ExtTools
{
    public class ToolFactory
    {
        #region methods

        public static IToolCall GetCaller(ApplicationType app, string path)
        {      
            // Stays null for an unlisted type, or when Initial or Update gets a null or empty
            // path, so callers must check for null.
            IToolCall tool = null;
           
            switch (app)
            {
                case ApplicationType.Initial:
                    if (!String.IsNullOrEmpty(path))
                    {
                        tool = new ToolInitial(path);
                    }
                    break;
                case ApplicationType.Update:
                    if (!String.IsNullOrEmpty(path))
                    {
                        tool = new ToolUpdate(path);
                    }
                    break;
                case ApplicationType.DVWorkspace_New:
                    tool = new ToolDvDEV_New();
                    break;
                case ApplicationType.DVWorkspace_Update:
                    tool = new ToolDvDEV_Update();
                    break;

            }

            return tool;
        }

        /// <summary>
        /// The common program files folder, below which the shared tools are installed. Where the
        /// system names none (Mono off Windows), the CommonProgramFiles environment variable, which
        /// Windows sets to the same folder.
        /// </summary>
        public static string CommonProgramFiles
        {
            get
            {
                string path = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                return string.IsNullOrEmpty(path) ? Environment.GetEnvironmentVariable("CommonProgramFiles") ?? string.Empty : path;
            }
        }

        public static string FindToolExe(string path, string exeName)
        {
            string foundPath = String.Empty;

            // A missing folder, denied access or an invalid name falls into the empty catch, and
            // the result stays the empty string.
            try
            {
                // The search covers all subfolders and takes the first match. The order is set by
                // the file system, so when there are several copies the choice is not fixed.
                string[] foundFiles = Directory.GetFiles(path, exeName, SearchOption.AllDirectories);
                if (foundFiles != null && foundFiles.Length > 0)
                {
                    foundPath = foundFiles[0];
                }
            }
            catch
            {
            }

            return foundPath;
        }

        #endregion  
    }
}
