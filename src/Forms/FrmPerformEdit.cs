using System;
using System.IO;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Applies edited settings: the start menu entries follow the start menu option, the project
    /// file is saved, and the Developer workspace is saved under its new name or format when that
    /// changed.
    /// </summary>
    public class FrmPerformEdit : FrmPerformSteps
    {
        public FrmPerformEdit()
            : base(LogMessages.LOG_EDT)
        {
        }

        protected override bool DoPerformImpl()
        {
            IDataModel prj = Project.Instance;
            Logger.Instance.LogMessage(LogMessages.LOG_EDT);
            // As in the update, the program's own lock on the project file is released before the
            // file is read and saved.
            ProjectFileHandler.UnLockFile();
            string prjFile = Helper.GetPrjFilePath(prj);
            // The workspace as the project file still names it, before the save below.
            string oldDvWs = File.Exists(prjFile) ? Helper.GetExistingDvWsFromDpaFile(prjFile) : null;
            string newDvWs = string.IsNullOrEmpty(prj.References.DvWs) ? null : Helper.ResolvePath(prj.References.DvWs);
            string oldStartMenu = prj.Folders.StartMenuFolder;

            int startMenu = AddStep(LogMessages.LOG_CRT_STARTMENU);
            int links = AddStep(LogMessages.LOG_CRT_SHLNK);
            int prjFileStep = AddStep(LogMessages.LOG_UPDATE_PRJ_FILE);
            int dvws = AddStep(LogMessages.LOG_WS_SAVE_AS);

            if (!prj.Additional.CreateStartmenuEntries && !string.IsNullOrEmpty(oldStartMenu))
            {
                RunStep(startMenu, LogMessages.LOG_CRT_STARTMENU, () => DeleteStartMenuFolder(prj, oldStartMenu));
                SkipStep(links);
            }
            else if (prj.Additional.CreateStartmenuEntries && string.IsNullOrEmpty(oldStartMenu))
            {
                CreateStartMenuEntries(prj, startMenu, links);
            }
            else
            {
                SkipStep(startMenu);
                SkipStep(links);
            }

            RunStep(prjFileStep, LogMessages.LOG_UPDATE_PRJ_FILE, () => SaveProjectFile(prjFile));

            if (oldDvWs != null && newDvWs != null && File.Exists(oldDvWs) && !string.Equals(oldDvWs, newDvWs, StringComparison.OrdinalIgnoreCase))
                RunStep(dvws, LogMessages.LOG_WS_SAVE_AS, () => ToolDvDevAccess.Instance.CallSaveAs(prjFile, oldDvWs, newDvWs));
            else
                SkipStep(dvws);

            FinishSteps();
            return !WorkflowError;
        }

        private static ReturnType DeleteStartMenuFolder(IDataModel prj, string folder)
        {
            try
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
                prj.Folders.StartMenuFolder = string.Empty;
                return ReturnType.Success;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_EDT_SM_DEL_ERROR + ex.Message);
                return ReturnType.Error;
            }
        }
    }
}
