/*
 * Clears what a Developer workspace save-as would run into. A target with a "_dev" folder loses
 * its file and that folder, while a DCF target loses the ComponentTypes and ECUProjects folders,
 * the .dcf file and a fixed set of workspace files beside it. Each delete is guarded by an
 * existence check, so a target with nothing there yet passes through unchanged.
 */
using System.IO;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Clears the target of a Developer workspace save-as: the old workspace or project file that
    /// the tool would otherwise refuse to overwrite.
    /// </summary>
    internal static class HelperExtTools
    {
        internal static void DeleteOldDEVWs(string workspaceToOpen, string workspaceToSave)
        {
            string wsPath = DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToSave);

            //delete dev file
            if (System.IO.File.Exists(workspaceToSave))
                System.IO.File.Delete(workspaceToSave);

            //delete file folder
            //get ws path
            string dirParentWs = System.IO.Path.GetDirectoryName(wsPath);
            string wsFileNameOnly = System.IO.Path.GetFileNameWithoutExtension(wsPath);
            // The companion folder sits beside the target and is named after it, so a target
            // resolved to ...\Ws\Ecu.ext gives ...\Ws\Ecu_dev.
            string dirWsFileFolder = System.IO.Path.Combine(dirParentWs, wsFileNameOnly + "_dev");
            // The recursive delete removes the folder with all its contents; a plain
            // Directory.Delete would throw on a folder that is not empty.
            if (System.IO.Directory.Exists(dirWsFileFolder))
                System.IO.Directory.Delete(dirWsFileFolder, true);
        }

        internal static void DeleteOldDCFWs(string workspaceToOpen, string workspaceToSave)
        {
            string wsPath = DVProjectAssistant.Misc.Helper.ResolvePath(workspaceToSave);
            string dirParentWs = System.IO.Path.GetDirectoryName(wsPath);

            //delete folder compontentypes
            string dirComponentTypes = System.IO.Path.Combine(dirParentWs, "ComponentTypes");
            if (System.IO.Directory.Exists(dirComponentTypes))
                System.IO.Directory.Delete(dirComponentTypes, true);

            //delete folder project
            string dirProject = System.IO.Path.Combine(dirParentWs, "ECUProjects");
            if (System.IO.Directory.Exists(dirProject))
                System.IO.Directory.Delete(dirProject, true);

            //delete dcf file
            if (System.IO.File.Exists(wsPath))
                System.IO.File.Delete(wsPath);

            //delete all xml and arxml files within ws folder
            string[] files = new string[]
                 {
                  "Constants.arxml"
                , "Constants_gen_attr.xml"
                , "DataTypes.arxml"
                , "DataTypes_gen_attr.xml"
                , "PortInterfaces"
                , "PortInterfaces_gen_attr.arxml"
                , "ProfileSettings.xml"
                , "autosar_314_ext.xsd"
                , "DaVinciEx_GenericAttributes_1_0.xsd"
                , "Packages.arxml"
                , "Packages_gen_attr.arxml"
                , "autosar_321.xsd"
                , Path.GetFileNameWithoutExtension(wsPath) + "attr_def.arxml"
                 };

            // Each name is joined to the workspace folder, and names that are not there are
            // skipped. The last name has no separator: a target Ecu.dcf gives "Ecuattr_def.arxml".
            foreach (string file in files)
                DeleteFile(dirParentWs, file);
        }

        /// <summary>
        /// The path is used as given, without ResolvePath, unlike the workspace methods above.
        /// </summary>
        internal static void DeleteOldDCFPrjFile(string workspaceToOpen)
        {
            if (File.Exists(workspaceToOpen))
                File.Delete(workspaceToOpen);
        }

        internal static void DeleteOldDEVPrjFile(string workspaceToOpen)
        {
            if (File.Exists(workspaceToOpen))
                File.Delete(workspaceToOpen);
        }

        /// <summary>
        /// The first argument is the folder that holds the file, not a workspace file path.
        /// </summary>
        private static void DeleteFile(string wsPath, string fileName)
        {
            string path = System.IO.Path.Combine(wsPath, fileName);
            if (System.IO.File.Exists(path))
                System.IO.File.Delete(path);
        }
    }
}
