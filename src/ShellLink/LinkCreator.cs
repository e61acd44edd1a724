/*
 * Builds Windows shortcut files for a project's tools and folders from an IDataModel. Each link is
 * made by filling one Link object and saving it up to twice. The first save goes into the
 * project's config folder, with arguments relative to that folder. If a start-menu path is given,
 * the same object then gets the project folder as working directory and rewritten arguments, and
 * is saved again there. Public and internal entry points pick a link file name from resources and
 * hand it to a private builder for each target; the configurator builders also read the tool's
 * file version to choose between two argument layouts. Every entry point catches exceptions and
 * reports them as false, and returns true otherwise, even in cases where it writes nothing.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace DVProjectAssistant.ShellLink
{
    /// <summary>
    /// Create lnk-file
    /// </summary>
    public static class LinkCreator
    {
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        public static bool CreateLinkCFG(DataModel.IDataModel prj, string startMenuPath)
        {
            // The outer try also covers CreateLinkCFG5 and CreateLinkCFG4, which have no handler
            // of their own, so an exception thrown there (for example from a too-short ECUC
            // string) comes back as false.
            try
            {
                // Params
                Link lnk = new Link();
                // ExePath takes the resolved tool path, while RelativeExePath is computed from the
                // unresolved prj.Tools.CFG against the project folder; both stay on the link for
                // both saves.
                lnk.ExePath = Misc.Helper.ResolvePath(prj.Tools.CFG);
                lnk.RelativeExePath = Misc.Helper.MakePathRelative(prj.Tools.CFG, prj.Additional.ProjectFolder);
                // Version
                bool isVersion5 = false;
                // This inner try isolates the version probe: if the version info cannot be read,
                // the version 5 layout is chosen instead of aborting link creation.
                try
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Misc.Helper.ResolvePath(prj.Tools.CFG));
                    // Only a major version of exactly 4 picks the older layout. For example, 4.3
                    // goes to CreateLinkCFG4, while 5.1, 6.0, or a file whose version info reports
                    // major 0 goes to CreateLinkCFG5.
                    if (fvi.FileMajorPart == 4)
                        isVersion5 = false;
                    else
                        isVersion5 = true;
                }
                catch
                {
                    isVersion5 = true;
                }
                if (isVersion5)
                {
                    return CreateLinkCFG5(lnk, prj, startMenuPath);
                }
                else
                {
                    return CreateLinkCFG4(lnk, prj, startMenuPath);
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Writes the two links for a version 5 configurator, passing the project's .dpa file after
        /// a --project switch; the caller has already set the executable paths on lnk and handles
        /// any exception.
        /// </summary>
        private static bool CreateLinkCFG5(Link lnk, DataModel.IDataModel prj, string startMenuPath)
        {
            // On Windows Path.Combine yields .\..\Name.dpa, where the .. step climbs from the
            // config folder that holds this link to the project folder, which holds only if
            // PATH_CONFIG is a single folder directly under the project folder.
            lnk.Arguments = "--project " + Path.Combine(Path.Combine(".", ".."), prj.General.Name + ".dpa");
            // No WorkingDir is set yet for this first save, so the config-folder link carries only
            // the arguments and the executable paths.
            lnk.Save(prj.Additional.ProjectFolder +
                Path.DirectorySeparatorChar +
                Properties.Resources.PATH_CONFIG +
                Path.DirectorySeparatorChar +
                Properties.Resources.SH_LNK_NAME_CFG +
                Properties.Resources.SH_LNK_EXTENSION);
            // Copy link to start menu
            if (!string.IsNullOrEmpty(startMenuPath))
            {
                // WorkingDir and Arguments are changed on the same object after the first save, so
                // the order matters: setting them earlier would put the project-folder working
                // directory and the shorter path into the config-folder link as well.
                lnk.WorkingDir = prj.Additional.ProjectFolder;
                // With the project folder as working directory, the project file is addressed
                // directly, e.g. --project .\Demo.dpa for a project named Demo.
                lnk.Arguments = "--project " + Path.Combine(".", prj.General.Name + ".dpa");
                lnk.Save(startMenuPath +
                    Path.DirectorySeparatorChar +
                    Properties.Resources.SH_LNK_NAME_CFG +
                    Properties.Resources.SH_LNK_EXTENSION);
            }
            return true;
        }
        /// <summary>
        /// Writes the two links for a version 4 configurator, whose arguments depend on whether the
        /// project uses a split configuration; like CreateLinkCFG5 it leaves exception handling to
        /// the caller.
        /// </summary>
        private static bool CreateLinkCFG4(Link lnk, DataModel.IDataModel prj, string startMenuPath)
        {
            // SIP
            string sip = prj.Folders.SIP;
            // A relative SIP path is rebased from the project folder to the config folder one
            // level below it; a rooted path is kept untouched, including any surrounding
            // whitespace.
            if (!Path.IsPathRooted(sip))
            {
                sip = sip.Trim();
                // On Windows, .\SIP becomes .\..\SIP by inserting ..\ after the first two
                // characters, while a bare SIP becomes ..\SIP.
                if (sip.StartsWith("." + Path.DirectorySeparatorChar))
                {
                    sip = sip.Insert(2, ".." + Path.DirectorySeparatorChar);
                }
                else
                {
                    sip = ".." + Path.DirectorySeparatorChar + sip;
                }
            }
            // A split configuration passes only the unquoted .dpa path. Otherwise the configurator
            // gets a quoted file built from the ECUC folder, the project name and the
            // SH_LNK_ARGS_CFG resource, followed by -sip and the quoted SIP path.
            if (prj.Additional.IsSplittedConfig)
            {
                lnk.Arguments = Path.Combine(Path.Combine(".", ".."), prj.General.Name + ".dpa");
            }
            else
            {
                // ECUC is rebased by inserting ..\ at index 2, so it is expected to start with a
                // two-character prefix such as .\, e.g. .\Config\ECUC becomes .\..\Config\ECUC; a
                // null value or one shorter than two characters makes this throw, which
                // CreateLinkCFG turns into false.
                lnk.Arguments = 
                    "\"" +
                    prj.Folders.ECUC.Insert(2, ".." + Path.DirectorySeparatorChar) +
                    Path.DirectorySeparatorChar +
                    prj.General.Name +
                    Properties.Resources.SH_LNK_ARGS_CFG +
                    "\"" +
                    " -sip " +
                    "\"" +
                    sip +
                    "\"";
            }
            // The config-folder link is saved before the start-menu block changes WorkingDir and
            // Arguments on the same object.
            lnk.Save(prj.Additional.ProjectFolder +
                Path.DirectorySeparatorChar +
                Properties.Resources.PATH_CONFIG +
                Path.DirectorySeparatorChar +
                Properties.Resources.SH_LNK_NAME_CFG +
                Properties.Resources.SH_LNK_EXTENSION);
            // Copy link to start menu
            if (!string.IsNullOrEmpty(startMenuPath))
            {
                lnk.WorkingDir = prj.Additional.ProjectFolder;
                // For the start-menu copy the ECUC and SIP values are used exactly as stored, not
                // rebased, because they are relative to the project folder that has just become
                // the working directory; SIP here is also left untrimmed.
                if (prj.Additional.IsSplittedConfig)
                {
                    lnk.Arguments = Path.Combine(".", prj.General.Name + ".dpa");
                }
                else
                {
                    lnk.Arguments =
                        "\"" +
                        prj.Folders.ECUC +
                        Path.DirectorySeparatorChar +
                        prj.General.Name +
                        Properties.Resources.SH_LNK_ARGS_CFG +
                        "\"" +
                        " -sip " +
                        "\"" +
                        prj.Folders.SIP +
                        "\"";
                }
                lnk.Save(startMenuPath +
                    Path.DirectorySeparatorChar +
                    Properties.Resources.SH_LNK_NAME_CFG +
                    Properties.Resources.SH_LNK_EXTENSION);
            }
            return true;
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        public static bool CreateLinkDEV(DataModel.IDataModel prj, string startMenuPath)
        {
            // Any exception, including a null DvWs reaching Trim, ends in the catch and gives a
            // false result.
            try
            {
                // Params
                Link lnk = new Link();
                // Unlike the configurator links, ExePath is taken as stored in prj.Tools.DEV, with
                // no ResolvePath call and no RelativeExePath.
                lnk.ExePath = prj.Tools.DEV;
                // DVWS
                if (Path.IsPathRooted(prj.References.DvWs))
                {
                    lnk.Arguments = "\"" + prj.References.DvWs + "\"";
                }
                else if (prj.References.DvWs.Trim().StartsWith("." + Path.DirectorySeparatorChar))
                {
                    // A relative DvWs is rebased to the config folder the same way as the SIP path
                    // in CreateLinkCFG4: .\Work\ws becomes .\..\Work\ws and Work\ws becomes
                    // ..\Work\ws, each trimmed and quoted.
                    lnk.Arguments = "\"" + prj.References.DvWs.Trim().Insert(2, ".." + Path.DirectorySeparatorChar) + "\"";
                }
                else
                {
                    lnk.Arguments = "\"" + ".." + Path.DirectorySeparatorChar + prj.References.DvWs.Trim() + "\"";
                }
                lnk.Save(prj.Additional.ProjectFolder +
                    Path.DirectorySeparatorChar +
                    Properties.Resources.PATH_CONFIG +
                    Path.DirectorySeparatorChar +
                    Properties.Resources.SH_LNK_NAME_DEV +
                    Properties.Resources.SH_LNK_EXTENSION);
                // Copy link to start menu
                if (!string.IsNullOrEmpty(startMenuPath))
                {
                    lnk.WorkingDir = prj.Additional.ProjectFolder;
                    // The start-menu copy goes back to the raw, untrimmed DvWs, which is read
                    // relative to the project folder set as WorkingDir just above.
                    lnk.Arguments = "\"" + prj.References.DvWs + "\"";
                    lnk.Save(startMenuPath +
                        Path.DirectorySeparatorChar +
                        Properties.Resources.SH_LNK_NAME_DEV +
                        Properties.Resources.SH_LNK_EXTENSION);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        public static bool CreateLinkGENy(DataModel.IDataModel prj, string startMenuPath)
        {
            // The file name passed on is a name resource plus SH_LNK_EXTENSION; the GENy and FBL
            // GENy entry points share one builder and differ only in that name.
            return CreateLinkGENyInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_GENY + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        public static bool CreateLinkUpdate(DataModel.IDataModel prj, string startMenuPath)
        {
            // The Update, Edit, SIP and project-folder entry points follow the same pattern, each
            // handing a resource-built file name to its shared private builder.
            return CreateLinkUpdateInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_UPDATE + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        public static bool CreateLinkEdit(DataModel.IDataModel prj, string startMenuPath)
        {
            return CreateLinkEditInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_EDIT + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        public static bool CreateLinkSIP(DataModel.IDataModel prj, string startMenuPath)
        {
            return CreateLinkSIPInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_SIP + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        public static bool CreateLinkProjectFolder(DataModel.IDataModel prj, string startMenuPath)
        {
            return CreateLinkProjectFolderInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_PRJ + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link for GENy Fbl
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        internal static bool CreateLinkGENyFBL(DataModel.IDataModel prj, string startMenuPath)
        {
            // The FBL entry points are internal and reuse the same private builders as the public
            // ones, each with its own link name.
            return CreateLinkGENyInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_GENY_FBL + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link for SIP Fbl
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        internal static bool CreateLinkSIPFBL(DataModel.IDataModel prj, string startMenuPath)
        {
            return CreateLinkSIPInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_SIP_FBL + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link for prj folder Fbl
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        internal static bool CreateLinkProjectFolderFBL(DataModel.IDataModel prj, string startMenuPath)
        {
            return CreateLinkProjectFolderInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_PRJ_FBL + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link for Edit Fbl
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        internal static bool CreateLinkEditFBL(DataModel.IDataModel prj, string startMenuPath)
        {
            return CreateLinkEditInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_EDIT_FBL + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link for Update Fbl
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        internal static bool CreateLinkUpdateFBL(DataModel.IDataModel prj, string startMenuPath)
        {
            return CreateLinkUpdateInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_UPDATE_FBL + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link for Cfg Fbl
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        internal static bool CreateLinkCfgFBL(DataModel.IDataModel prj, string startMenuPath)
        {
            // The FBL configurator link goes through CreateLinkCfgInternal rather than
            // CreateLinkCFG, so it gets icon index 1 and never receives the ECUC or -sip
            // arguments.
            return CreateLinkCfgInternal(prj, startMenuPath, Properties.Resources.SH_LNK_NAME_CFG_FBL + Properties.Resources.SH_LNK_EXTENSION);
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        private static bool CreateLinkCfgInternal(DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            try
            {
                // Params
                Link lnk = new Link();
                // As in CreateLinkCFG, ExePath is resolved while RelativeExePath is derived from
                // the raw tool path.
                lnk.ExePath = Misc.Helper.ResolvePath(prj.Tools.CFG);
                lnk.RelativeExePath = Misc.Helper.MakePathRelative(prj.Tools.CFG, prj.Additional.ProjectFolder);
                // Icon index 1 is set only on this configurator path; CreateLinkCFG does not touch
                // IconIndex.
                lnk.IconIndex = 1;
                // Version check
                bool isVersion5 = false;
                // Same version probe as in CreateLinkCFG: major version 4 selects the version 4
                // layout, and any other major version or a read failure selects version 5.
                try
                {
                    FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Misc.Helper.ResolvePath(prj.Tools.CFG));
                    if (fvi.FileMajorPart == 4)
                        isVersion5 = false;
                    else
                        isVersion5 = true;
                }
                catch
                {
                    isVersion5 = true;
                }
                // Create Link
                if (isVersion5)
                {
                    return CreateLinkCFG5Internal(lnk, prj, startMenuPath, linkname);
                }
                else
                {
                    return CreateLinkCFG4Internal(lnk, prj, startMenuPath, linkname);
                }
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Version 5 layout for a caller-supplied link name; the argument is built by concatenation
        /// instead of Path.Combine and comes out as --project .\..\Name.dpa on Windows.
        /// </summary>
        private static bool CreateLinkCFG5Internal(Link lnk, DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            lnk.Arguments = "--project " + "." + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + prj.General.Name + ".dpa";
            lnk.Save(prj.Additional.ProjectFolder +
                Path.DirectorySeparatorChar +
                Properties.Resources.PATH_CONFIG +
                Path.DirectorySeparatorChar + linkname);
            // Copy link to start menu
            if (!string.IsNullOrEmpty(startMenuPath))
            {
                lnk.WorkingDir = prj.Additional.ProjectFolder;
                // This start-menu argument uses a literal backslash rather than
                // Path.DirectorySeparatorChar, giving e.g. --project .\Demo.dpa.
                lnk.Arguments = "--project " + ".\\" + prj.General.Name + ".dpa";
                lnk.Save(startMenuPath +
                    Path.DirectorySeparatorChar +
                    linkname);
            }
            return true;
        }
        /// <summary>
        /// This version 4 layout passes only the .dpa path, with no --project switch and no
        /// split-configuration check, so ECUC and SIP play no part.
        /// </summary>
        private static bool CreateLinkCFG4Internal(Link lnk, DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            lnk.Arguments = "." + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + prj.General.Name + ".dpa";
            lnk.Save(prj.Additional.ProjectFolder +
                Path.DirectorySeparatorChar +
                Properties.Resources.PATH_CONFIG +
                Path.DirectorySeparatorChar + linkname);
            // Copy link to start menu
            if (!string.IsNullOrEmpty(startMenuPath))
            {
                lnk.WorkingDir = prj.Additional.ProjectFolder;
                lnk.Arguments = ".\\" + prj.General.Name + ".dpa";
                lnk.Save(startMenuPath +
                    Path.DirectorySeparatorChar +
                    linkname);
            }
            return true;
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        private static bool CreateLinkGENyInternal(DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            // If the start-menu save throws after the config-folder save succeeded, the method
            // still returns false even though one link file was already written.
            try
            {
                // Params
                Link lnk = new Link();
                lnk.ExePath = Misc.Helper.ResolvePath(prj.Tools.GENy);
                lnk.RelativeExePath = Misc.Helper.MakePathRelative(prj.Tools.GENy, prj.Additional.ProjectFolder);
                lnk.IconIndex = 1;
                // Same two-save pattern for GENy: .\..\Name.dpa from the config folder, then
                // .\Name.dpa with the project folder as working directory for the start-menu copy.
                lnk.Arguments = "." + Path.DirectorySeparatorChar + ".." + Path.DirectorySeparatorChar + prj.General.Name + ".dpa";
                lnk.Save(prj.Additional.ProjectFolder +
                    Path.DirectorySeparatorChar +
                    Properties.Resources.PATH_CONFIG +
                    Path.DirectorySeparatorChar + linkname);
                // Copy link to start menu
                if (!string.IsNullOrEmpty(startMenuPath))
                {
                    lnk.WorkingDir = prj.Additional.ProjectFolder;
                    lnk.Arguments = ".\\" + prj.General.Name + ".dpa";
                    lnk.Save(startMenuPath +
                        Path.DirectorySeparatorChar +
                        linkname);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Get the Windows folder
        /// </summary>
        /// <returns></returns>
        private static string GetExplorerPath()
        {
            // Environment.SpecialFolder.Windows not availible on 98, 98SE and Me (as well the possib. to set this as an environment variable)
            // so, it has to be this way
            string systemRoot = Environment.GetEnvironmentVariable("windir");
            // Falls back to SystemRoot when windir is unset or empty; if both are missing the
            // result is null or empty, and the explorer-based builders then write no link but
            // still return true.
            if (string.IsNullOrEmpty(systemRoot))
            {
                // on windows NT systems it should be one or the other 
                systemRoot = Environment.GetEnvironmentVariable("SystemRoot");
            }

            return systemRoot;
        }
        /// <summary>
        /// Set PA executable path
        /// </summary>
        /// <param name="lnk">Link</param>
        private static void SetPAExePath(Link lnk)
        {
            string path = null;
            // The choice depends only on Misc.OS_Functions.Is64BitOperatingSystem; the chosen
            // string is then joined with COMMON_PROG_PATH_PA by Path.Combine, which returns the
            // second part alone if that part is rooted.
            if (Misc.OS_Functions.Is64BitOperatingSystem())
            {
                path = Properties.Resources.ENV_VAR_COMMON_PROG_64BIT;
            }
            else
            {
                path = Properties.Resources.ENV_VAR_COMMON_PROG_32BIT;
            }
            lnk.ExePath = Path.Combine(path, Properties.Resources.COMMON_PROG_PATH_PA);
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        private static bool CreateLinkSIPInternal(DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            try
            {
                // The folder opened is two levels above the SIP folder, found by three
                // GetDirectoryName steps, the first of which, after a separator is appended, only
                // drops that separator; e.g. C:\P\Ext\SIP\Core gives C:\P\Ext\SIP\Core, then
                // C:\P\Ext\SIP, then C:\P\Ext.
                string folder = prj.Folders.SIP;
                if (!string.IsNullOrEmpty(folder))
                {
                    folder = Path.GetDirectoryName(folder + Path.DirectorySeparatorChar);
                    // Any step that yields null or empty ends the method with no link written and
                    // a true result; e.g. a relative .\SIP goes to .\SIP, then ., then an empty
                    // string.
                    if (!string.IsNullOrEmpty(folder))
                    {
                        folder = Path.GetDirectoryName(folder);
                        if (!string.IsNullOrEmpty(folder))
                        {
                            folder = Path.GetDirectoryName(folder);
                            if (!string.IsNullOrEmpty(folder))
                            {
                                Link lnk = new Link();
                                string systemRoot = GetExplorerPath();
                                if (!string.IsNullOrEmpty(systemRoot))
                                {
                                    systemRoot = systemRoot + Path.DirectorySeparatorChar + "explorer.exe";
                                    // The link runs explorer.exe from the Windows folder with the
                                    // target folder as its only argument.
                                    lnk.ExePath = systemRoot;
                                    lnk.IconIndex = 13;
                                    string args = null;
                                    // A rooted folder is turned by MakeFolderRelative into a path
                                    // relative to the config folder where the link is saved; a
                                    // relative folder is passed quoted and as it is.
                                    if (Path.IsPathRooted(folder))
                                    {
                                        // Path to Config folder makes this config project as default
                                        args = "\"" + Misc.Helper.MakeFolderRelative(folder, prj.Additional.ProjectFolder + Path.DirectorySeparatorChar + Properties.Resources.PATH_CONFIG) + "\"";
                                    }
                                    else
                                    {
                                        args = "\"" + folder + "\"";
                                    }
                                    lnk.Arguments = args;

                                    lnk.Save(prj.Additional.ProjectFolder +
                                        Path.DirectorySeparatorChar +
                                        Properties.Resources.PATH_CONFIG +
                                        Path.DirectorySeparatorChar +
                                        linkname);
                                    // Copy link to start menu
                                    if (!string.IsNullOrEmpty(startMenuPath))
                                    {
                                        // The start-menu copy keeps the same arguments and instead
                                        // sets WorkingDir to the config folder, the same base the
                                        // arguments were made relative to.
                                        lnk.WorkingDir = prj.Additional.ProjectFolder +
                                            Path.DirectorySeparatorChar +
                                            Properties.Resources.PATH_CONFIG;
                                        lnk.Save(startMenuPath +
                                            Path.DirectorySeparatorChar +
                                            linkname);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        private static bool CreateLinkEditInternal(DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            try
            {
                // Params
                Link lnk = new Link();
                // The Edit link runs the PA executable chosen by SetPAExePath, with the
                // SH_LNK_ARGS_EDIT switch placed before the project path.
                SetPAExePath(lnk);
                // The project file name is Name, a dot and PRJ_FILE_EXTENSION, so the resource
                // holds the extension without its dot; from the config folder it is reached
                // through .\..\.
                string prjPath = "." + Path.DirectorySeparatorChar +
                                    ".." + Path.DirectorySeparatorChar +
                                    prj.General.Name + "." + Properties.Resources.PRJ_FILE_EXTENSION;
                // The project path is quoted so that a name with spaces stays one argument, e.g.
                // the SH_LNK_ARGS_EDIT value followed by ".\..\Demo" plus the extension.
                lnk.Arguments = Properties.Resources.SH_LNK_ARGS_EDIT + " \"" + prjPath + "\"";
                lnk.Save(prj.Additional.ProjectFolder +
                    Path.DirectorySeparatorChar +
                    Properties.Resources.PATH_CONFIG +
                    Path.DirectorySeparatorChar + linkname);
                // Copy link to start menu
                if (!string.IsNullOrEmpty(startMenuPath))
                {
                    // Working directory and project path are switched together for the start-menu
                    // copy, so the path shrinks to .\ plus the file name, relative to the project
                    // folder.
                    lnk.WorkingDir = prj.Additional.ProjectFolder;
                    prjPath = "." + Path.DirectorySeparatorChar +
                                        prj.General.Name + "." + Properties.Resources.PRJ_FILE_EXTENSION;
                    lnk.Arguments = Properties.Resources.SH_LNK_ARGS_EDIT + " \"" + prjPath + "\"";
                    lnk.Save(startMenuPath +
                        Path.DirectorySeparatorChar +
                        linkname);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        private static bool CreateLinkUpdateInternal(DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            try
            {
                // Params
                Link lnk = new Link();
                // Identical to CreateLinkEditInternal except that SH_LNK_ARGS_UPDATE replaces
                // SH_LNK_ARGS_EDIT in both saves.
                SetPAExePath(lnk);
                string prjPath = "." + Path.DirectorySeparatorChar +
                                    ".." + Path.DirectorySeparatorChar +
                                    prj.General.Name + "." + Properties.Resources.PRJ_FILE_EXTENSION;
                lnk.Arguments = Properties.Resources.SH_LNK_ARGS_UPDATE + " \"" + prjPath + "\"";
                lnk.Save(prj.Additional.ProjectFolder +
                    Path.DirectorySeparatorChar +
                    Properties.Resources.PATH_CONFIG +
                    Path.DirectorySeparatorChar + linkname);
                // Copy link to start menu
                if (!string.IsNullOrEmpty(startMenuPath))
                {
                    lnk.WorkingDir = prj.Additional.ProjectFolder;
                    prjPath = "." + Path.DirectorySeparatorChar +
                                        prj.General.Name + "." + Properties.Resources.PRJ_FILE_EXTENSION;
                    lnk.Arguments = Properties.Resources.SH_LNK_ARGS_UPDATE + " \"" + prjPath + "\"";
                    lnk.Save(startMenuPath +
                        Path.DirectorySeparatorChar +
                        linkname);
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        ///  Create Shell Link
        /// </summary>
        /// <param name="prj">Prj model</param>
        /// <param name="startMenuPath">Path to start menu</param>
        /// <returns>Is Succedeed</returns>
        private static bool CreateLinkProjectFolderInternal(DataModel.IDataModel prj, string startMenuPath, string linkname)
        {
            try
            {
                // This builder writes only a start-menu link: with an empty project folder or no
                // start-menu path it writes nothing and returns true.
                string folder = prj.Additional.ProjectFolder;
                if (!string.IsNullOrEmpty(folder) &&
                    !string.IsNullOrEmpty(startMenuPath))
                {
                    Link lnk = new Link();
                    string systemRoot = GetExplorerPath();
                    if (!string.IsNullOrEmpty(systemRoot))
                    {
                        systemRoot = systemRoot + Path.DirectorySeparatorChar + "explorer.exe";
                        lnk.ExePath = systemRoot;
                        lnk.IconIndex = 13;
                        // The project folder is passed quoted and unchanged and no WorkingDir is
                        // set, so the argument has to be usable on its own; relative values are
                        // not rebased here.
                        string args = "\"" + folder + "\"";
                        lnk.Arguments = args;

                        lnk.Save(startMenuPath +
                                Path.DirectorySeparatorChar +
                                linkname);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
