/*
 * Runs the "create a new project from an existing one" workflow as a progress dialog.
 * DoPerformImpl first marks disabled optional steps, then ExecuteSteps runs up to eight steps in a
 * fixed order on the UI thread: folders, copy, adapt, ECUC split, start menu, project file, shell
 * links and DaVinci workspace update. Each step except the workspace update is handed to its own
 * BackgroundWorker. The worker's DoWork writes a ReturnType field and its completed handler raises
 * a matching IsComplete flag, while ExecuteSteps pumps messages until that flag flips. A failed
 * step sets mWorkflowError, which makes every later step skip, and a Cancel click sets
 * mTerminating, which is checked between steps. After a failure or cancel, start menu entries,
 * shell links and a failed workspace update are rolled back, and the log is always saved to the
 * project's log folder.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;
using DVProjectAssistant.Misc.LastEntry;
using DVProjectAssistant.Properties;
using Resources = DVProjectAssistant.Properties.Resources;
using DVProjectAssistant.Serialize;
using Microsoft.VisualBasic;

#endregion

namespace DVProjectAssistant.Forms
{
  /// <summary>
  /// Progress form for performing "Create new project based on existing".
  /// </summary>
  public class FrmPerformCreateOutOfExisting : FrmPerformBase
  {
    #region Members

    /// <summary>
    /// Log viewer opened by the "Show log" button; null while no viewer is open, so at most one
    /// viewer exists at a time.
    /// </summary>
    private FrmLog                        mFrmLog;

    /// <summary>
    /// Each IsComplete/Return pair below belongs to one step: the worker's DoWork stores the Return
    /// value on a pool thread, its RunWorkerCompleted handler raises the flag, and ExecuteSteps
    /// polls the flag before it reads the Return value.
    /// </summary>
    private bool                          mFolderIsComplete;
    private ReturnType                    mFolderReturn;

    private bool                          mCopyFilesIsComplete;
    private ReturnType                    mCopyFilesReturn;

    private bool                          mCrtPrjFileIsComplete;
    private ReturnType                    mCrtPrjFileReturn;

    private bool                          mCrtStartmenuEntriesIsComplete;
    private ReturnType                    mCrtStartmenuEntriesReturn;

    private bool                          mDvWsIsComplete;
    private ReturnType                    mDvWsReturn;

    private bool                          mShLnkIsComplete;
    private ReturnType                    mShLnkReturn;

    private bool                          mAdaptFilesIsComplete;
    private ReturnType                    mAdaptFilesReturn;

    private bool                          mEcuCSplitIsComplete;
    private ReturnType                    mEcuCSplitReturn;

    /// <summary>
    /// Splitter tool, created in ExecuteSteps just before bkwECUCSplitter starts and read by its
    /// DoWork; stays null when splitting does not run.
    /// </summary>
    private ToolECUCSplit mTEcuCSplit;

    /// <summary>
    /// Start menu project folder produced by bkwStartmenu_DoWork and handed to bkwLinks as its
    /// argument; stays null if the start menu step did not run or failed.
    /// </summary>
    private string                        mStartMenuPrjPath;
    
    /// <summary>
    /// Set by btn_Clicked when Close is pressed while steps are still running; ExecuteSteps copies
    /// it into its local terminating flag at checkpoints between steps.
    /// </summary>
    private bool                          mTerminating;
    /// <summary>
    /// Set by any step that fails or throws; every later step tests it and skips, and it also
    /// triggers rollback.
    /// </summary>
    private bool                          mWorkflowError;

    /// <summary>
    /// Static because DvWsCallUpdate is a static thread entry point with no instance access;
    /// ExecuteSteps copies it into mDvWsReturn after joining that thread. When no tool instance is
    /// available it is not written and keeps whatever value it had before.
    /// </summary>
    private static ReturnType             retDvWsUpdate;

    #endregion

    #region Designer generated Controls

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Button btnStateFolders;
    private System.Windows.Forms.Label lblFolders;
    private System.Windows.Forms.Label lblErrors;
    private System.Windows.Forms.Label lblTerminate;
    private System.Windows.Forms.Label lblWarnings;
    private System.Windows.Forms.Button btnLog;
    private System.Windows.Forms.Button btnClose;
    private System.ComponentModel.BackgroundWorker bkwFolders;
    private System.Windows.Forms.ImageList imgsStates;
    private System.Windows.Forms.Button btnStateCopy;
    private System.Windows.Forms.Label lblCopyFiles;
    private System.ComponentModel.BackgroundWorker bkwCopyFiles;
    private System.Windows.Forms.Button btnStateStartmenu;
    private System.Windows.Forms.Label lblStartmenu;
    private System.Windows.Forms.Button btnStatePrj;
    private System.Windows.Forms.Label lblPrjFile;
    private System.ComponentModel.BackgroundWorker bkwPrjFile;
    private System.ComponentModel.BackgroundWorker bkwStartmenu;
    private System.Windows.Forms.Button btnStateLinks;
    private System.Windows.Forms.Label lblShellLinks;
    private System.Windows.Forms.Button btnStateDvWs;
    private System.Windows.Forms.Label lblDvWs;
    private System.ComponentModel.BackgroundWorker bkwLinks;
    private System.Windows.Forms.Button btnStateAdaptFiles;
    private System.Windows.Forms.Label lblAdaptFiles;
    private System.ComponentModel.BackgroundWorker bkwAdaptFiles;
    private System.Windows.Forms.Button btnECUCSplit;
    private System.Windows.Forms.Label lblECUCSplit;
    private System.ComponentModel.BackgroundWorker bkwECUCSplitter;
    private System.Windows.Forms.Button btnOpenExplorer;

    #endregion

    #region Properties

    /// <summary>
    /// Determines if a runtime error occurred in this workflow.
    /// </summary>
    public bool WorkflowError
    {
      // Reflects the last run of ExecuteSteps; stays false until some step fails.
      get { return mWorkflowError; }
    }

    /// <summary>
    /// Determines if the configuration should be splitted.
    /// </summary>
    private bool DoSplitConfig
    {
      get
      {
        // Read only by SetStepIcons; ExecuteSteps reads the same data model flag directly.
        return Project.Instance.Additional.IsSplittedConfig;
      }
    }

    /// <summary>
    /// Determines if start menu entries should be created.
    /// </summary>
    private bool DoCreateStartMenuEntries
    {
      get
      {
        return Project.Instance.Additional.CreateStartmenuEntries;
      }
    }

    /// <summary>
    /// Determines if the used DaVinci workspace should be updated.
    /// </summary>
    private bool DoUpdateDvWorkspace
    {
      get
      {
        // A null or empty workspace reference means nothing to update, so the step is shown as not
        // executed.
        return !string.IsNullOrEmpty(Project.Instance.References.DvWs);
      }
    }
    #endregion

    #region Construction

    /// <summary>
    /// Construction.
    /// </summary>
    public FrmPerformCreateOutOfExisting()
    {
      // Must run first so the state buttons and workers exist before the workflow touches them.
      InitializeComponent();

      mFrmLog                        = null;

      mFolderIsComplete              = false;
      // Every Return field starts as Error so that a DoWork which throws before assigning, or
      // skips its call, is reported as a failure rather than a success.
      mFolderReturn                  = ReturnType.Error;

      mCopyFilesIsComplete           = false;
      mCopyFilesReturn               = ReturnType.Error;

      mCrtPrjFileIsComplete          = false;
      mCrtPrjFileReturn              = ReturnType.Error;

      mCrtStartmenuEntriesIsComplete = false;
      mCrtStartmenuEntriesReturn     = ReturnType.Error;

      mDvWsIsComplete                = false;
      mDvWsReturn                    = ReturnType.Error;

      mShLnkIsComplete               = false;
      mShLnkReturn                   = ReturnType.Error;

      mAdaptFilesIsComplete          = false;
      mAdaptFilesReturn              = ReturnType.Error;

      mEcuCSplitIsComplete           = false;
      mEcuCSplitReturn               = ReturnType.Error;

      // Both are filled only during ExecuteSteps, by the steps that need them.
      mStartMenuPrjPath              = null;
      mTEcuCSplit                    = null;

      mTerminating                   = false;
    }

    #endregion

    #region Helpers

    /// <summary>
    /// Sets the state icons regarding to configuration.
    /// </summary>
    private void SetStepIcons ()
    {
      // if configuration splitting is switched off
      if (!DoSplitConfig)
      {
        // setting the ECUC splitting step as not executed
        btnECUCSplit.ImageIndex = 5;
      }

      // if start menu entries should NOT be created
      if (!DoCreateStartMenuEntries)
      {
        // set the icon for the start menu entry creation state as NOT executed
        btnStateStartmenu.ImageIndex = 5;
      }
      
      // if the DaVinci Worspace should NOT be updated
      if (!DoUpdateDvWorkspace)
      {
        // set the icon for the DaVinci Workspace update state as NOT executed
        btnStateDvWs.ImageIndex = 5;
      }
    }

    /// <summary>
    /// Executes the "Create new project based on existing" steps:
    ///   1) Create folders
    ///   2) Copying of files
    ///   3) Writing of project file
    ///   4) Update of DaVinci Workspace (optional)
    /// </summary>
    private void ExecuteSteps ()
    {
      // get a reference to the project data
      IDataModel                          data = Project.Instance;

      // Starts this run's section in the shared logger, whose whole content is saved to a file at
      // the end of ExecuteSteps.
      Logger.Instance.LogMessage(LogMessages.LOG_CRT);

      // These locals record which steps succeeded in this run; every step after adapting needs
      // folders, copyFiles and adaptFiles all true, so a failure in any of the first three blocks
      // everything after it.
      bool                                folders = false;
      bool                                copyFiles = false;
      bool                                adaptFiles = false;
      BackUp                              dvwsBackUp = null;
      bool                                dvwsBackUpError = false;
      bool                                terminating = false;
      bool                                isDvWsCallUpdate = false;
      // Rollback flags record what was actually created so the rollback block undoes only those
      // pieces; doProjFileRollBack starts true and is cleared only when the start menu step fails,
      // which forces the rollback branch.
      bool                                doStartMenuRollBack = false;
      bool                                doProjFileRollBack = true;
      bool                                doShortCutRollBack = false;
      
      // clear adapted file name map
      PerformHelper.ResetAdaptedFileNameMap();

      // Folder creation
      // ********************************************************
      btnStateFolders.ImageIndex = 1;

      Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
      Logger.Instance.LogMessage(LogMessages.LOG_CRT_FOLDERS);

      try
      {
        // RunWorkerAsync returns at once; the loop below waits for bkwFolders_RunWorkerCompleted
        // to set mFolderIsComplete.
        bkwFolders.RunWorkerAsync();
        while (!mFolderIsComplete)
        {
          // RunWorkerCompleted is posted to this UI thread's message queue, so DoEvents must keep
          // pumping or the flag would never be set and the loop would spin forever. Pumping also
          // lets a Close click reach btn_Clicked and keeps the icons repainting, while Sleep(20)
          // limits polling to about 50 checks per second.
          Thread.Sleep(20); Application.DoEvents();
        }

        // Any result other than Success, including the Error default left by a throwing DoWork,
        // shows the cross icon and fails the workflow.
        if (mFolderReturn == ReturnType.Success)
        {
          // Indices refer to imgsStates: 1 hourglass while running, 2 check, 3 cross, 4 check_gold
          // for warnings, 5 notExecuted.
          btnStateFolders.ImageIndex = 2; folders = true;
          Logger.Instance.LogMessage(LogMessages.LOG_OK);
        }
        else
        {
          btnStateFolders.ImageIndex = 3; ShowErrorLabel();
          Logger.Instance.LogMessage(LogMessages.LOG_NOK);

          mWorkflowError = true;
        }
      }
      catch
      {
        // Reached only when starting the worker throws, for instance RunWorkerAsync on a worker
        // that is still busy; exceptions inside DoWork arrive through e.Error in the completed
        // handler instead.
        btnStateFolders.ImageIndex = 3; ShowErrorLabel();
        Logger.Instance.LogMessage(LogMessages.LOG_NOK);

        mWorkflowError = true;
      }

      // folder creation termination
      if (mTerminating)
      {
        // A cancel pressed during folder creation takes effect here; the copy and adapt steps use
        // this value, and it is refreshed again before the ECUC split.
        terminating = true;
      }
      // ********************************************************

      // Copying of files
      // ********************************************************
      if (folders && !mWorkflowError && !terminating)
      {
        // Copying runs only after folders were created, with no earlier error and no cancel.
        btnStateCopy.ImageIndex = 1;

        Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
        Logger.Instance.LogMessage(LogMessages.LOG_COPY_FILES);

        try
        {
          // Same start-and-poll pattern as the folder step; the flag is set by
          // bkwCopyFiles_RunWorkerCompleted.
          bkwCopyFiles.RunWorkerAsync();
          while (!mCopyFilesIsComplete)
          {
            Thread.Sleep(20); Application.DoEvents();
          }

          if (mCopyFilesReturn == ReturnType.Success)
          {
            btnStateCopy.ImageIndex = 2; copyFiles = true;
            Logger.Instance.LogMessage(LogMessages.LOG_OK);
          }
          else
          {
            btnStateCopy.ImageIndex = 3; ShowErrorLabel();
            Logger.Instance.LogMessage(LogMessages.LOG_NOK);

            mWorkflowError = true;
          }
        }
        catch
        {
          btnStateCopy.ImageIndex = 3; ShowErrorLabel();
          Logger.Instance.LogMessage(LogMessages.LOG_NOK);

          mWorkflowError = true;
        }
      }
      // ********************************************************

      // Adapting of files
      // ********************************************************
      if (folders)
      {
        // Adapting needs both folders and copied files; whenever it does not run, adaptFiles stays
        // false and every remaining step is skipped.
        if (copyFiles)
        {
          if (!mWorkflowError && !terminating)
          {
            btnStateAdaptFiles.ImageIndex = 1;

            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
            Logger.Instance.LogMessage(LogMessages.LOG_COPY_FILES);

            try
            {
              // Same start-and-poll pattern; bkwAdaptFiles_RunWorkerCompleted sets the flag.
              bkwAdaptFiles.RunWorkerAsync();
              while (!mAdaptFilesIsComplete)
              {
                Thread.Sleep(20); Application.DoEvents();
              }

              if (mAdaptFilesReturn == ReturnType.Success)
              {
                btnStateAdaptFiles.ImageIndex = 2; adaptFiles = true;
                Logger.Instance.LogMessage(LogMessages.LOG_OK);
              }
              else
              {
                btnStateAdaptFiles.ImageIndex = 3; ShowErrorLabel();
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                mWorkflowError = true;
              }
            }
            catch
            {
              btnStateAdaptFiles.ImageIndex = 3; ShowErrorLabel();
              Logger.Instance.LogMessage(LogMessages.LOG_NOK);

              mWorkflowError = true;
            }
          }
        }
      }
      // ********************************************************

      // ECUC Split
      // ********************************************************
      // if termination has been requested
      if (mTerminating)
      {
        // Refreshes the cancel flag so a Close click during copying or adapting stops the workflow
        // from the ECUC split onward.
        terminating = true;
      }

      if (folders)
      {
        if (copyFiles)
        {
          if (adaptFiles)
          {
            // if a runtime error occurred earlier or configuration splitting is switched off
            // or termination has been requested -> skip splitting
            if (!mWorkflowError && !terminating && data.Additional.IsSplittedConfig)
            {
              // Runs only when the data model marks the configuration as split; otherwise
              // SetStepIcons has already shown notExecuted.
              btnECUCSplit.ImageIndex = 1;

              Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
              Logger.Instance.LogMessage(LogMessages.LOG_CRT_ECUC_SPLIT);

              try
              {
                // create ECUC Splitter object
                mTEcuCSplit = new ToolECUCSplit();

                try
                {
                  // bkwECUCSplitter_DoWork reads mTEcuCSplit, so the tool must be created before
                  // this call.
                  bkwECUCSplitter.RunWorkerAsync();
                  while (!mEcuCSplitIsComplete)
                  {
                    Thread.Sleep(20); Application.DoEvents();
                  }

                  // update the data model with the generated files
                  PerformHelper.SetSplittedFiles(data, mTEcuCSplit.GeneratedFiles);

                  // Whatever GeneratedFiles holds is written into the data model before the result
                  // is judged. A Warning shows the gold check and the warning label but leaves
                  // mWorkflowError unset, so later steps still run.
                  if (mEcuCSplitReturn == ReturnType.Success)
                  {
                    btnECUCSplit.ImageIndex = 2;
                    Logger.Instance.LogMessage(LogMessages.LOG_OK);
                  }
                  else if (mEcuCSplitReturn == ReturnType.Warning)
                  {
                    btnECUCSplit.ImageIndex = 4; ShowWarningLabel();
                    Logger.Instance.LogMessage(LogMessages.LOG_OK);
                  }
                  else
                  {
                    btnECUCSplit.ImageIndex = 3; ShowErrorLabel();
                    Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                    mWorkflowError = true;
                  }
                }
                catch
                {
                  btnECUCSplit.ImageIndex = 3; ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                  mWorkflowError = true;
                }

                // Sits outside the inner try, so the tool's sequence is logged whether the call
                // succeeded, warned or failed.
                mTEcuCSplit.LogSequence();
              }
              catch
              {
                // Also reached when the ToolECUCSplit constructor or LogSequence throws.
                btnECUCSplit.ImageIndex = 3;
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                mWorkflowError = true;
              }
            }
          }
        }
      }
      // ********************************************************

      // start menu entries creation
      // ********************************************************
      if (mTerminating)
      {
        // Refreshes the cancel flag before start menu creation.
        terminating = true;
      }

      // if creation of start menu entries is desired
      if (data.Additional.CreateStartmenuEntries)
      {
        // Start menu entries are created only when enabled in the data model and the first three
        // steps succeeded.
        if (folders)
        {
          if (copyFiles)
          {
            if (adaptFiles)
            {
              // if a runtime error occurred earlier or termination has been requested -> skip creation of start menu entries
              if (!mWorkflowError && !terminating)
              {
                btnStateStartmenu.ImageIndex = 1;

                Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
                Logger.Instance.LogMessage(LogMessages.LOG_CRT_STARTMENU);

                try
                {
                  // bkwStartmenu_DoWork stores the created folder both in mStartMenuPrjPath for
                  // the shell link step and in data.Folders.StartMenuFolder for rollback.
                  bkwStartmenu.RunWorkerAsync();
                  while (!mCrtStartmenuEntriesIsComplete)
                  {
                    Thread.Sleep(20); Application.DoEvents();
                  }

                  if (mCrtStartmenuEntriesReturn == ReturnType.Success)
                  {
                    // Marks the start menu folder for deletion should a later step fail or the
                    // user cancel.
                    btnStateStartmenu.ImageIndex = 2; doStartMenuRollBack = true;
                    Logger.Instance.LogMessage(LogMessages.LOG_OK);
                  }
                  else
                  {
                    btnStateStartmenu.ImageIndex = 3; ShowErrorLabel();
                    Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                    mWorkflowError = true;
                    // Clearing this forces the rollback branch; mWorkflowError is set as well, so
                    // project file, links and workspace steps are skipped.
                    doProjFileRollBack = false;
                  }
                }
                catch
                {
                  btnStateStartmenu.ImageIndex = 3; ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                  mWorkflowError = true;
                  doProjFileRollBack = false;
                }
              }
            }
          }
        }
      }
      // ********************************************************

      // project file writing
      // ********************************************************
      // if a runtime error occurred earlier or termination has been requested -> omit projeft file creation
      if (mTerminating)
      {
        // Refreshes the cancel flag before the project file is written.
        terminating = true;
      }

      if (folders)
      {
        if (copyFiles)
        {
          if (adaptFiles)
          {
            if (!mWorkflowError && !terminating)
            {
              // Runs after the start menu step, so a start menu failure means no project file is
              // written in this run.
              btnStatePrj.ImageIndex = 1;

              Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
              Logger.Instance.LogMessage(LogMessages.LOG_CRT_PRJ_FILE);

              try
              {
                // bkwPrjFile_DoWork builds the file path from the data model and serializes the
                // project to it.
                bkwPrjFile.RunWorkerAsync();
                while (!mCrtPrjFileIsComplete)
                {
                  Thread.Sleep(20); Application.DoEvents();
                }

                if (mCrtPrjFileReturn == ReturnType.Success)
                {
                  btnStatePrj.ImageIndex = 2;
                  Logger.Instance.LogMessage(LogMessages.LOG_OK);
                }
                else
                {
                  btnStatePrj.ImageIndex = 3; ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                  mWorkflowError = true;
                }
              }
              catch
              {
                btnStatePrj.ImageIndex = 3; ShowErrorLabel();
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                mWorkflowError = true;
              }
            }
          }
        }
      }
      // ********************************************************

      // shell links creation
      // ********************************************************
      // if a runtime error occurred earlier or termination has been requested -> skip creation of shell links
      if (mTerminating)
      {
        // Refreshes the cancel flag before shell links are created.
        terminating = true;
      }

      if (folders)
      {
        if (copyFiles)
        {
          if (adaptFiles)
          {
            if (!mWorkflowError && !terminating)
            {
              btnStateLinks.ImageIndex = 1;

              Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
              Logger.Instance.LogMessage(LogMessages.LOG_CRT_SHLNK);

              try
              {
                // The start menu project path travels as the worker argument; it is null when
                // start menu creation was disabled.
                bkwLinks.RunWorkerAsync(mStartMenuPrjPath);
                while (!mShLnkIsComplete)
                {
                  Thread.Sleep(20); Application.DoEvents();
                }

                if (mShLnkReturn == ReturnType.Success)
                {
                  // Marks the created links for removal should the workspace update fail or the
                  // user cancel.
                  btnStateLinks.ImageIndex = 2; doShortCutRollBack = true;
                  Logger.Instance.LogMessage(LogMessages.LOG_OK);
                }
                else
                {
                  btnStateLinks.ImageIndex = 3; ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                  mWorkflowError = true;
                }
              }
              catch
              {
                btnStateLinks.ImageIndex = 3; ShowErrorLabel();
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                mWorkflowError = true;
              }
            }
          }
        }
      }
      // ********************************************************

      // updating of davinci workspace
      // ********************************************************
      // if a runtime error occurred earlier or termination has been requested -> skip updating of DaVinci Workspace
      if (mTerminating)
      {
        // Refreshes the cancel flag before the workspace update.
        terminating = true;
      }

      if (folders)
      {
        if (copyFiles)
        {
          if (adaptFiles)
          {
            // The update runs only when a workspace reference is set, the same test
            // DoUpdateDvWorkspace uses.
            if (!string.IsNullOrEmpty(data.References.DvWs))
            {
              if (!mWorkflowError && !terminating)
              {
                btnStateDvWs.ImageIndex = 1;

                Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
                Logger.Instance.LogMessage(LogMessages.LOG_DVWS_UPDATE);

                // backup old davinci workspace
                Logger.Instance.LogMessage(LogMessages.LOG_DVWS_BAK);
                dvwsBackUp = new BackUp();
                // Raised before CreateBackUp runs and not reset if the backup fails.
                Project.Instance.Additional.DaVinciWorkspaceExists = true;

                // A failed backup skips the update entirely, so the workspace is never changed
                // without a copy to restore.
                if (dvwsBackUp.CreateBackUp(true) == BackUp.Result.Failure)
                {
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                  dvwsBackUpError = true;
                }

                if (!dvwsBackUpError)
                {
                  // Records that the update was attempted; together with an Error result this
                  // triggers rollback and restoring the backup.
                  isDvWsCallUpdate = true;
                  try
                  {
                    // The update runs on a separate single-threaded-apartment thread, and Join
                    // blocks the UI thread until DvWsCallUpdate returns; no DoEvents runs during
                    // that wait.
                    Thread updateThread = new Thread(DvWsCallUpdate);
                    updateThread.SetApartmentState(ApartmentState.STA);
                    updateThread.Start();
                    updateThread.Join();
                    // Picks up the result the static thread method left in retDvWsUpdate.
                    mDvWsReturn = retDvWsUpdate;

                    mDvWsIsComplete = true;// to prevent loop below blocking
                    while (!mDvWsIsComplete)
                    {
                      Thread.Sleep(20); Application.DoEvents();
                    }

                    if (mDvWsReturn == ReturnType.Success)
                    {
                      btnStateDvWs.ImageIndex = 2;
                      Logger.Instance.LogMessage(LogMessages.LOG_OK);
                    }
                    else
                    {
                      btnStateDvWs.ImageIndex = 3; ShowErrorLabel();
                      Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                      mWorkflowError = true;
                    }
                  }
                  catch
                  {
                    btnStateDvWs.ImageIndex = 3; ShowErrorLabel();
                    Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                    mWorkflowError = true;
                  }
                }
                else
                {
                  btnStateDvWs.ImageIndex = 3; ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);

                  mWorkflowError = true;
                }
              }
            }
          }
        }
      }
      // ********************************************************

      // roll back
      if (isDvWsCallUpdate && mDvWsReturn == ReturnType.Error || !doProjFileRollBack || mWorkflowError || terminating)
      {
        // start menu entries
        // ********************************************************
        // if the start menu entries have been created earlier
        if (doStartMenuRollBack)
        {
          // The enclosing rollback is entered because && binds before ||: a failed workspace
          // update, a failed start menu step, any workflow error or a cancel. Here the start menu
          // folder is deleted recursively if it was created, and a failed delete is ignored so the
          // rest of the rollback still runs.
          if (!string.IsNullOrEmpty(data.Folders.StartMenuFolder))
          {
            try
            {
              Directory.Delete(data.Folders.StartMenuFolder, true);
            }
            catch
            {
              // nothing to do
            }
          }
        }
        // ********************************************************

        // shell links
        // ********************************************************
        // if the shell links have been created earlier
        if (doShortCutRollBack)
        {
          // Every .lnk file anywhere below the project folder is removed, whichever step created
          // it; a file that cannot be deleted is skipped.
          string[]                            existingShortCutsToRemove = Directory.GetFiles(data.Additional.ProjectFolder, "*.lnk", SearchOption.AllDirectories);
          foreach(string removeShortCut in existingShortCutsToRemove)
          {
            try
            {
              File.Delete(removeShortCut);
            }
            catch
            {
              // nothing to do
            }
          }
        }
        // ********************************************************

        // davinci workspace
        // ********************************************************
        if (isDvWsCallUpdate && mDvWsReturn == ReturnType.Error && dvwsBackUp != null)
        {
          // The backup is restored only when the update was attempted, returned Error and a backup
          // exists; a cancel or an error in another step alone does not restore it, and the
          // restore result is only logged.
          Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
          Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_NECESSARY);
          if (dvwsBackUp.RestoreBackup())
          {
            Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_SUCCESSFUL);
          }
          else
          {
            Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_ERROR);
          }
        }
        // ********************************************************
      }

      // log file
      // ********************************************************
      string                              logFile =  string.Empty;
      // A rooted log folder is used as is; DVPA.log goes straight into it.
      if (Path.IsPathRooted(data.Folders.Logs))
      {
        logFile = data.Folders.Logs + Path.DirectorySeparatorChar + "DVPA.log";
      }
      else
      {
        // Dots and separators are trimmed so the parts join cleanly: project folder "C:\Prj\" and
        // log folder ".\Log\" give "C:\Prj" + "\" + "Log" + "\DVPA.log" = "C:\Prj\Log\DVPA.log".
        // Leading dots are stripped as well, so "..\Log" also ends up as "C:\Prj\Log".
        char[] trimmConditions = { '.', Path.DirectorySeparatorChar };
        logFile = data.Additional.ProjectFolder.TrimEnd(trimmConditions) + Path.DirectorySeparatorChar + data.Folders.Logs.TrimStart(trimmConditions).TrimEnd(trimmConditions) + Path.DirectorySeparatorChar + "DVPA.log";
      }
      
      try
      {
        // A failed save only shows a message box and does not change the workflow result.
        Logger.Instance.Save(logFile);
      }
      catch (Exception exc)
      {
        MessageBox.Show(LogMessages.LOG_SAVE_ERROR + exc.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      // ********************************************************

      if (terminating)
      {
        // After a cancel the form closes once rollback and log saving are done.
        Close();
      }

      // show the user to close or open the log
      btnClose.Enabled = true;
      Text += " ";
      // btn_Clicked tests this text to tell a final close from a cancel request, and the text is
      // set whether or not any step failed.
      btnClose.Text = Resources.FRM_PERFORM_BTN_CLOSE_OK;
      btnLog.Visible = true;
      // Open Folder appears only when the Explorer helper reports that the project folder can be
      // opened.
      btnOpenExplorer.Visible = Explorer.ProjectFolderIsOpenable;
      btnClose.Focus();      
    }

    /// <summary>
    /// Shows the error label and hides the warning label.
    /// </summary>
    private void ShowErrorLabel ()
    {
      // The three status labels share one location, so only one is shown at a time; the terminate
      // label wins over errors, and errors win over warnings.
      if (!lblTerminate.Visible)
      {
        lblWarnings.Visible = false;
        lblErrors.Visible   = true;
      }
    }

    /// <summary>
    /// Shows the warning label.
    /// </summary>
    private void ShowWarningLabel()
    {
      // A warning never replaces an error or termination notice already on screen.
      if ( !lblErrors.Visible && !lblTerminate.Visible )
      {
        lblWarnings.Visible = true;
      }
    }

    #endregion
    
    #region Event Handling

    /// <summary>
    /// Called if a button has been clicked.
    /// </summary>
    /// <param name="sender">Sending button object</param>
    /// <param name="e">Event args</param>
    private void btn_Clicked (object sender, EventArgs e)
    {
      // Close has two roles, chosen by its current text.
      if (sender.Equals(btnClose))
      {
        // reset logger messages
        try
        {
          // Clearing the logger's messages is best effort; an exception there must not stop the
          // close or cancel.
          Logger.Instance.ResetMessages();
        }
        catch
        {
        }

        // check if project creation completed successfully -> close with success
        if (btnClose.Text.Equals(Resources.FRM_PERFORM_BTN_CLOSE_OK))
        {
          // Reached once ExecuteSteps has finished, even after failed steps: the stored last-entry
          // settings are cleared and the dialog closes with OK.
          LastEntrySettingsHandler.ClearSettings();
          
          DialogResult = DialogResult.OK;
          Close();
        }
        else
        {
          // While steps are still running the click only requests cancellation; the form stays
          // open and ExecuteSteps stops at its next checkpoint, then rolls back.
          DialogResult = DialogResult.Cancel;
          lblWarnings.Visible = false;
          lblTerminate.Visible = true;
          mTerminating = true;
        }
      }
      else if (sender.Equals(btnLog))
      {
        // Only one viewer is kept; a second click brings the open one to the front.
        if (mFrmLog == null)
        {
          mFrmLog = new FrmLog();
          mFrmLog.FormClosed += mFrmLog_FormClosed;
          // The viewer gets the messages as they stand at this moment.
          mFrmLog.SetMessages(Logger.Instance.GetMessages());
          mFrmLog.Show();
        }
        else
        {
          mFrmLog.BringToFront();
        }
      }
      else if (sender.Equals(btnOpenExplorer))
      {
        Explorer.OpenProjectFolderInExplorer();
      }
    }

    /// <summary>
    /// Handles the "FormClosed" event.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.FormClosedEventArgs"/> instance containing the event data.</param>
    private void mFrmLog_FormClosed (object sender, FormClosedEventArgs e)
    {
      // Unsubscribing and nulling the reference lets the next "Show log" click open a fresh
      // viewer.
      mFrmLog.FormClosed -= mFrmLog_FormClosed;
      mFrmLog             = null;
    }

    #endregion

    #region BackgroundWorkers' functions

    /// <summary>
    /// Creates the folders.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    private void bkwFolders_DoWork(object sender, DoWorkEventArgs e)
    {
      // Runs on a pool thread; an exception leaves mFolderReturn at Error and reaches the
      // completed handler as e.Error.
      mFolderReturn = (PerformHelper.CreateFolders()) ? ReturnType.Success : ReturnType.Error;
    }

    /// <summary>
    /// Folders the work completed.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
    private void bkwFolders_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Runs on the UI thread; the flag is set in every case so the wait loop in ExecuteSteps
      // always ends.
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }

      mFolderIsComplete = true;
    }

    /// <summary>
    /// Copies the files.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    private void bkwCopyFiles_DoWork(object sender, DoWorkEventArgs e)
    {
      // Same contract as bkwFolders_DoWork: a true result means Success, anything else leaves or
      // sets Error.
      mCopyFilesReturn = (PerformHelper.CopyFilesForExisting()) ? ReturnType.Success : ReturnType.Error;
    }

    /// <summary>
    /// Copy work completed.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
    private void bkwCopyFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }

      mCopyFilesIsComplete = true;
    }

    /// <summary>
    /// Creates the project file.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    private void bkwPrjFile_DoWork(object sender, DoWorkEventArgs e)
    {
      IDataModel dataMode = Project.Instance;
      // Example: project folder "C:\Prj" and name "Demo" give "C:\Prj\Demo." followed by
      // PRJ_FILE_EXTENSION; DvWsCallUpdate builds the same path.
      string prjPath = dataMode.Additional.ProjectFolder + Path.DirectorySeparatorChar + dataMode.General.Name + "." + Resources.PRJ_FILE_EXTENSION;

      mCrtPrjFileReturn = (SerializerExisting.Save(prjPath)) ? ReturnType.Success : ReturnType.Error;
    }

    /// <summary>
    /// Project file creation completed.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
    private void bkwPrjFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }

	  // Set regardless of e.Error so the project file wait loop ends.
	  mCrtPrjFileIsComplete = true;
    }

    /// <summary>
    /// Creates the start menu entries.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    private void bkwStartmenu_DoWork(object sender, DoWorkEventArgs e)
    {
      // Every exception is swallowed here, so e.Error stays null for this worker and a throw
      // leaves mCrtStartmenuEntriesReturn at its Error default.
      try
      {
        string startMenuRootPath = null;
        string startMenuPrjPath = null;
        StartmenuEntryCreator creator = new StartmenuEntryCreator();

        // try to create start menu root
        startMenuRootPath = creator.CreateRoot();
        // Both the root and the project entry must be created; an empty path from either one
        // counts as failure.
        if (!string.IsNullOrEmpty(startMenuRootPath))
        {
          // try to create start menu project
          IDataModel data = Project.Instance;
          startMenuPrjPath = creator.CreateProject(data.General.Name);
          // Stored even when empty; the rollback's IsNullOrEmpty check then skips the delete.
          data.Folders.StartMenuFolder = startMenuPrjPath;
          if (!string.IsNullOrEmpty(startMenuPrjPath))
          {
            // keep path for shell link creation in next step
            mStartMenuPrjPath = startMenuPrjPath;

            mCrtStartmenuEntriesReturn = ReturnType.Success;
          }
          else
          {
            mCrtStartmenuEntriesReturn = ReturnType.Error;
          }
        }
        else
        {
          mCrtStartmenuEntriesReturn = ReturnType.Error;
        }
      }
      catch
      {
        // nothing to handle here... error is handled in bkwStartmenu_RunWorkerCompleted
      }
    }

    /// <summary>
    /// Start menu entry creation completed.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
    private void bkwStartmenu_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }

      mCrtStartmenuEntriesIsComplete = true;
    }

    /// <summary>
    /// Creates the shell links.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    private void bkwLinks_DoWork(object sender, DoWorkEventArgs e)
    {
      // e.Argument carries mStartMenuPrjPath; the as-cast yields null when the argument is null.
      mShLnkReturn = (PerformHelper.CreateShellLinks(e.Argument as string)) ? ReturnType.Success : ReturnType.Error;
    }

    /// <summary>
    /// Shell link creation completed.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
    private void bkwLinks_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }

      mShLnkIsComplete = true;
    }

    /// <summary>
    /// Calls the update service.
    /// </summary>
    private static void DvWsCallUpdate()
    {
      // When no tool instance is available nothing is written, and ExecuteSteps reads the previous
      // retDvWsUpdate value.
      if (ToolDvDevAccess.Instance.IsInstanceAvailable)
      {
        IDataModel dataMode = Project.Instance;
        // Same path as the file bkwPrjFile_DoWork writes, so the update points at the project file
        // created earlier in this run.
        string prjPath = dataMode.Additional.ProjectFolder + Path.DirectorySeparatorChar + dataMode.General.Name + "." + Resources.PRJ_FILE_EXTENSION;
        // Only the file name of the referenced workspace is kept and placed under the root from
        // Helper: a reference "C:\A\B\ws.x" becomes "<root>\ws.x".
        string resultingDvWsFileNamePath = Path.Combine(Helper.GetResultingExistingDvWsPathRoot(), Path.GetFileName(dataMode.References.DvWs));

        retDvWsUpdate = ToolDvDevAccess.Instance.CallUpdate(prjPath, resultingDvWsFileNamePath);
      }
    }

    /// <summary>
    /// Adapt files work.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    private void bkwAdaptFiles_DoWork(object sender, DoWorkEventArgs e)
    {
      // A true result from AdaptFiles means Success; anything else, or a throw, leaves Error.
      mAdaptFilesReturn = (PerformHelper.AdaptFiles()) ? ReturnType.Success : ReturnType.Error;
    }

    /// <summary>
    /// Adapt files complete.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
    private void bkwAdaptFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Set regardless of e.Error so the adapt wait loop ends.
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }

      mAdaptFilesIsComplete = true;
    }

    /// <summary>
    /// Calls the tool with given configuration.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.DoWorkEventArgs" /> instance containing the event data.</param>
    private void bkwECUCSplitter_DoWork(object sender, DoWorkEventArgs e)
    {
      // With no tool or a tool that reports it does not exist, Call is skipped and
      // mEcuCSplitReturn stays at its Error default.
      if (mTEcuCSplit != null && mTEcuCSplit.Exists)
      {
        IDataModel data = Project.Instance;

        // Example: resolved ECUC folder "C:\Prj\Config" and name "Demo" give
        // "C:\Prj\Config\Demo.ecuc.arxml".
        string configPath = Helper.ResolvePath(data.Folders.ECUC) + Path.DirectorySeparatorChar + data.General.Name + ".ecuc.arxml";

        // The returned value may be Success, Warning or Error; ExecuteSteps treats Warning as
        // non-fatal.
        mEcuCSplitReturn = mTEcuCSplit.Call(configPath);
      }
    }

    /// <summary>
    /// ECUC splitter call complete.
    /// </summary>
    /// <param name = "sender">The sender.</param>
    /// <param name = "e">The <see cref = "System.ComponentModel.RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
    private void bkwECUCSplitter_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }

      // Set regardless of e.Error so the split wait loop ends.
      mEcuCSplitIsComplete = true;
    }
   #endregion

    #region FrmPerformBase
    /// <summary>
    /// Do the work of the form.
    /// </summary>
    protected override bool DoPerformImpl()
    {
      // Icons for disabled optional steps are set before any step runs, so they show notExecuted
      // from the start.
      SetStepIcons();

      ExecuteSteps();

      // Returns true only if DialogResult is OK at this point; btn_Clicked sets OK on a final
      // close and Cancel on a cancel request.
      return (DialogResult == DialogResult.OK);
    }

    #endregion

    #region Disposing

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components holds the image list; the base class handles the remaining disposal.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPerformCreateOutOfExisting));
      this.lblTitle = new System.Windows.Forms.Label();
      this.btnStateFolders = new System.Windows.Forms.Button();
      this.imgsStates = new System.Windows.Forms.ImageList(this.components);
      this.lblFolders = new System.Windows.Forms.Label();
      this.lblErrors = new System.Windows.Forms.Label();
      this.lblTerminate = new System.Windows.Forms.Label();
      this.lblWarnings = new System.Windows.Forms.Label();
      this.btnLog = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.bkwFolders = new System.ComponentModel.BackgroundWorker();
      this.btnStateCopy = new System.Windows.Forms.Button();
      this.lblCopyFiles = new System.Windows.Forms.Label();
      this.bkwCopyFiles = new System.ComponentModel.BackgroundWorker();
      this.btnStateStartmenu = new System.Windows.Forms.Button();
      this.lblStartmenu = new System.Windows.Forms.Label();
      this.btnStatePrj = new System.Windows.Forms.Button();
      this.lblPrjFile = new System.Windows.Forms.Label();
      this.bkwPrjFile = new System.ComponentModel.BackgroundWorker();
      this.bkwStartmenu = new System.ComponentModel.BackgroundWorker();
      this.btnStateLinks = new System.Windows.Forms.Button();
      this.lblShellLinks = new System.Windows.Forms.Label();
      this.btnStateDvWs = new System.Windows.Forms.Button();
      this.lblDvWs = new System.Windows.Forms.Label();
      this.bkwLinks = new System.ComponentModel.BackgroundWorker();
      this.btnStateAdaptFiles = new System.Windows.Forms.Button();
      this.lblAdaptFiles = new System.Windows.Forms.Label();
      this.bkwAdaptFiles = new System.ComponentModel.BackgroundWorker();
      this.btnECUCSplit = new System.Windows.Forms.Button();
      this.lblECUCSplit = new System.Windows.Forms.Label();
      this.bkwECUCSplitter = new System.ComponentModel.BackgroundWorker();
      this.btnOpenExplorer = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblTitle.Location = new System.Drawing.Point(12, 9);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(278, 17);
      this.lblTitle.TabIndex = 1;
      this.lblTitle.Text = "Create new Project based on Existing";
      // 
      // btnStateFolders
      // 
      this.btnStateFolders.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateFolders.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateFolders.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateFolders.FlatAppearance.BorderSize = 0;
      this.btnStateFolders.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateFolders.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateFolders.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateFolders.ImageIndex = 0;
      this.btnStateFolders.ImageList = this.imgsStates;
      this.btnStateFolders.Location = new System.Drawing.Point(369, 37);
      this.btnStateFolders.Name = "btnStateFolders";
      this.btnStateFolders.Size = new System.Drawing.Size(24, 24);
      this.btnStateFolders.TabIndex = 6;
      this.btnStateFolders.UseVisualStyleBackColor = false;
      // 
      // imgsStates
      // 
      this.imgsStates.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgsStates.ImageStream")));
      this.imgsStates.TransparentColor = System.Drawing.Color.Black;
      this.imgsStates.Images.SetKeyName(0, "none.bmp");
      this.imgsStates.Images.SetKeyName(1, "hourglass.png");
      this.imgsStates.Images.SetKeyName(2, "check.png");
      this.imgsStates.Images.SetKeyName(3, "cross.png");
      this.imgsStates.Images.SetKeyName(4, "check_gold.png");
      this.imgsStates.Images.SetKeyName(5, "notExecuted.png");
      // 
      // lblFolders
      // 
      this.lblFolders.AutoSize = true;
      this.lblFolders.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblFolders.Location = new System.Drawing.Point(29, 43);
      this.lblFolders.Name = "lblFolders";
      this.lblFolders.Size = new System.Drawing.Size(72, 13);
      this.lblFolders.TabIndex = 5;
      this.lblFolders.Text = "Create folders";
      // 
      // lblErrors
      // 
      this.lblErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblErrors.AutoSize = true;
      this.lblErrors.Location = new System.Drawing.Point(29, 281);
      this.lblErrors.Name = "lblErrors";
      this.lblErrors.Size = new System.Drawing.Size(113, 26);
      this.lblErrors.TabIndex = 22;
      this.lblErrors.Text = "Errors occured\r\n(See log file for details)";
      this.lblErrors.Visible = false;
      // 
      // lblTerminate
      // 
      this.lblTerminate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblTerminate.AutoSize = true;
      this.lblTerminate.Location = new System.Drawing.Point(29, 281);
      this.lblTerminate.Name = "lblTerminate";
      this.lblTerminate.Size = new System.Drawing.Size(71, 13);
      this.lblTerminate.TabIndex = 21;
      this.lblTerminate.Text = "Terminating...";
      this.lblTerminate.Visible = false;
      // 
      // lblWarnings
      // 
      this.lblWarnings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblWarnings.AutoSize = true;
      this.lblWarnings.Location = new System.Drawing.Point(29, 281);
      this.lblWarnings.Name = "lblWarnings";
      this.lblWarnings.Size = new System.Drawing.Size(113, 26);
      this.lblWarnings.TabIndex = 20;
      this.lblWarnings.Text = "Warnings occured\r\n(See log file for details)";
      this.lblWarnings.Visible = false;
      // 
      // btnLog
      // 
      this.btnLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnLog.BackColor = System.Drawing.SystemColors.Control;
      this.btnLog.Location = new System.Drawing.Point(237, 286);
      this.btnLog.Name = "btnLog";
      this.btnLog.Size = new System.Drawing.Size(75, 23);
      this.btnLog.TabIndex = 19;
      this.btnLog.Text = "Show log";
      this.btnLog.UseVisualStyleBackColor = true;
      this.btnLog.Visible = false;
      this.btnLog.Click += new System.EventHandler(this.btn_Clicked);
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose.BackColor = System.Drawing.SystemColors.Control;
      this.btnClose.Location = new System.Drawing.Point(318, 286);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 23);
      this.btnClose.TabIndex = 18;
      this.btnClose.Text = "Cancel";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btn_Clicked);
      // 
      // bkwFolders
      // 
      this.bkwFolders.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwFolders_DoWork);
      this.bkwFolders.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwFolders_RunWorkerCompleted);
      // 
      // btnStateCopy
      // 
      this.btnStateCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateCopy.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateCopy.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateCopy.FlatAppearance.BorderSize = 0;
      this.btnStateCopy.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateCopy.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateCopy.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateCopy.ImageIndex = 0;
      this.btnStateCopy.ImageList = this.imgsStates;
      this.btnStateCopy.Location = new System.Drawing.Point(369, 67);
      this.btnStateCopy.Name = "btnStateCopy";
      this.btnStateCopy.Size = new System.Drawing.Size(24, 24);
      this.btnStateCopy.TabIndex = 24;
      this.btnStateCopy.UseVisualStyleBackColor = false;
      // 
      // lblCopyFiles
      // 
      this.lblCopyFiles.AutoSize = true;
      this.lblCopyFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblCopyFiles.Location = new System.Drawing.Point(29, 73);
      this.lblCopyFiles.Name = "lblCopyFiles";
      this.lblCopyFiles.Size = new System.Drawing.Size(52, 13);
      this.lblCopyFiles.TabIndex = 23;
      this.lblCopyFiles.Text = "Copy files";
      // 
      // bkwCopyFiles
      // 
      this.bkwCopyFiles.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwCopyFiles_DoWork);
      this.bkwCopyFiles.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwCopyFiles_RunWorkerCompleted);
      // 
      // btnStateStartmenu
      // 
      this.btnStateStartmenu.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateStartmenu.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateStartmenu.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateStartmenu.FlatAppearance.BorderSize = 0;
      this.btnStateStartmenu.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateStartmenu.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateStartmenu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateStartmenu.ImageIndex = 0;
      this.btnStateStartmenu.ImageList = this.imgsStates;
      this.btnStateStartmenu.Location = new System.Drawing.Point(369, 157);
      this.btnStateStartmenu.Name = "btnStateStartmenu";
      this.btnStateStartmenu.Size = new System.Drawing.Size(24, 24);
      this.btnStateStartmenu.TabIndex = 28;
      this.btnStateStartmenu.UseVisualStyleBackColor = false;
      // 
      // lblStartmenu
      // 
      this.lblStartmenu.AutoSize = true;
      this.lblStartmenu.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblStartmenu.Location = new System.Drawing.Point(29, 163);
      this.lblStartmenu.Name = "lblStartmenu";
      this.lblStartmenu.Size = new System.Drawing.Size(124, 13);
      this.lblStartmenu.TabIndex = 27;
      this.lblStartmenu.Text = "Create start menu entries";
      // 
      // btnStatePrj
      // 
      this.btnStatePrj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStatePrj.BackColor = System.Drawing.SystemColors.Control;
      this.btnStatePrj.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStatePrj.FlatAppearance.BorderSize = 0;
      this.btnStatePrj.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStatePrj.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStatePrj.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStatePrj.ImageIndex = 0;
      this.btnStatePrj.ImageList = this.imgsStates;
      this.btnStatePrj.Location = new System.Drawing.Point(369, 187);
      this.btnStatePrj.Name = "btnStatePrj";
      this.btnStatePrj.Size = new System.Drawing.Size(24, 24);
      this.btnStatePrj.TabIndex = 26;
      this.btnStatePrj.UseVisualStyleBackColor = false;
      // 
      // lblPrjFile
      // 
      this.lblPrjFile.AutoSize = true;
      this.lblPrjFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblPrjFile.Location = new System.Drawing.Point(29, 193);
      this.lblPrjFile.Name = "lblPrjFile";
      this.lblPrjFile.Size = new System.Drawing.Size(89, 13);
      this.lblPrjFile.TabIndex = 25;
      this.lblPrjFile.Text = "Create project file";
      // 
      // bkwPrjFile
      // 
      this.bkwPrjFile.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwPrjFile_DoWork);
      this.bkwPrjFile.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwPrjFile_RunWorkerCompleted);
      // 
      // bkwStartmenu
      // 
      this.bkwStartmenu.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwStartmenu_DoWork);
      this.bkwStartmenu.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwStartmenu_RunWorkerCompleted);
      // 
      // btnStateLinks
      // 
      this.btnStateLinks.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateLinks.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateLinks.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateLinks.FlatAppearance.BorderSize = 0;
      this.btnStateLinks.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateLinks.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateLinks.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateLinks.ImageIndex = 0;
      this.btnStateLinks.ImageList = this.imgsStates;
      this.btnStateLinks.Location = new System.Drawing.Point(369, 217);
      this.btnStateLinks.Name = "btnStateLinks";
      this.btnStateLinks.Size = new System.Drawing.Size(24, 24);
      this.btnStateLinks.TabIndex = 32;
      this.btnStateLinks.UseVisualStyleBackColor = false;
      // 
      // lblShellLinks
      // 
      this.lblShellLinks.AutoSize = true;
      this.lblShellLinks.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblShellLinks.Location = new System.Drawing.Point(29, 223);
      this.lblShellLinks.Name = "lblShellLinks";
      this.lblShellLinks.Size = new System.Drawing.Size(86, 13);
      this.lblShellLinks.TabIndex = 31;
      this.lblShellLinks.Text = "Create shell links";
      // 
      // btnStateDvWs
      // 
      this.btnStateDvWs.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateDvWs.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateDvWs.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateDvWs.FlatAppearance.BorderSize = 0;
      this.btnStateDvWs.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateDvWs.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateDvWs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateDvWs.ImageIndex = 0;
      this.btnStateDvWs.ImageList = this.imgsStates;
      this.btnStateDvWs.Location = new System.Drawing.Point(369, 247);
      this.btnStateDvWs.Name = "btnStateDvWs";
      this.btnStateDvWs.Size = new System.Drawing.Size(24, 24);
      this.btnStateDvWs.TabIndex = 30;
      this.btnStateDvWs.UseVisualStyleBackColor = false;
      // 
      // lblDvWs
      // 
      this.lblDvWs.AutoSize = true;
      this.lblDvWs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblDvWs.Location = new System.Drawing.Point(29, 253);
      this.lblDvWs.Name = "lblDvWs";
      this.lblDvWs.Size = new System.Drawing.Size(140, 13);
      this.lblDvWs.TabIndex = 29;
      this.lblDvWs.Text = "Update DaVinci Workspace";
      // 
      // bkwLinks
      // 
      this.bkwLinks.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwLinks_DoWork);
      this.bkwLinks.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwLinks_RunWorkerCompleted);
      // 
      // btnStateAdaptFiles
      // 
      this.btnStateAdaptFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateAdaptFiles.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateAdaptFiles.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateAdaptFiles.FlatAppearance.BorderSize = 0;
      this.btnStateAdaptFiles.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateAdaptFiles.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateAdaptFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateAdaptFiles.ImageIndex = 0;
      this.btnStateAdaptFiles.ImageList = this.imgsStates;
      this.btnStateAdaptFiles.Location = new System.Drawing.Point(369, 97);
      this.btnStateAdaptFiles.Name = "btnStateAdaptFiles";
      this.btnStateAdaptFiles.Size = new System.Drawing.Size(24, 24);
      this.btnStateAdaptFiles.TabIndex = 34;
      this.btnStateAdaptFiles.UseVisualStyleBackColor = false;
      // 
      // lblAdaptFiles
      // 
      this.lblAdaptFiles.AutoSize = true;
      this.lblAdaptFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblAdaptFiles.Location = new System.Drawing.Point(29, 103);
      this.lblAdaptFiles.Name = "lblAdaptFiles";
      this.lblAdaptFiles.Size = new System.Drawing.Size(56, 13);
      this.lblAdaptFiles.TabIndex = 33;
      this.lblAdaptFiles.Text = "Adapt files";
      // 
      // bkwAdaptFiles
      // 
      this.bkwAdaptFiles.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwAdaptFiles_DoWork);
      this.bkwAdaptFiles.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwAdaptFiles_RunWorkerCompleted);
      // 
      // btnECUCSplit
      // 
      this.btnECUCSplit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnECUCSplit.BackColor = System.Drawing.SystemColors.Control;
      this.btnECUCSplit.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnECUCSplit.FlatAppearance.BorderSize = 0;
      this.btnECUCSplit.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnECUCSplit.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnECUCSplit.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnECUCSplit.ImageIndex = 0;
      this.btnECUCSplit.ImageList = this.imgsStates;
      this.btnECUCSplit.Location = new System.Drawing.Point(369, 127);
      this.btnECUCSplit.Name = "btnECUCSplit";
      this.btnECUCSplit.Size = new System.Drawing.Size(24, 24);
      this.btnECUCSplit.TabIndex = 36;
      this.btnECUCSplit.UseVisualStyleBackColor = false;
      // 
      // lblECUCSplit
      // 
      this.lblECUCSplit.AutoSize = true;
      this.lblECUCSplit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblECUCSplit.Location = new System.Drawing.Point(29, 133);
      this.lblECUCSplit.Name = "lblECUCSplit";
      this.lblECUCSplit.Size = new System.Drawing.Size(106, 13);
      this.lblECUCSplit.TabIndex = 35;
      this.lblECUCSplit.Text = "Create splitted ECUC";
      // 
      // bkwECUCSplitter
      // 
      this.bkwECUCSplitter.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwECUCSplitter_DoWork);
      this.bkwECUCSplitter.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwECUCSplitter_RunWorkerCompleted);
      // 
      // btnOpenExplorer
      // 
      this.btnOpenExplorer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOpenExplorer.BackColor = System.Drawing.SystemColors.Control;
      this.btnOpenExplorer.Location = new System.Drawing.Point(156, 286);
      this.btnOpenExplorer.Name = "btnOpenExplorer";
      this.btnOpenExplorer.Size = new System.Drawing.Size(75, 23);
      this.btnOpenExplorer.TabIndex = 37;
      this.btnOpenExplorer.Text = "Open Folder";
      this.btnOpenExplorer.UseVisualStyleBackColor = true;
      this.btnOpenExplorer.Visible = false;
      this.btnOpenExplorer.Click += new System.EventHandler(this.btn_Clicked);
      // 
      // FrmPerformCreateOutOfExisting
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(405, 321);
      this.Controls.Add(this.btnOpenExplorer);
      this.Controls.Add(this.btnECUCSplit);
      this.Controls.Add(this.lblECUCSplit);
      this.Controls.Add(this.btnStateAdaptFiles);
      this.Controls.Add(this.lblAdaptFiles);
      this.Controls.Add(this.btnStateLinks);
      this.Controls.Add(this.lblShellLinks);
      this.Controls.Add(this.btnStateDvWs);
      this.Controls.Add(this.lblDvWs);
      this.Controls.Add(this.btnStateStartmenu);
      this.Controls.Add(this.lblStartmenu);
      this.Controls.Add(this.btnStatePrj);
      this.Controls.Add(this.lblPrjFile);
      this.Controls.Add(this.btnStateCopy);
      this.Controls.Add(this.lblCopyFiles);
      this.Controls.Add(this.lblErrors);
      this.Controls.Add(this.lblTerminate);
      this.Controls.Add(this.lblWarnings);
      this.Controls.Add(this.btnLog);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.btnStateFolders);
      this.Controls.Add(this.lblFolders);
      this.Controls.Add(this.lblTitle);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "FrmPerformCreateOutOfExisting";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "DaVinci Project Assistant - Progress";
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
