using System;
using System.Collections.Generic;
using System.IO;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Backs up the project file and the Developer workspace before a procedure changes them, into
    /// a new folder BACKUP_FOLDER below the project folder, and copies them back on failure.
    /// </summary>
    public class BackUp
    {
        /// <summary>
        /// The results CreateBackUp gives, under the names the callers compare with.
        /// </summary>
        public static class Result
        {
            public const ReturnType Success = ReturnType.Success;
            public const ReturnType Failure = ReturnType.Error;
        }

        /// <summary>
        /// Backup copy to original, file or folder.
        /// </summary>
        private readonly Dictionary<string, string> mBackUpMap = new Dictionary<string, string>();

        /// <summary>
        /// Success; Warning when the workspace named in the project is not there to back up;
        /// Error when a copy fails.
        /// </summary>
        public ReturnType CreateBackUp(bool workspaceOnly)
        {
            IDataModel prj = Project.Instance;
            ReturnType result = ReturnType.Success;
            try
            {
                string bakFolder = Helper.MakeDirectoryUnique(Path.Combine(prj.Additional.ProjectFolder, Properties.Resources.BACKUP_FOLDER));
                Directory.CreateDirectory(bakFolder);

                if (!workspaceOnly)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_BAK_PRJ_FILE);
                    string prjFile = Helper.GetPrjFilePath(prj);
                    string bakFile = Path.Combine(bakFolder, Path.GetFileName(prjFile));
                    Logger.Instance.LogMessage(LogMessages.LOG_BAK_FILE_P1 + prjFile + LogMessages.LOG_BAK_FILE_P3 + bakFile + LogMessages.LOG_BAK_FILE_P5);
                    File.Copy(prjFile, bakFile);
                    mBackUpMap.Add(bakFile, prjFile);
                }

                if (!string.IsNullOrEmpty(prj.References.DvWs))
                {
                    string dvws = Helper.ResolvePath(prj.References.DvWs);
                    string bakDvWs = Path.Combine(bakFolder, Properties.Resources.PATH_BAK_DEVELOPER);
                    Directory.CreateDirectory(bakDvWs);
                    bool inconsistent = Path.GetExtension(dvws).Equals(".dev", StringComparison.OrdinalIgnoreCase)
                        ? Helper.CopyDvWsTypeDev(dvws, Path.GetDirectoryName(dvws), bakDvWs, mBackUpMap)
                        : Helper.CopyDvWsTypeDcf(dvws, bakDvWs, mBackUpMap);
                    if (inconsistent)
                    {
                        result = ReturnType.Warning;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_BAK_ERROR + ex.Message);
                result = ReturnType.Error;
            }
            return result;
        }

        /// <summary>
        /// Copies every backed-up file and folder back over its original; false when one fails.
        /// </summary>
        public bool RestoreBackup()
        {
            bool ok = true;
            foreach (KeyValuePair<string, string> entry in mBackUpMap)
            {
                try
                {
                    if (File.Exists(entry.Key))
                    {
                        File.Copy(entry.Key, entry.Value, true);
                    }
                    else if (Directory.Exists(entry.Key))
                    {
                        Microsoft.VisualBasic.FileIO.FileSystem.CopyDirectory(entry.Key, entry.Value, true);
                    }
                    else
                    {
                        Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_FILE_NOT_EXIST + entry.Key);
                        ok = false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_FILE_ERROR + entry.Value + ": " + ex.Message);
                    ok = false;
                }
            }
            return ok;
        }
    }
}
