using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Management;
using System.Reflection;

namespace DVProjectAssistant.SupportRequest
{
    /// <summary>
    /// Helper class for getting all information for support request package
    /// </summary>
    internal static class RequestPackageHelper
    {
        /// <summary>
        /// Return the version string out of the file
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        internal static string GetVersionString(string file)
        {
            // Empty string, not null, is returned for an empty path or a missing file, so callers
            // can concatenate the result directly.
            string retVal = string.Empty;

            if (!string.IsNullOrEmpty(file))
            {
                if (File.Exists(file))
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(file);
                    // FileVersion can be null when the file carries no version resource, so a null
                    // can still come back for an existing file.
                    retVal = fvi.FileVersion;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns the path to the microsarGen.exe
        /// </summary>
        internal static string GetMicrosarGenPath(string pathCFG4Exe)
        {
            string retVal = string.Empty;

            if (!string.IsNullOrEmpty(pathCFG4Exe))
            {
                // Only the folder of the given exe is kept; MICROSARGEN_EXE_NAME is expected to
                // sit next to it. Whether that file exists is not checked.
                retVal = Path.GetDirectoryName(pathCFG4Exe);
                retVal = Path.Combine(retVal, RequestPackageResources.MICROSARGEN_EXE_NAME);
            }

            return retVal;
        }

        /// <summary>
        /// Return all DLL names and versions in the given folder.
        /// </summary>
        /// <param name="path"></param>
        /// <returns>Dictionary of file path and version</returns>
        internal static Dictionary<string, string> GetDllNamesAndVersion(string path)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(path))
            {
                if (Directory.Exists(path))
                {
                    // Only the top folder is scanned. Keys are full paths from GetFiles, so Add
                    // cannot meet a duplicate key.
                    string[] files = Directory.GetFiles(path, "*.dll", SearchOption.TopDirectoryOnly);

                    foreach (string file in files)
                    {
                        retVal.Add(file, GetVersionString(file));
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Return all exe name and versions in the given folder
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        internal static Dictionary<string, string> GetExeNamesAndVersion(string path)
        {
            Dictionary<string, string> retVal = new Dictionary<string, string>();

            if (!string.IsNullOrEmpty(path))
            {
                if (Directory.Exists(path))
                {
                    // Same rules as GetDllNamesAndVersion: top folder only, full paths as keys,
                    // empty dictionary for a missing folder.
                    string[] files = Directory.GetFiles(path, "*.exe", SearchOption.TopDirectoryOnly);

                    foreach (string file in files)
                    {
                        retVal.Add(file, GetVersionString(file));
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Return the containing folder of the given file
        /// </summary>
        /// <param name="pathFile"></param>
        /// <returns></returns>
        internal static string GetDirectory(string pathFile)
        {
            string retVal = string.Empty;

            if (!string.IsNullOrEmpty(pathFile))
            {
                if (File.Exists(pathFile))
                {
                    // Unlike GetVersionString, a path to a missing file gives an empty result
                    // rather than its folder.
                    retVal = Path.GetDirectoryName(pathFile);
                }
            }

            return retVal;
        }

        /// <summary>
        /// Return the path of the SIP Generators folder..
        /// On every SIP the Generators are in Generators/Components
        /// Also the path from registry can end with Components :-(
        /// </summary>
        /// <param name="sipPath"></param>
        /// <returns></returns>
        internal static string GetSIPGeneratorsDir(string sipPath)
        {
            string retVal = string.Empty;

            if (!string.IsNullOrEmpty(sipPath))
            {
                if (Directory.Exists(sipPath))
                {
                    // Example: "C:\SIP\Components\" is trimmed to "C:\SIP\Components" and its
                    // parent "C:\SIP" is returned; "C:\SIP" becomes
                    // "C:\SIP\Generators\Components".
                    string temp = sipPath;
                    // trim the last character if last character is a directory separator charachter
                    temp = temp.TrimEnd(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar });

                    // check if the last element is components, if so we need to take the path of the parent.
                    if (temp.EndsWith("Components"))
                    {
                        // EndsWith is case-sensitive and matches any name ending in "Components",
                        // such as "MyComponents", not just a whole folder name.
                        retVal = Directory.GetParent(temp).FullName;
                    }
                    else
                    {
                        // create the new path
                        temp = Path.Combine(temp, "Generators");
                        retVal = Path.Combine(temp, "Components");
                    }
                }
            }

            return retVal;

        }

        /// <summary>
        /// Get all sub tools and its versions in the given folder.
        /// This function excludes the tool itself
        /// </summary>
        /// <param name="path"></param>
        /// <param name="toolNameToExclude"></param>
        /// <returns></returns>
        internal static List<DVProjectAssistant.SupportRequest.RequestModel.Tool> GetSubTools(string path, string toolNameToExclude)
        {
            List<DVProjectAssistant.SupportRequest.RequestModel.Tool> retVal = new List<RequestModel.Tool>();

            if (!string.IsNullOrEmpty(path))
            {
                if (Directory.Exists(path))
                {
                    string[] files = Directory.GetFiles(path, "*.exe", SearchOption.TopDirectoryOnly);

                    DVProjectAssistant.SupportRequest.RequestModel.Tool tl = null;

                    foreach (string file in files)
                    {
                        // The match is by file name only and case-sensitive, so a differently
                        // cased name for the excluded tool is still listed.
                        if (!Path.GetFileName(file).Equals(toolNameToExclude))
                        {
                            tl = new RequestModel.Tool(Path.GetFileName(file));
                            tl.Path = file;
                            // Exists is set without a check, because the file was just returned by
                            // the directory listing.
                            tl.Exists = true;
                            tl.Version = GetVersionString(file);
                            retVal.Add(tl);
                        }

                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns a list with all dependend config files for the tool.
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        internal static List<DVProjectAssistant.SupportRequest.RequestModel.DependendFile> GetDependendFiles(string path)
        {
            List<DVProjectAssistant.SupportRequest.RequestModel.DependendFile> retVal = new List<RequestModel.DependendFile>();

            if (!string.IsNullOrEmpty(path))
            {
                if (Directory.Exists(path))
                {
                    // Only *.config files in the top folder are collected. Their contents are not
                    // read, only name and path.
                    string[] files = Directory.GetFiles(path, "*.config", SearchOption.TopDirectoryOnly);

                    DVProjectAssistant.SupportRequest.RequestModel.DependendFile df = null;

                    foreach (string file in files)
                    {
                        df = new RequestModel.DependendFile(Path.GetFileName(file));
                        df.Path = file;
                        retVal.Add(df);
                    }
                }
            }

            return retVal;
        }

        internal static string GetDaVinciSharedComponentesPath()
        {
            string retVal = string.Empty;

            // Based on the Common Program Files folder, so a 32-bit process on 64-bit Windows gets
            // the x86 variant.
            string programFilesFolder = DVProjectAssistant.ExtTools.ToolFactory.CommonProgramFiles;

            // build the path
            retVal = Path.Combine(programFilesFolder, "Vector");
            retVal = Path.Combine(retVal, "DaVinci");

            return retVal;
        }

        internal static string GetSystemPath()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.System);
        }

        internal static List<DVProjectAssistant.SupportRequest.RequestModel.DLL> GetMsXMLs()
        {
            List<DVProjectAssistant.SupportRequest.RequestModel.DLL> retVal = new List<RequestModel.DLL>();

            string systemFolder = GetSystemPath();

            // get all dlls with startname msxml in system folder
            if (!string.IsNullOrEmpty(systemFolder))
            {
                if (Directory.Exists(systemFolder))
                {
                    // Example matches are msxml3.dll and msxml6.dll. System is redirected for
                    // 32-bit processes on 64-bit Windows, so the parsers found depend on process
                    // bitness.
                    string[] files = Directory.GetFiles(systemFolder, "msxml*.dll", SearchOption.TopDirectoryOnly);

                    DVProjectAssistant.SupportRequest.RequestModel.DLL dl = null;

                    foreach (string file in files)
                    {
                        dl = new RequestModel.DLL(Path.GetFileName(file));
                        dl.Path = file;
                        dl.Version = GetVersionString(file);
                        retVal.Add(dl);
                    }
                }
            }

            return retVal;
        }

        internal static string GetPAInstallationDir()
        {
            string vectorFolder = GetDaVinciSharedComponentesPath();
            return Path.Combine(vectorFolder, "ProjectAssistant");
        }

        /// <summary>
        /// Returns the PA version number out of the AssemblyInfo
        /// </summary>
        /// <returns></returns>
        internal static string GetPAVersion()
        {
            // This is the assembly version, not the file version read elsewhere through
            // FileVersionInfo, so the two can differ.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
