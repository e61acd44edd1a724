using System;
using System.IO;
using System.Text;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Serialize;
using Ionic.Zip;

namespace DVProjectAssistant.SupportRequest
{
    /// <summary>
    /// Builds the support request package: a zip at the dialog's target path with the contact
    /// data, with the info boxes the report of environment, tools and SIP, and the project files
    /// the dialog asked for, each kind in a folder of its own.
    /// </summary>
    public class RequestPackageGenerator
    {
        private readonly DialogModel mDialogModel;

        public RequestPackageGenerator(DialogModel dialogModel)
        {
            mDialogModel = dialogModel;
        }

        /// <summary>
        /// Loads the project and writes the package; throws when either fails, and when
        /// isCancelled answers true before the package is written.
        /// </summary>
        public void BuildPackage(string projectFile, Func<bool> isCancelled = null)
        {
            if (!DeSerializer.Load(projectFile, true))
            {
                throw new InvalidDataException(DeSerializer.ErrorMessage);
            }
            IDataModel prj = Project.Instance;

            using (ZipFile zip = new ZipFile())
            {
                zip.AddEntry(RequestPackageResources.SupportRequest + ".txt", GetReport(prj), Encoding.UTF8);

                if (mDialogModel.ECUCFiles)
                    AddFolder(zip, prj.Folders.ECUC, "ECUC");
                if (mDialogModel.DvWs && !string.IsNullOrEmpty(prj.References.DvWs))
                    AddFolder(zip, Path.GetDirectoryName(Helper.ResolvePath(prj.References.DvWs)), "Developer");
                if (mDialogModel.InputFiles)
                {
                    foreach (string file in prj.Input.DisplayFiles)
                        AddFile(zip, file, "Input");
                    AddFile(zip, prj.Input.Mecu, "Input");
                    AddFile(zip, prj.Input.Imc, "Input");
                }
                if (mDialogModel.GeneratedFiles)
                    AddFolder(zip, prj.Folders.GenData, "GenData");
                if (mDialogModel.LogFiles)
                    AddFolder(zip, prj.Folders.Logs, "Logs");

                // Thrown from the save, a cancel leaves no package and no temporary file.
                zip.SaveProgress += (sender, e) =>
                {
                    if (isCancelled != null && isCancelled())
                        throw new OperationCanceledException();
                };
                zip.Save(mDialogModel.TargetPath);
            }
        }

        /// <summary>
        /// The contact data, and the parts of the environment report the info boxes ask for. A
        /// report that cannot be collected on this machine says why.
        /// </summary>
        private string GetReport(IDataModel prj)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(RequestPackageResources.SupportRequest);
            sb.AppendLine("Name: " + mDialogModel.UserFirstName + " " + mDialogModel.UserLastName);
            sb.AppendLine("E-Mail: " + mDialogModel.UserEMail);
            sb.AppendLine("Project: " + prj.General.Name);

            if (mDialogModel.HWInfo || mDialogModel.ToolVersionInfo || mDialogModel.SIPInfo)
            {
                RequestPackage package = new RequestPackage();
                package.CFG4ExePath = prj.Tools.CFG;
                package.GENyExePath = prj.Tools.GENy;
                package.DevExePath = prj.Tools.DEV;
                package.SIPPath = prj.Folders.SIPFullPath;
                package.DlgModel = mDialogModel;
                try
                {
                    package.CollectData();
                }
                catch (Exception ex)
                {
                    sb.AppendLine("The environment report could not be collected: " + ex.Message);
                    return sb.ToString();
                }

                sb.AppendLine(package.CustomerInformation.ToString());
                if (mDialogModel.HWInfo)
                    sb.AppendLine(package.GeneralData.ToString());
                if (mDialogModel.ToolVersionInfo)
                    package.Tools.ForEach(tool => sb.AppendLine(tool.ToString()));
                if (mDialogModel.SIPInfo)
                    package.SipTools.ForEach(tool => sb.AppendLine(tool.ToString()));
            }
            return sb.ToString();
        }

        private static void AddFolder(ZipFile zip, string folder, string folderInZip)
        {
            string path = Helper.ResolvePath(folder);
            if (Directory.Exists(path))
            {
                zip.AddDirectory(path, folderInZip);
            }
        }

        private static void AddFile(ZipFile zip, string file, string folderInZip)
        {
            string path = Helper.ResolvePath(file);
            if (File.Exists(path) && !zip.ContainsEntry(folderInZip + "/" + Path.GetFileName(path)))
            {
                zip.AddFile(path, folderInZip);
            }
        }
    }
}
