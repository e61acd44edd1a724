/*
 * Runs a project update as a fixed sequence of steps shown on a progress dialog: backup, optional
 * ASR4-to-ASR3 conversion of inputs, optional system description from legacy bus files, optional
 * ECU extract creation, optional merge, saving the project file, tools/start-menu links, the ECUC
 * update call and an optional DvWs workspace update. ExecuteSteps drives the sequence on the UI
 * thread. Each long step runs in a BackgroundWorker: its DoWork writes a ReturnType field, and its
 * RunWorkerCompleted handler sets a completion flag that the UI thread polls while pumping
 * messages with Application.DoEvents. Results pass from step to step through instance fields such
 * as mSysDescExtractFile, mLegacyFileSysDescFile and mMergedECUExtractFile and through
 * Project.Instance.Input, so the step order matters. A Cancel click only sets mTerminating, which
 * is checked between steps; a failed or cancelled run restores the backup before the log is saved.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;
using DVProjectAssistant.DataModel;
using DVProjectAssistant.Serialize;
using DVProjectAssistant.Forms.MultiConfig.Model;
using System.Text;

#region NAMESPACE

namespace DVProjectAssistant.Forms
{

  #region CLASSES

  /// <summary>
  /// The PerformUpdate form provides functionality to update 
  /// a project.
  /// </summary>
  public class FrmPerformUpdate : FrmPerformBase
  {

    #region PRIVATE CONSTANTS

    // image indices of the state image list

    private const int ICON_STATE_HOURGLASS = 1;
    /// <summary>
    /// Values index into imgsStates and follow the key order set in InitializeComponent; index 0,
    /// the designer's initial image, means the step has not started.
    /// </summary>
    private const int ICON_STATE_OK = 2;
    private const int ICON_STATE_ERROR = 3;
    private const int ICON_STATE_WARNING = 4;
    /// <summary>
    /// Set up front by SetStepIcons for optional steps whose conditions are false, so the user sees
    /// which steps will not run.
    /// </summary>
    private const int ICON_STATE_NOT_EXECUTED = 5;
    /// <summary>
    /// Shown when a tool reported Error but supports fatal errors, meaning the user may choose to
    /// continue past it.
    /// </summary>
    private const int ICON_STATE_ERROR_SKIPPED = 6;

    #endregion

    #region PRIVATE VARIABLES

    // Update toolselector item variables

    private IToolCall mTUpdate = null;
    /// <summary>
    /// Polled by ExecuteSteps; only bkwUpdate_RunWorkerCompleted sets it, on the UI thread.
    /// </summary>
    private bool mUpIsComplete = false;
    /// <summary>
    /// Written by bkwUpdate_DoWork only when the update tool is actually called; otherwise it stays
    /// Error and ToolUpCallWasSuccessfull treats the ECUC step as failed.
    /// </summary>
    private ReturnType mUpReturn = ReturnType.Error;

    // DVWorkspace toolselector item variables

    private IToolCall mDvWs = null;
    /// <summary>
    /// Receives the static retDvWsUpdate after the workspace thread has been joined.
    /// </summary>
    private ReturnType mDvWsReturn = ReturnType.Error;

    // Backup toolselector item variables

    private bool mBakIsComplete = false;
    /// <summary>
    /// Starts at Error, so an exception inside bkwBackup_DoWork, which leaves this unwritten, is
    /// reported as a failed backup.
    /// </summary>
    private ReturnType mBakReturn = ReturnType.Error;

    // Tools toolselector item variables

    private bool mToolIsComplete = false;
    /// <summary>
    /// Its initial Error also gates the ECUC and workspace steps: if the tools step does not run,
    /// those steps do not run either.
    /// </summary>
    private ReturnType mToolReturn = ReturnType.Error;

    // PrjFile toolselector item variables

    private bool mSavePrjFileIsComplete = false;
    /// <summary>
    /// Later steps compare this against Error, so a skipped or failed save blocks the tools, ECUC
    /// and workspace steps.
    /// </summary>
    private ReturnType mSavePrjFileReturn = ReturnType.Error;

    // SysToECUEx toolselector item variables

    private ToolSysDescToECUEx mSysToEx = null;
    /// <summary>
    /// Created in ExecuteSteps just before bkwSysToECUEx starts; bkwSysToECUEx_DoWork does nothing
    /// while it is null.
    /// </summary>
    private ReturnType mSysToExReturn = ReturnType.Error;
    private bool mSysToExIsComplete = false;
    
    // Merging Files variables

    private bool mMergingFilesIsComplete = false;
    private ReturnType mMergingFilesReturn = ReturnType.Error;
    /// <summary>
    /// Created once in the constructor; its GeneratedFile is read after a successful or skipped
    /// merge.
    /// </summary>
    private ToolMerger mMerger = null;
    private string mGenFile = null;
    
    // LegacyFiles toolselector item variables

    private ReturnType mLegacyFilesReturn = ReturnType.Error;
    private bool mLegacyFilesIsComplete = false;
    /// <summary>
    /// Created inside bkwLegacyFiles_DoWork on the worker thread, then read on the UI thread for
    /// its log sequence and SupportsFatalErrors.
    /// </summary>
    private ToolDBC2SysDescr mToolDBC2SysDescr = null;
    /// <summary>
    /// Set by bkwUpdate_DoWork for FBL_Fr SIPs; ExecuteSteps writes its log sequence after the
    /// update worker finishes.
    /// </summary>
    private ToolApplToFbl mToolApplToFbl = null;
    /// <summary>
    /// Also set by bkwUpdate_DoWork, and reset to null there when the processor is not run, so no
    /// log is written for it.
    /// </summary>
    private ToolSystemDescrProcessor mToolSysDescProc = null;

    // other variables

    private bool mTerminating = false;
    /// <summary>
    /// Set by a fatal or unskipped error in the conversion, legacy, extract or merge step; once
    /// true it keeps further conversions, the extract step and the merge step from starting.
    /// </summary>
    private bool mWorkflowError = false;
    /// <summary>
    /// Filled from the legacy tool's TemporaryDirectory; generated files are looked up in it by
    /// name.
    /// </summary>
    private string mLegacyFileSysDescFolder = null;
    /// <summary>
    /// Stays null when a MECU file is set, because then the generated files are copied over the
    /// MECU references instead.
    /// </summary>
    private string mLegacyFileSysDescFile = null;
    private string mSysDescExtractFolder = null;

    /// <summary>
    /// Set only after a merge succeeds or its error is skipped; bkwUpdate_DoWork prefers it over
    /// every other extract source.
    /// </summary>
    private string mMergedECUExtractFile = null;
    /// <summary>
    /// Set by bkwSysToECUEx_DoWork before the tool is called, so it is non-null even if the tool
    /// fails; the merge condition and the merge worker use it as an input.
    /// </summary>
    private string mSysDescExtractFile = null;
    /// <summary>
    /// Becomes true only when the user chooses to continue after a skippable ECUC update error;
    /// ToolUpCallWasSuccessfull then accepts the Error result.
    /// </summary>
    private bool mIgnoreToolUpErrors = false;
    
    // ASR3 Conversion variables

    private ToolDVECUExCvt mToolCvt_ASR4_ASR3 = null;
    private ReturnType mToolCvt_ASR4_ASR3Return = ReturnType.Error;
    /// <summary>
    /// Reset after each converted pair so that the next wait loop blocks until that pair's worker
    /// has finished.
    /// </summary>
    private bool mToolCvt_ASR4_ASR3IsComplete = false;

    /// <summary>
    /// Static because DvWsCallUpdate is static and runs on its own STA thread; it carries that
    /// thread's result back to the instance.
    /// </summary>
    private static ReturnType retDvWsUpdate = ReturnType.Error;

    #endregion

    #region CONSTRUCTORS AND FINALIZERS

    /// <summary>
    /// Initializes a new instance of the FrmPerformUpdate class.
    /// </summary>
    public FrmPerformUpdate()
    {
      // Builds the controls first; the field resets that follow repeat the field initializers.
      InitializeComponent();

      mUpIsComplete = false;
      mUpReturn = ReturnType.Error;

      mDvWs = null;
      mDvWsReturn = ReturnType.Error;

      mBakIsComplete = false;
      mBakReturn = ReturnType.Error;

      mToolIsComplete = false;
      mToolReturn = ReturnType.Error;

      mSavePrjFileIsComplete = false;
      mSavePrjFileReturn = ReturnType.Error;

      mSysToEx = null;
      mSysToExReturn = ReturnType.Error;
      mSysToExIsComplete = false;

      mMergingFilesIsComplete = false;
      mMergingFilesReturn = ReturnType.Error;
      // The merger exists from construction on, so the null check in bkwMergeFiles_DoWork passes
      // for every run of this form.
      mMerger = new ToolMerger();
      mGenFile = null;
      
      mToolCvt_ASR4_ASR3Return = ReturnType.Error;
      mToolCvt_ASR4_ASR3IsComplete = false;

      mTerminating = false;
    }

    #endregion

    #region PUBLIC PROPERTIES

    #region PRIVATE PROPERTIES

    /// <summary>
    /// True for a single-ECU project that lists at least one DBC, FIBEX or LDF input; projects of
    /// any other ECU type never take this step.
    /// </summary>
    private bool DoCreateSysDescFromLegacy
    {
      get
      {
        if ((Project.Instance.Input.DBCs.Length > 0 ||
             Project.Instance.Input.FIBEXs.Length > 0 ||
             Project.Instance.Input.LDFs.Length > 0) &&
             Project.Instance.Input.EcuTypeValue == EcuType.Single)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// True when there are several system descriptions, or exactly one that does not lie inside
    /// TemporaryDirectory or has no temporary directory set. Example: one description
    /// 'T:\tmp\a.arxml' with TemporaryDirectory 'T:\TMP' matches by case-insensitive prefix and
    /// gives false; no system descriptions at all also gives false.
    /// </summary>
    private bool DoCreateExtractFile
    {
      get
      {
        if (Project.Instance.Input.SysDescs.Length > 1 ||
            (Project.Instance.Input.SysDescs.Length == 1 && 
            String.IsNullOrEmpty(Project.Instance.Input.TemporaryDirectory)) ||
            (Project.Instance.Input.SysDescs.Length == 1 && 
            !String.IsNullOrEmpty(Project.Instance.Input.TemporaryDirectory) && 
            !Project.Instance.Input.SysDescs[0].ToLower().StartsWith(Project.Instance.Input.TemporaryDirectory.ToLower())))
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Only single-ECU projects merge. The test holds when both a system-description extract and a
    /// legacy extract exist, when more than one ECU extract is given and the project is not FrTp,
    /// or when either generated extract exists next to at least one ECU extract. ExecuteSteps
    /// repeats this test inline, with !mWorkflowError added.
    /// </summary>
    private bool DoMergeFiles
    {
      get
      {
        if (Project.Instance.Input.EcuTypeValue == EcuType.Single &&
          (!String.IsNullOrEmpty(mSysDescExtractFile) && !String.IsNullOrEmpty(mLegacyFileSysDescFile) ||
          (Project.Instance.Input.ECUEXs.Length > 1 && !Helper.IsFrTp(Project.Instance) ||
          !String.IsNullOrEmpty(mSysDescExtractFile) && Project.Instance.Input.ECUEXs.Length >= 1 ||
          !String.IsNullOrEmpty(mLegacyFileSysDescFile) && Project.Instance.Input.ECUEXs.Length >= 1)))
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Requires a reachable DvDev access instance, a workspace reference and an existing workspace;
    /// ExecuteSteps checks the same three facts again before the workspace step.
    /// </summary>
    private bool DoUpdateDvWs
    {
      get
      {
        if (ToolDvDevAccess.Instance.IsInstanceAvailable &&
          !String.IsNullOrEmpty(Project.Instance.References.DvWs) &&
          Project.Instance.Additional.DaVinciWorkspaceExists)
        {
          return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Returns false outright when the configured SIP is ASR4. Otherwise only the first matching
    /// input kind is examined, in the order ECU extracts (when no IMC is set), MECU references, IMC
    /// references, system descriptions. It returns true as soon as one file is ASR4, and a system
    /// description counts only when it holds exactly one ECU instance.
    /// </summary>
    private bool DoConvertInputFiles
    {
      get
      {
        SIP currSip;
        if (!String.IsNullOrEmpty(Project.Instance.Folders.SIP))
        {
          currSip = new SIP("",Project.Instance.Folders.SIP);
          if (currSip.IsASR4)
          {
            return false;
          }
        }
        
        if (Project.Instance.Input.ECUEXs.Length > 0 && String.IsNullOrEmpty(Project.Instance.Input.Imc))
        {
          foreach (string exFile in Project.Instance.Input.ECUEXs)
          {
            if (Helper.IsEcuExFile(exFile, false) && Helper.IsASR4(exFile))
            {
              return true;
            }
          }
        }
        else if (!String.IsNullOrEmpty(Project.Instance.Input.Mecu))
        {
          string[] mecuReferencedFilePaths = HelperMecu.GetReferencedFilePaths(Project.Instance.Input.Mecu);
          foreach (string refFilePath in mecuReferencedFilePaths)
          {
            if (Helper.IsEcuExFile(refFilePath, false) && Helper.IsASR4(refFilePath))
            {
              return true;
            }
          }
        }
        else if (!String.IsNullOrEmpty(Project.Instance.Input.Imc))
        {
          string[] imcReferencedFilePaths = HelperImc.GetReferencedFilePaths(Project.Instance.Input.Imc);
          foreach (string refFilePath in imcReferencedFilePaths)
          {
            if (Helper.IsEcuExFile(refFilePath, false) && Helper.IsASR4(refFilePath))
            {
              return true;
            }
          }
        }
        else if (Project.Instance.Input.SysDescs.Length > 0)
        {
          foreach (string sysdescFile in Project.Instance.Input.SysDescs)
          {
            if (Helper.ExtractECUInstances(sysdescFile, true).Length == 1 && Helper.IsASR4(sysdescFile))
            {
              return true;
            }
          }
        }
        
        return false;
      }
    }
    #endregion

    #endregion

    #region PRIVATE METHODS

    /// <summary>
    /// Performs the update steps.
    /// </summary>
    /// <returns>
    /// False if perform is cancelled.
    /// </returns>
    protected override bool DoPerformImpl()
    {
      SetStepIcons();
      ExecuteSteps();
      // Reads the DialogResult that btn_Clicked sets; a Cancel click during the run makes it
      // Cancel, so the method then reports false.
      return (DialogResult == DialogResult.OK);
    }

    /// <summary>
    /// Marks skipped optional steps before anything runs; the backup, project file, tools and ECUC
    /// icons stay at index 0 because those steps have no such up-front condition.
    /// </summary>
    private void SetStepIcons()
    {
      if (!DoConvertInputFiles)
      {
        btnStateConvertInput.ImageIndex = ICON_STATE_NOT_EXECUTED; // not executed
      }

      if (!DoCreateSysDescFromLegacy)
      {
        btnStateLegacyFiles.ImageIndex = ICON_STATE_NOT_EXECUTED; // not executed
      }

      if (!DoCreateExtractFile)
      {
        btnEcuEx.ImageIndex = ICON_STATE_NOT_EXECUTED; // not executed
      }

      if (!DoMergeFiles)
      {
        btnMergeFiles.ImageIndex = ICON_STATE_NOT_EXECUTED; // not executed
      }

      if (!DoUpdateDvWs)
      {
        btnStateDvWs.ImageIndex = ICON_STATE_NOT_EXECUTED; // not executed
      }
    }

    /// <summary>
    /// Drives every step in order on the UI thread. Each step with a BackgroundWorker starts it and
    /// then spins on its completion flag with Application.DoEvents; the pumping keeps the form
    /// responsive and lets the RunWorkerCompleted handler, which is posted to this thread, run and
    /// set the flag. Without it the loop would never end. Later steps are gated by local success
    /// flags, the stored ReturnType fields, mWorkflowError and terminateWorkflow.
    /// </summary>
    private void ExecuteSteps()
    {
      IDataModel prj = Project.Instance;
      Logger.Instance.LogMessage(LogMessages.LOG_UPD);
      // Cleared for each run, so later steps map input paths only through conversions recorded in
      // this run.
      prj.Input.ConvertedFilesMap.Clear();

      ProjectFileHandler.UnLockFile();
      
      // Step outcome flags that are combined at the end to decide whether the backup is restored.
      bool backupDone = false;
      bool toolsState = false;
      bool dvwsupdateDone = false;
      bool toolcallSuccess = false;
      // True when the legacy step did not run, ended with a result other than Error, or had its
      // error skipped; the save, tools, ECUC and workspace steps all require it.
      bool legacyCheckAndProceedingNeeded = false;
      bool terminateWorkflow = false;
      bool dvWsExists = false;
      bool savePrjFileSuccess = false;
      bool mergedFilesExist = false;
      bool sysDescCreationSuccess = false;
      
      // step 1: backup
      BackUp backUp = new BackUp();
      btnStateBackup.ImageIndex = ICON_STATE_HOURGLASS; // in progress
      Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
      Logger.Instance.LogMessage(LogMessages.LOG_UPD_BAK);
      try
      {
        // run bkWorker and wait for worker to complete
        bkwBackup.RunWorkerAsync(backUp);
        // The flag is set by bkwBackup_RunWorkerCompleted, which can only run while DoEvents pumps
        // messages here.
        while (!mBakIsComplete)
        {
          Application.DoEvents();
        }

        // Warning still counts as a usable backup; only Success and Warning set backupDone, and
        // every later step requires it.
        if (mBakReturn == ReturnType.Success)
        {
          backupDone = true;
          btnStateBackup.ImageIndex = ICON_STATE_OK; // OK
          Logger.Instance.LogMessage(LogMessages.LOG_OK);
        }
        else if (mBakReturn == ReturnType.Warning)
        {
          backupDone = true;
          btnStateBackup.ImageIndex = ICON_STATE_WARNING; // warning
          ShowWarningLabel();
          // OK + remark!
          Logger.Instance.LogMessage(LogMessages.LOG_OK);
        }
        else
        {
          btnStateBackup.ImageIndex = ICON_STATE_ERROR; // Error
          ShowErrorLabel();

          Logger.Instance.LogMessage(LogMessages.LOG_NOK);
        }
      }
      catch
      {
        btnStateBackup.ImageIndex = ICON_STATE_ERROR; // Error
        ShowErrorLabel();
        Logger.Instance.LogMessage(LogMessages.LOG_NOK);
      }

      // Checked after each step because a Cancel click handled during a wait loop only sets
      // mTerminating; the step that is running always finishes first.
      if (mTerminating)
      {
        terminateWorkflow = true;
      }

      // Conversion also needs no earlier error flagged; DoConvertInputFiles is evaluated again
      // here.
      if (backupDone && !terminateWorkflow && !mWorkflowError && DoConvertInputFiles)
      {
        btnStateConvertInput.ImageIndex = ICON_STATE_HOURGLASS; // in progress
        Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
        Logger.Instance.LogMessage(LogMessages.LOG_CVT_INPUT_FILES);

        // Each tool's log is buffered per pair and copied into the main log after the step, so the
        // tool output follows the step's OK/NOK lines.
        List<List<string>> toolLogSquences = new List<List<string>>();
        bool stepXException = false;
        try
        {
          List<KeyValuePair<string, string>> pairsToConvert = new List<KeyValuePair<string, string>>();

          // Collect input files to convert
          if (prj.Input.ECUEXs.Length > 0)
          {
            // Each ASR4 ECU extract is paired with the temporary output path that the converter
            // will write.
            foreach (string inFile in prj.Input.ECUEXs)
            {
              if (Helper.IsEcuExFile(inFile, false) && Helper.IsASR4(inFile))
              {
                string outFile = Helper.GetTemporyArxmlFile(inFile);
                KeyValuePair<string, string> transformationPair = new KeyValuePair<string, string>(inFile, outFile);
                pairsToConvert.Add(transformationPair);
              }
            }
          }
          else if (!String.IsNullOrEmpty(prj.Input.Mecu))
          {
            string[] mecuReferencedFilePaths = HelperMecu.GetReferencedFilePaths(prj.Input.Mecu);
            foreach (string refFilePath in mecuReferencedFilePaths)
            {
              if (Helper.IsEcuExFile(refFilePath, false) && Helper.IsASR4(refFilePath))
              {
                string outFile = Helper.GetTemporyArxmlFile(refFilePath);
                KeyValuePair<string, string> transformationPair = new KeyValuePair<string, string>(refFilePath, outFile);
                pairsToConvert.Add(transformationPair);
              }
            }
          }
          else if (DVProjectAssistant.DataModel.Project.Instance.Input.SysDescs.Length > 0)
          {
            foreach (string sysdescFile in prj.Input.SysDescs)
            {
              // As in DoConvertInputFiles, a system description is converted only when it contains
              // exactly one ECU instance.
              if (Helper.ExtractECUInstances(sysdescFile, true).Length == 1 && Helper.IsASR4(sysdescFile))
              {
                string outFile = Helper.GetTemporyArxmlFile(sysdescFile);
                KeyValuePair<string, string> transformationPair = new KeyValuePair<string, string>(sysdescFile, outFile);
                pairsToConvert.Add(transformationPair);
              }
            }
          }

          // Holds the worst result so far, ranked Success < Warning < Error < FatalError; a weaker
          // result never overwrites a stronger one. Example: Warning, then a skipped Error, then
          // Success ends as Error and shows the error-skipped icon.
          ReturnType convertState = ReturnType.Success;

          // Convert input files
          for (int i = 0; i < pairsToConvert.Count; i++)
          {
            // One worker serves every pair, so each pair must be waited for before the next
            // RunWorkerAsync, which BackgroundWorker rejects while it is busy.
            bkwConvertASR4_ASR3.RunWorkerAsync(pairsToConvert[i]);
            while (!mToolCvt_ASR4_ASR3IsComplete)
            {
              Application.DoEvents();
            }
            // The pair is recorded before its result is checked, so later steps use the converted
            // path even when the conversion reported an error.
            prj.Input.ConvertedFilesMap.Add(pairsToConvert[i].Key, pairsToConvert[i].Value);
            if (mToolCvt_ASR4_ASR3Return == ReturnType.Success)
            {
              Logger.Instance.LogMessage(LogMessages.LOG_OK);
            }
            else if (mToolCvt_ASR4_ASR3Return == ReturnType.Warning)
            {
              if (convertState != ReturnType.Error && convertState != ReturnType.FatalError)
              {
                convertState = mToolCvt_ASR4_ASR3Return;
              }
              Logger.Instance.LogMessage(LogMessages.LOG_OK);
            }
            else if (mToolCvt_ASR4_ASR3Return == ReturnType.Error)
            {
              if (convertState != ReturnType.FatalError)
              {
                convertState = mToolCvt_ASR4_ASR3Return;
              }
              // Yes continues past the error; No sets mWorkflowError, which ends the loop below.
              if (MessageBox.Show(ExtTools.Resources.ERROR_CONFIRM_TEXT, ExtTools.Resources.ERROR_CONFIRM_CAPTION,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
              {
                // Error skipped
                Logger.Instance.LogMessage(LogMessages.LOG_OK);
              }
              else
              {
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                mWorkflowError = true;
              }
            }
            else
            {
              // Serious error
              convertState = ReturnType.FatalError;
              Logger.Instance.LogMessage(LogMessages.LOG_NOK);
              mWorkflowError = true;
            }

            if (mToolCvt_ASR4_ASR3 != null)
            {
              // Read from the converter of the pair just processed, since each DoWork run creates
              // a new converter.
              toolLogSquences.Add(mToolCvt_ASR4_ASR3.GetLogSequence());
            }

            mToolCvt_ASR4_ASR3IsComplete = false;
            // Resetting to Error means a DoWork that throws before writing a result is not
            // mistaken for the previous pair's result.
            mToolCvt_ASR4_ASR3Return = ReturnType.Error;

            if (mWorkflowError)
            {
              break;
            }
          }

          if (convertState == ReturnType.Success)
          {
            btnStateConvertInput.ImageIndex = ICON_STATE_OK; // ok
          }
          else if (convertState == ReturnType.Warning)
          {
            btnStateConvertInput.ImageIndex = ICON_STATE_WARNING; // remark
            ShowWarningLabel();
          }
          else if (convertState == ReturnType.Error && !mWorkflowError)
          {
            // An Error without mWorkflowError means every Error was skipped by the user.
            btnStateConvertInput.ImageIndex = ICON_STATE_ERROR_SKIPPED; // error but skipped
            ShowErrorLabel();
          }
          else if (convertState == ReturnType.FatalError || mWorkflowError)
          {
            btnStateConvertInput.ImageIndex = ICON_STATE_ERROR; // error. Serious.
            ShowErrorLabel();
          }
        }
        catch
        {
          btnStateConvertInput.ImageIndex = ICON_STATE_ERROR; // Error
          ShowErrorLabel();
          Logger.Instance.LogMessage(LogMessages.LOG_NOK);
          mWorkflowError = true; // serious error. Conversion is very important.
          stepXException = true;
        }
        // When an exception skipped the loop's own log collection, the last converter's log is
        // added here.
        if (stepXException && mWorkflowError && mToolCvt_ASR4_ASR3 != null)
        {
              toolLogSquences.Add(mToolCvt_ASR4_ASR3.GetLogSequence());
        }
        // Pass buffered log of tools to MAIN log
        foreach (List<string> toolLog in toolLogSquences)
        {
          foreach (string logLine in toolLog)
          {
            Logger.Instance.LogMessage(logLine);
          }
          Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
        }
      }

      if (mTerminating)
      {
        terminateWorkflow = true;
      }

      // Runs when the backup exists, no cancel is pending and legacy inputs are present.
      if (backupDone && !terminateWorkflow && DoCreateSysDescFromLegacy)
      {
        btnStateLegacyFiles.ImageIndex = ICON_STATE_HOURGLASS; // in progress
        Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
        Logger.Instance.LogMessage(LogMessages.LOG_CRT_LEGACY_SYSTEM_DESCRIPTION);
        try
        {
          // run bkWorker and wait for worker to complete
          bkwLegacyFiles.RunWorkerAsync();

          while (!mLegacyFilesIsComplete)
          {
            Application.DoEvents();
          }

          if (mLegacyFilesReturn == ReturnType.Success)
          {
            btnStateLegacyFiles.ImageIndex = ICON_STATE_OK; // OK
            Logger.Instance.LogMessage(LogMessages.LOG_OK);
            // The legacy system description becomes the project's generated extract; the extract
            // and merge steps may replace it later.
            Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mLegacyFileSysDescFile) };
          }
          else if (mLegacyFilesReturn == ReturnType.Warning)
          {
            btnStateLegacyFiles.ImageIndex = ICON_STATE_WARNING; // remark
            ShowWarningLabel();
            Logger.Instance.LogMessage(LogMessages.LOG_OK);
            Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mLegacyFileSysDescFile) };
          }
          else if (mLegacyFilesReturn == ReturnType.Error && mToolDBC2SysDescr.SupportsFatalErrors)
          {
            btnStateLegacyFiles.ImageIndex = ICON_STATE_ERROR_SKIPPED; // error but skippable
            ShowErrorLabel();
            if (MessageBox.Show(ExtTools.Resources.ERROR_CONFIRM_TEXT, ExtTools.Resources.ERROR_CONFIRM_CAPTION,
              MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
              // Error skipped
              Logger.Instance.LogMessage(LogMessages.LOG_OK);
              Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mLegacyFileSysDescFile) };
              legacyCheckAndProceedingNeeded = true;
            }
            else
            {
              Logger.Instance.LogMessage(LogMessages.LOG_NOK);
              mWorkflowError = true;
            }
          }
          else
          {
            btnStateLegacyFiles.ImageIndex = ICON_STATE_ERROR; // Error
            ShowErrorLabel();
            Logger.Instance.LogMessage(LogMessages.LOG_NOK);
            mWorkflowError = true;
          }
        }
        catch
        {
          btnStateLegacyFiles.ImageIndex = ICON_STATE_ERROR; // Error
          ShowErrorLabel();
          Logger.Instance.LogMessage(LogMessages.LOG_NOK);
          mWorkflowError = true;
        }
        // write log of tools to MAIN log
        if (mToolDBC2SysDescr != null)
        {
          List<string> toolLog = mToolDBC2SysDescr.GetLogSequence();
          foreach (string logLine in toolLog)
          {
            Logger.Instance.LogMessage(logLine);
          }
        }

        // Any result other than Error sets the flag; for a skipped Error it was already set above.
        if (mLegacyFilesReturn != ReturnType.Error)
        {
          legacyCheckAndProceedingNeeded = true;
        }
      }
      else
      {
        // When the legacy step is not taken, it places no block on the later steps.
        legacyCheckAndProceedingNeeded = true;
      }

      if (mTerminating)
      {
        terminateWorkflow = true;
      }

      // DoCreateExtractFile
      if (backupDone &&
          (Project.Instance.Input.SysDescs.Length > 1 || 
          (Project.Instance.Input.SysDescs.Length == 1 && 
          String.IsNullOrEmpty(Project.Instance.Input.TemporaryDirectory)) ||
          (Project.Instance.Input.SysDescs.Length == 1 && 
          !String.IsNullOrEmpty(Project.Instance.Input.TemporaryDirectory) && 
          !Project.Instance.Input.SysDescs[0].ToLower().StartsWith(Project.Instance.Input.TemporaryDirectory.ToLower()))) &&
          !mWorkflowError)
      {
        // The condition above repeats DoCreateExtractFile and also requires that no earlier error
        // is flagged.
        btnEcuEx.ImageIndex = ICON_STATE_HOURGLASS; // in progress
        Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
        Logger.Instance.LogMessage(LogMessages.LOG_SYSTOECUEX);
        try
        {
          // A new tool for this run; bkwSysToECUEx_DoWork skips its work while this field is null.
          mSysToEx = new ToolSysDescToECUEx();

          try
          {
            // run bkWorker and wait for worker to complete
            bkwSysToECUEx.RunWorkerAsync();

            while (!mSysToExIsComplete)
            {
              // The short sleep keeps the wait loop from spinning at full speed while it still
              // pumps messages.
              System.Threading.Thread.Sleep(20);
              Application.DoEvents();
            }

            if (mSysToExReturn == ReturnType.Success)
            {
              btnEcuEx.ImageIndex = ICON_STATE_OK; // OK
              Logger.Instance.LogMessage(LogMessages.LOG_OK);
              // Replaces any legacy extract set earlier as the generated extract.
              Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mSysDescExtractFile) };
              sysDescCreationSuccess = true;
            }
            else if (mSysToExReturn == ReturnType.Warning)
            {
              btnEcuEx.ImageIndex = ICON_STATE_WARNING; // remark
              ShowWarningLabel();
              Logger.Instance.LogMessage(LogMessages.LOG_OK);
              Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mSysDescExtractFile) };
              sysDescCreationSuccess = true;
            }
            else if (mSysToExReturn == ReturnType.Error && mSysToEx.SupportsFatalErrors)
            {
              btnEcuEx.ImageIndex = ICON_STATE_ERROR_SKIPPED; // error but skippable
              ShowErrorLabel();
              if (MessageBox.Show(ExtTools.Resources.ERROR_CONFIRM_TEXT, ExtTools.Resources.ERROR_CONFIRM_CAPTION,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
              {
                // Error skipped
                Logger.Instance.LogMessage(LogMessages.LOG_OK);
                Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mSysDescExtractFile) };
                sysDescCreationSuccess = true;
              }
              else
              {
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                mWorkflowError = true;
              }
            }
            else
            {
              btnEcuEx.ImageIndex = ICON_STATE_ERROR; // Error
              ShowErrorLabel();
              Logger.Instance.LogMessage(LogMessages.LOG_NOK);
              mWorkflowError = true;
            }
          }
          catch
          {
            btnEcuEx.ImageIndex = ICON_STATE_ERROR; // Error
            ShowErrorLabel();
            Logger.Instance.LogMessage(LogMessages.LOG_NOK);
            mWorkflowError = true;
          }

          // write log of tools to MAIN log
          mSysToEx.LogSequence();
        }
        catch
        {
          btnEcuEx.ImageIndex = ICON_STATE_ERROR; // Error
          Logger.Instance.LogMessage(LogMessages.LOG_NOK);
          mWorkflowError = true;
        }
      }
      else
      {
        // A step that does not run counts as success, so it never blocks saving.
        sysDescCreationSuccess = true;
      }

      if (!mWorkflowError && Project.Instance.Input.EcuTypeValue == EcuType.Single && 
          (!String.IsNullOrEmpty(mSysDescExtractFile) && !String.IsNullOrEmpty(mLegacyFileSysDescFile) || 
          (Project.Instance.Input.ECUEXs.Length > 1 && !Helper.IsFrTp(Project.Instance) || 
          !String.IsNullOrEmpty(mSysDescExtractFile) && Project.Instance.Input.ECUEXs.Length >= 1 || 
          !String.IsNullOrEmpty(mLegacyFileSysDescFile) && Project.Instance.Input.ECUEXs.Length >= 1)))
      {
        // The condition above repeats DoMergeFiles with !mWorkflowError added, now that the
        // earlier workers have set mSysDescExtractFile and mLegacyFileSysDescFile.
        btnMergeFiles.ImageIndex = ICON_STATE_HOURGLASS; // in progress
        Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
        Logger.Instance.LogMessage(LogMessages.LOG_MERGE_FILES);
        try
        {
          // run bkWorker and wait for worker to complete
          bkwMergeFiles.RunWorkerAsync();

          while (!mMergingFilesIsComplete)
          {
            Thread.Sleep(20);
            Application.DoEvents();
          }

          if (mMergingFilesReturn == ReturnType.Success)
          {
            btnMergeFiles.ImageIndex = ICON_STATE_OK; // OK
            Logger.Instance.LogMessage(LogMessages.LOG_OK);
            
            // The merged file becomes the single generated extract, and mMergedECUExtractFile
            // makes bkwUpdate_DoWork pass only this file to the update.
            Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mMerger.GeneratedFile) };
            mergedFilesExist = true;
      
            Project.Instance.Input.MergedEcuExtract =  mMerger.GeneratedFile;
            mMergedECUExtractFile = mMerger.GeneratedFile;
            
            mGenFile = mMerger.GeneratedFile;
          }
          else if (mMergingFilesReturn == ReturnType.Warning)
          {
            btnMergeFiles.ImageIndex = ICON_STATE_WARNING; // remark
            ShowWarningLabel();
            Logger.Instance.LogMessage(LogMessages.LOG_OK);
            
            Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mMerger.GeneratedFile) };
            mergedFilesExist = true;
            Project.Instance.Input.MergedEcuExtract =  mMerger.GeneratedFile;
            mMergedECUExtractFile = mMerger.GeneratedFile;
            
            mGenFile = mMerger.GeneratedFile;
          }
          else if (mMergingFilesReturn == ReturnType.Error && mMerger.SupportsFatalErrors)
          {
            btnMergeFiles.ImageIndex = ICON_STATE_ERROR_SKIPPED; // error but skippable
            ShowErrorLabel();
            if (MessageBox.Show(ExtTools.Resources.ERROR_CONFIRM_TEXT, ExtTools.Resources.ERROR_CONFIRM_CAPTION,
              MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
            {
              // Error skipped
              Logger.Instance.LogMessage(LogMessages.LOG_OK);
              Project.Instance.Input.GeneratedExtracts = new string[] { Helper.ResolvePath(mMerger.GeneratedFile) };
              mergedFilesExist = true;
              Project.Instance.Input.MergedEcuExtract =  mMerger.GeneratedFile;
              mMergedECUExtractFile = mMerger.GeneratedFile;
              
              mGenFile = mMerger.GeneratedFile;
            }
            else
            {
              Logger.Instance.LogMessage(LogMessages.LOG_NOK);
              mWorkflowError = true;
            }
          }
          else
          {
            btnMergeFiles.ImageIndex = ICON_STATE_ERROR; // Error
            ShowErrorLabel();
            Logger.Instance.LogMessage(LogMessages.LOG_NOK);
            mWorkflowError = true;
          }
        }
        catch (Exception)
        {
          btnMergeFiles.ImageIndex = ICON_STATE_ERROR; // Error
          Logger.Instance.LogMessage(LogMessages.LOG_NOK);
          mWorkflowError = true;
        }

        // write log of tools to MAIN log
        mMerger.LogSequence();
      }
      else
      {
        // Like the extract step, a merge that does not run counts as success.
        mergedFilesExist = true;
      }

      if (mTerminating)
      {
        terminateWorkflow = true;
      }
      
      // The save runs only when the backup exists, no cancel is pending and the extract, merge and
      // legacy outcomes all allow it.
      if (backupDone && !terminateWorkflow)
      {
        if (sysDescCreationSuccess)
        {
          if (mergedFilesExist)
          {
            if (legacyCheckAndProceedingNeeded)
            {
              // step 2+3: save actual prjfile
              btnStatePrjFile.ImageIndex = ICON_STATE_HOURGLASS; // in progress
              Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
              Logger.Instance.LogMessage(LogMessages.LOG_SAVE_PRJ_FILE);
              try
              {
                // run bkWorker and wait for worker to complete
                bkwSavePrjFile.RunWorkerAsync();

                while (!mSavePrjFileIsComplete)
                {
                  Thread.Sleep(20);
                  Application.DoEvents();
                }

                if (mSavePrjFileReturn == ReturnType.Success)
                {
                  savePrjFileSuccess = true;
                  btnStatePrjFile.ImageIndex = ICON_STATE_OK; // OK
                  Logger.Instance.LogMessage(LogMessages.LOG_OK);
                }
                else
                {
                  btnStatePrjFile.ImageIndex = ICON_STATE_ERROR; // Error
                  ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                  // On failure the serializer's own log is copied into the main log.
                  Serializer.LogSequence();
                }
              }
              catch
              {
                btnStatePrjFile.ImageIndex = ICON_STATE_ERROR; // Error
                ShowErrorLabel();
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                Serializer.LogSequence();
              }
            }
          }
        }
      }

      if (mTerminating)
      {
        terminateWorkflow = true;
      }
      // mSavePrjFileReturn starts at Error, so a save that did not run also keeps this step from
      // running.
      if (backupDone && mSavePrjFileReturn != ReturnType.Error && !terminateWorkflow)
      {
        if (sysDescCreationSuccess)
        {
          if (mergedFilesExist)
          {
            if (legacyCheckAndProceedingNeeded)
            {
              // step 4: update tools
              btnStateTools.ImageIndex = ICON_STATE_HOURGLASS; // in progress
              Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
              Logger.Instance.LogMessage(LogMessages.LOG_UPD_TOOLS);
              try
              {
                // run bkWorker and wait for worker to complete
                bkwTools.RunWorkerAsync();

                while (!mToolIsComplete)
                {
                  Thread.Sleep(20);
                  Application.DoEvents();
                }

                // Success only when PerformHelper.CreateShellLinks returned true; any other
                // outcome leaves toolsState false and leads to the restore at the end.
                if (mToolReturn == ReturnType.Success)
                {
                  toolsState = true;
                  btnStateTools.ImageIndex = ICON_STATE_OK; // OK
                  Logger.Instance.LogMessage(LogMessages.LOG_OK);
                }
                else
                {
                  btnStateTools.ImageIndex = ICON_STATE_ERROR; // Error
                  ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                }
              }
              catch
              {
                btnStateTools.ImageIndex = ICON_STATE_ERROR; // Error
                ShowErrorLabel();
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);
              }
            }
          }
        }
      }

      if (mTerminating)
      {
        terminateWorkflow = true;
      }
      if (backupDone && mSavePrjFileReturn != ReturnType.Error && mToolReturn != ReturnType.Error && !terminateWorkflow)
      {
        if (sysDescCreationSuccess)
        {
          if (mergedFilesExist)
          {
            if (legacyCheckAndProceedingNeeded)
            {
              // step 5: update ECUC files
              btnStateECUC.ImageIndex = ICON_STATE_HOURGLASS; // in progress
              Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
              Logger.Instance.LogMessage(LogMessages.LOG_UPD_ECUC);
              try
              {
                // The caller is looked up from the parent folder of the resolved SIP path; a
                // failure here lands in the outer catch.
                mTUpdate = ToolFactory.GetCaller(ApplicationType.Update, (Directory.GetParent(Helper.ResolvePath(Project.Instance.Additional.ProjectFolder,Project.Instance.Folders.SIPFullPath)).FullName));

                try
                {
                  // run bkWorker and wait for worker to complete
                  bkwUpdate.RunWorkerAsync();
                  while (!mUpIsComplete)
                  {
                    Thread.Sleep(20);
                    Application.DoEvents();
                  }

                  // The pre-tool logs are written before the update tool's own log, whatever the
                  // result.
                  if (mToolApplToFbl != null) { mToolApplToFbl.LogSequence(); }
                  if (mToolSysDescProc != null) { mToolSysDescProc.LogSequence(); }

                  if (mUpReturn == ReturnType.Success)
                  {
                    btnStateECUC.ImageIndex = ICON_STATE_OK; // OK
                    // Log copying is wrapped in try so that a failure while copying the log does
                    // not change the step's outcome.
                    try { mTUpdate.LogSequence(); }
                    catch {}
                    Logger.Instance.LogMessage(LogMessages.LOG_OK);
                    toolcallSuccess = true;
                  }
                  else if (mUpReturn == ReturnType.Warning)
                  {
                    btnStateECUC.ImageIndex = ICON_STATE_WARNING; // remark
                    ShowWarningLabel();
                    try { mTUpdate.LogSequence(); }
                    catch { }
                    Logger.Instance.LogMessage(LogMessages.LOG_OK);
                    toolcallSuccess = true;
                  }
                  else if (mUpReturn == ReturnType.Error && ((ToolUpdate)mTUpdate).SupportsFatalErrors)
                  {
                    btnStateECUC.ImageIndex = ICON_STATE_ERROR_SKIPPED; // error but skippable
                    ShowErrorLabel();
                    try { mTUpdate.LogSequence(); }
                    catch {}
                    if (MessageBox.Show(ExtTools.Resources.ERROR_CONFIRM_TEXT, ExtTools.Resources.ERROR_CONFIRM_CAPTION,
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
                    {
                      // Error skipped
                      Logger.Instance.LogMessage(LogMessages.LOG_OK);
                      toolcallSuccess = true;
                      // Remembered so that ToolUpCallWasSuccessfull accepts this Error and the
                      // workspace step may still run.
                      mIgnoreToolUpErrors = true;
                    }
                    else
                    {
                      Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                    }
                  }
                  else
                  {
                    btnStateECUC.ImageIndex = ICON_STATE_ERROR; // Error
                    ShowErrorLabel();
                    try { mTUpdate.LogSequence(); }
                    catch { }
                    Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                  }
                }
                catch
                {
                  btnStateECUC.ImageIndex = ICON_STATE_ERROR; // Error
                  ShowErrorLabel();
                  try { mTUpdate.LogSequence(); }
                  catch {}
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                }
              }
              catch
              {
                btnStateECUC.ImageIndex = ICON_STATE_ERROR; // Error
                ShowErrorLabel();
                try { mTUpdate.LogSequence(); }
                catch {}
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);
              }
            }
          }
        }
      }

      if (mTerminating)
      {
        terminateWorkflow = true;
      }
      // Besides the earlier gates, the workspace update needs ToolUpCallWasSuccessfull and the
      // same three conditions as DoUpdateDvWs.
      if (backupDone && mSavePrjFileReturn != ReturnType.Error && mToolReturn != ReturnType.Error &&
         ToolUpCallWasSuccessfull() && ToolDvDevAccess.Instance.IsInstanceAvailable &&
          !String.IsNullOrEmpty(Project.Instance.References.DvWs) && Project.Instance.Additional.DaVinciWorkspaceExists &&
          !terminateWorkflow)
      {
        if (sysDescCreationSuccess)
        {
          if (mergedFilesExist)
          {
            if (legacyCheckAndProceedingNeeded)
            {
              // Marks that a workspace update was attempted, so a result other than Success leads
              // to the backup restore.
              dvWsExists = true;
              // Join below blocks the UI thread for the whole workspace update, so the button is
              // disabled for that time.
              btnClose.Enabled = false;

              // step 6: update dvws
              btnStateDvWs.ImageIndex = ICON_STATE_HOURGLASS; // in progress
              Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR);
              Logger.Instance.LogMessage(LogMessages.LOG_DVWS_UPDATE);
              try
              {
                mDvWs = ToolFactory.GetCaller(ApplicationType.DVWorkspace_Update, null);
                try
                {
                  // start as thread instead of start as background worker
                  // reason: COM-errors with separated thread suurounding backgroundworker toolcall
                  Thread threadDvWsUpdate = new Thread(DvWsCallUpdate);
                  // The call runs in an STA apartment for its COM-based work; Join makes the UI
                  // thread wait, so retDvWsUpdate is read only after DvWsCallUpdate has written
                  // it.
                  threadDvWsUpdate.SetApartmentState(ApartmentState.STA);
                  threadDvWsUpdate.Start();
                  threadDvWsUpdate.Join();

                  mDvWsReturn = retDvWsUpdate;

                  if (mDvWsReturn == ReturnType.Success)
                  {
                    dvwsupdateDone = true;
                    btnStateDvWs.ImageIndex = ICON_STATE_OK; // OK
                    Logger.Instance.LogMessage(LogMessages.LOG_OK);
                  }
                  else if (mDvWsReturn == ReturnType.Warning)
                  {
                    // Warning shows the OK icon and the warnings label but leaves dvwsupdateDone
                    // false.
                    btnStateDvWs.ImageIndex = ICON_STATE_OK; // OK
                    lblWarnings.Visible = true;
                    Logger.Instance.LogMessage(LogMessages.LOG_OK);
                  }
                  else 
                  {
                    btnStateDvWs.ImageIndex = ICON_STATE_ERROR; // Error
                    ShowErrorLabel();
                    Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                  } 
                }
                catch
                {
                  btnStateDvWs.ImageIndex = ICON_STATE_ERROR; // Error
                  ShowErrorLabel();
                  Logger.Instance.LogMessage(LogMessages.LOG_NOK);
                }
                // mDvWs is used here only to write its log sequence; the update itself goes
                // through ToolDvDevAccess in DvWsCallUpdate.
                mDvWs.LogSequence();
              }
              catch
              {
                btnStateDvWs.ImageIndex = ICON_STATE_ERROR; // Error
                ShowErrorLabel();
                Logger.Instance.LogMessage(LogMessages.LOG_NOK);
              }
            }
          }
        }
      }

      // Restores the backup unless every required step fully succeeded: it runs when the tools
      // step, the ECUC call or the project save did not succeed, when an attempted workspace
      // update did not return Success, or when the run was cancelled. It also runs when backupDone
      // is false, and PerformBackup then logs the outcome RestoreBackup reports.
      if (!backupDone || !toolsState || !toolcallSuccess || (dvWsExists && !dvwsupdateDone) ||
        !savePrjFileSuccess || terminateWorkflow || (!sysDescCreationSuccess && (!mergedFilesExist && !legacyCheckAndProceedingNeeded)))
      {
        PerformBackup(backUp);
      }

      string logFilePath = String.Empty;

      // A rooted Logs folder is used by plain concatenation, so it must end with a separator: Logs
      // 'D:\P\Log\' gives 'D:\P\Log\DVPA.log'.
      if (Path.IsPathRooted(prj.Folders.Logs))
      {
        logFilePath = prj.Folders.Logs + "DVPA.log";
      }
      else
      {
        // A relative Logs folder is joined to the project folder after trimming dots and
        // separators. Example: ProjectFolder 'D:\P\' and Logs '.\Log\' give 'D:\P' + '\' + 'Log' +
        // '\' + 'DVPA.log'.
        logFilePath = prj.Additional.ProjectFolder.TrimEnd(new char[] { '.', Path.DirectorySeparatorChar }) +
          Path.DirectorySeparatorChar +
          prj.Folders.Logs.TrimStart(new char[] { '.', Path.DirectorySeparatorChar }).TrimEnd(new char[] { '.', Path.DirectorySeparatorChar }) +
          Path.DirectorySeparatorChar +
          "DVPA.log";
      }

      try
      {
        Logger.Instance.Save(logFilePath);
      }
      catch (Exception ex)
      {
        // A failure to save the log is shown to the user but does not stop the dialog from
        // finishing.
        MessageBox.Show(LogMessages.LOG_SAVE_ERROR + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
      }

      if (terminateWorkflow)
      {
        // Closing here ends a cancelled run; the button updates below still run on the closing
        // form.
        Close();
      }

      btnClose.Enabled = true;

      // following line is needed to change the colour of the close button
      this.Text = this.Text + " "; 

      // Changing the text makes the next btnClose click close with OK instead of cancelling.
      btnClose.Text = Properties.Resources.FRM_PERFORM_BTN_CLOSE_OK;
      btnLog.Visible = true;
      btnOpenExplorer.Visible = Explorer.ProjectFolderIsOpenable;
      btnClose.Focus();
    }

    /// <summary>
    /// Logs that a restore is needed and whether BackUp.RestoreBackup reported success; a failed
    /// restore is only logged.
    /// </summary>
    private void PerformBackup(BackUp backUper)
    {
      Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
      Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_NECESSARY);
      if (backUper.RestoreBackup())
      {
        Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_SUCCESSFUL);
      }
      else
      {
        Logger.Instance.LogMessage(LogMessages.LOG_BAK_RESTORE_ERROR);
      }
    }

    /// <summary>
    /// Terminate outranks errors, and errors outrank warnings: an error hides the warning label
    /// unless termination is already shown.
    /// </summary>
    private void ShowErrorLabel()
    {
      if (!lblTerminate.Visible)
      {
        lblWarnings.Visible = false;
        lblErrors.Visible = true;
      }
    }

    /// <summary>
    /// A warning is shown only when neither the error nor the terminate label is visible, so it
    /// never hides a more serious state.
    /// </summary>
    private void ShowWarningLabel()
    {
      if (!lblErrors.Visible && !lblTerminate.Visible)
      {
        lblWarnings.Visible = true;
      }
    }

    /// <summary>
    /// The three labels sit at the same position, so only one of them is made visible at a time.
    /// </summary>
    private void ShowTerminateLabel()
    {
      lblWarnings.Visible = false;
      lblErrors.Visible = false;
      lblTerminate.Visible = true;
    }

    /// <summary>
    /// Rebuilds Input.ECUEXs from the system descriptions. For each one it appends the file-name
    /// part, including its leading separator, to the ECUC folder and keeps the path only if the
    /// resolved file exists. Example: ECUC '.\Config' and 'D:\in\a.arxml' give '.\Config\a.arxml'.
    /// A path without a separator makes LastIndexOf return -1, so the whole path is appended.
    /// </summary>
    private void AddGeneratedExToPrj()
    {
      List<string> ecuexs = new List<string>();
      
      IDataModel prj = Project.Instance;

      foreach (string sysdescFile in prj.Input.SysDescs)
      {
        int idx = sysdescFile.LastIndexOf(Path.DirectorySeparatorChar);
        string generatedEcuEx = prj.Folders.ECUC + sysdescFile.Substring(idx);

        if (File.Exists(Helper.ResolvePath(generatedEcuEx)))
        {
          ecuexs.Add(generatedEcuEx);
        }
      }
      prj.Input.ECUEXs = ecuexs.ToArray();
    }

    /// <summary>
    /// True only when the update caller exists and its result is neither FatalError nor Error,
    /// unless the Error came from a tool that supports fatal errors and the user chose to continue;
    /// Success, Warning and any other value pass.
    /// </summary>
    private bool ToolUpCallWasSuccessfull()
    {
      if (mTUpdate == null)
      {
        return false;
      }

      if (mUpReturn == ReturnType.FatalError)
      {
        return false; 
      }

      if (mUpReturn == ReturnType.Error && 
        !((ToolUpdate)mTUpdate).SupportsFatalErrors)
      {
        return false; // Serious
      }

      if (mUpReturn == ReturnType.Error && 
        ((ToolUpdate)mTUpdate).SupportsFatalErrors && !mIgnoreToolUpErrors)
      {
        return false;
      }
      return true;
    }

    #region EVENT HANDLERS

    /// <summary>
    /// Shared click handler for the three bottom buttons. btnClose acts as Cancel while it shows
    /// the designer text, and as Close once ExecuteSteps has changed that text.
    /// </summary>
    private void btn_Clicked(object sender, EventArgs e)
    {
      // close possibility
      if (sender.Equals(btnClose))
      {
        try
        {
          // Errors while clearing the log messages are ignored, so the button still works.
          Logger.Instance.ResetMessages();
        }
        catch
        {
          // do nothing
        }

        if (btnClose.Text.Equals(DVProjectAssistant.Properties.Resources.FRM_PERFORM_BTN_CLOSE_OK))
        {
          DialogResult = DialogResult.OK;
          this.Close();
        }
        else
        {
          // Cancelling only requests termination: ExecuteSteps sees mTerminating after the current
          // step, stops the sequence and restores the backup.
          DialogResult = DialogResult.Cancel;
          this.lblWarnings.Visible = false;
          this.lblTerminate.Visible = true;
          mTerminating = true;
        }
      }
      else if (sender.Equals(btnLog))
      {
        // show log possibility
        FrmLog log = new FrmLog();
        log.SetMessages(Logger.Instance.GetMessages());
        log.ShowDialog();
      }
      else if (sender.Equals(btnOpenExplorer))
      {
        // show project folder possibility
        Explorer.OpenProjectFolderInExplorer();
      }
    }

    /// <summary>
    /// Runs on a worker thread. It resolves the tool paths, picks the extract files, and copies
    /// them, or a MECU or IMC file with its references, into the system target path. It then runs
    /// the optional FBL and system description pre-tools and finally the update tool; mUpReturn is
    /// written only when the update tool is actually called.
    /// </summary>
    private void bkwUpdate_DoWork(object sender, DoWorkEventArgs e)
    {
      if (mTUpdate != null)
      {
        // inits
        IDataModel prj = Project.Instance;
        // Holds one '[extract frtp ...]' string for each IMC identity that has FrTp files.
        List<string> FrTpPairs = new List<string>();

        string ecucFolder = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Folders.ECUC);
        // Example: project name 'Demo' gives the ECUC folder, a separator, 'Demo.' and the VDSXML
        // extension.
        string vdsxmlFile = ecucFolder + Path.DirectorySeparatorChar + prj.General.Name + "." + DVProjectAssistant.ExtTools.Resources.VDSXML_EXTENSION;
        string logFolder = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Folders.Logs);
        string componentFile = logFolder + Path.DirectorySeparatorChar + DVProjectAssistant.Properties.Resources.LOG_FILE_TOOL_UPDATE;
        string sipFolder = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Folders.SIPFullPath);
        
        string initialExeFolder = sipFolder;
        string initialExeFile = null;
        // The initial exe is searched in the SIP's parent folder; after the next step
        // initialExeFile holds the folder that contains it, not the file.
        initialExeFile = ToolFactory.FindToolExe(Directory.GetParent(sipFolder).FullName, ExtTools.Resources.INITIAL_EXE);
        if (!String.IsNullOrEmpty(initialExeFile))
        {
          initialExeFile = Path.GetDirectoryName(initialExeFile);
        }

        ECUType currEcuType = Helper.GetECUType(prj);
        string ecuCFolder = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Folders.ECUC);

        string mecuPath = String.Empty;
        // For a new MultiEcu project the MECU file is first written from the project model.
        if (prj.Input.EcuTypeValue == EcuType.MultiEcu && prj.Input.CreateNew)
        {
          mecuPath = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Input.Mecu);
          MECU_FileCreator.ProjectToMecu(prj, prj.Input.MasterFile, mecuPath);
        }
        else if (prj.Input.EcuTypeValue == EcuType.MultiEcu && !String.IsNullOrEmpty(prj.Input.Mecu))
        {
          mecuPath = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Input.Mecu);
        }

        string imcPath = String.Empty;
        if (prj.Input.EcuTypeValue == EcuType.MulitConfig)
        {
          imcPath = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Input.Imc);
        }

        List<string> extractArxmlFilePathList = new List<string>();
        // Only one extract source is used, in the priority merged extract, system-description
        // extract, legacy extract; otherwise all ECU extracts are used, each mapped to its
        // converted file when one was recorded and resolved when relative.
        if (!String.IsNullOrEmpty(mMergedECUExtractFile))
        {
          extractArxmlFilePathList.Add(mMergedECUExtractFile);
          Project.Instance.Input.TempECUEX = mMergedECUExtractFile;
        }
        else if (!String.IsNullOrEmpty(mSysDescExtractFile))
        {
          extractArxmlFilePathList.Add(mSysDescExtractFile);
          Project.Instance.Input.TempECUEX = mSysDescExtractFile;
        }
        else if (!String.IsNullOrEmpty(mLegacyFileSysDescFile))
        {
          extractArxmlFilePathList.Add(mLegacyFileSysDescFile);
          Project.Instance.Input.TempECUEX = mLegacyFileSysDescFile;
        }
        else
        {
          foreach (string exfile in prj.Input.ECUEXs)
          {
            string maybeConvertedInputFile = prj.Input.ConvertedFilesMap.ContainsKey(exfile) ? prj.Input.ConvertedFilesMap[exfile] : exfile;

            if (!Path.IsPathRooted(maybeConvertedInputFile))
            {
              extractArxmlFilePathList.Add(Helper.ResolvePath(maybeConvertedInputFile));
            }
            else
            {
              extractArxmlFilePathList.Add(maybeConvertedInputFile);
            }
          }
        }

        // All three paths are required; otherwise the else branch logs the first missing item, the
        // update tool is not called and mUpReturn stays Error.
        if (!String.IsNullOrEmpty(vdsxmlFile) && !String.IsNullOrEmpty(initialExeFolder) && !String.IsNullOrEmpty(initialExeFile))
        {
          List<string> copiedFiles = new List<string>();
          List<string> copiedFilesShort = new List<string>();
          string mecuTargetPath = Helper.GetECUCTargetPath();
          string systemTargetPath = Helper.GetSystemTargetPath();

          string newMecuPath = String.Empty;
          string newImcPath = String.Empty;

          // With neither MECU nor IMC, each chosen extract is copied into the system target path
          // under its own file name unless source and target are the same.
          if (String.IsNullOrEmpty(mecuPath) && String.IsNullOrEmpty(imcPath))
          {
            // copy extracts to sip
            foreach (string exfile in extractArxmlFilePathList)
            {
              string maybeConvertedInputFile = prj.Input.ConvertedFilesMap.ContainsKey(exfile) ? prj.Input.ConvertedFilesMap[exfile] : exfile;
              string exfileInSip = Path.Combine(systemTargetPath, Path.GetFileName(exfile));

              if (maybeConvertedInputFile != exfileInSip)
              {
                Helper.CopyFile(maybeConvertedInputFile, exfileInSip);
              }

              // Targets are recorded even when no copy was needed, because the tools below read
              // them from the target folder.
              copiedFiles.Add(exfileInSip);
              copiedFilesShort.Add(Path.GetFileName(exfileInSip));
            }
          }
          else if (!String.IsNullOrEmpty(mecuPath))
          {
            // The MECU file itself goes only into the short-name list; copiedFiles receives only
            // its referenced files, which the pre-tools and the update tool process.
            newMecuPath = Path.Combine(systemTargetPath, Path.GetFileName(mecuPath));
            if (!mecuPath.ToLower().Equals(newMecuPath.ToLower()))
            {
              Helper.CopyFile(mecuPath, newMecuPath);
            }
            copiedFilesShort.Add(Path.GetFileName(newMecuPath));

            // copy refFile

            string[] mecuReferencedFilePaths = HelperMecu.GetReferencedFilePaths(mecuPath);
            foreach (string refFilePath in mecuReferencedFilePaths)
            {
              string maybeConvertedInputFile = prj.Input.ConvertedFilesMap.ContainsKey(refFilePath) ? prj.Input.ConvertedFilesMap[refFilePath] : refFilePath;
              string refInSip = Path.Combine(systemTargetPath, Path.GetFileName(refFilePath));

              if (!maybeConvertedInputFile.ToLower().Equals(refInSip.ToLower()))
              {
                Helper.CopyFile(maybeConvertedInputFile, refInSip);
              }

              copiedFiles.Add(refInSip);
              copiedFilesShort.Add(Path.GetFileName(refInSip));
            }

            // TrimPaths is applied to the MECU file in the target path.
            HelperMecu.TrimPaths(newMecuPath);
            if (prj.Input.EcuTypeValue == EcuType.MultiEcu && !String.IsNullOrEmpty(prj.Input.Mecu))
            {
              MECU_FileCreator.SetProjectName(prj, newMecuPath);
            }

          }
          else if (!String.IsNullOrEmpty(imcPath))
          {
            newImcPath = Path.Combine(systemTargetPath, Path.GetFileName(imcPath));
            if (!imcPath.ToLower().Equals(newImcPath.ToLower()))
            {
              Helper.CopyFile(imcPath, newImcPath);
            }
            copiedFilesShort.Add(Path.GetFileName(newImcPath));

            string[] imcReferencedFilePaths = HelperImc.GetReferencedFilePaths(imcPath);
            // The IMC references are extended by the FrTp-only files of the multi-config model, so
            // those are copied too.
            List<string> frTpList = MultiConfig.Model.Model.Instance.GetFileListFrTpOnly();
            List<string> impRuRefs = new List<string>(imcReferencedFilePaths);
            impRuRefs.AddRange(frTpList);

            foreach (string refFilePath in impRuRefs)
            {
              string maybeConvertedInputFile = prj.Input.ConvertedFilesMap.ContainsKey(refFilePath) ? prj.Input.ConvertedFilesMap[refFilePath] : refFilePath;
              string refInSip = Path.Combine(systemTargetPath, Path.GetFileName(refFilePath));

              if (!maybeConvertedInputFile.ToLower().Equals(refInSip.ToLower()))
              {
                Helper.CopyFile(maybeConvertedInputFile, refInSip);
              }

              copiedFiles.Add(refInSip);
              copiedFilesShort.Add(Path.GetFileName(refInSip));
            }

            HelperImc.TrimPaths(newImcPath);
            List<MultiConfig.Model.Identity> cfgs = MultiConfig.Model.Model.Instance.GetAllIdentities();
            foreach (MultiConfig.Model.Identity id in cfgs)
            {
              if (id.FrTps.Count > 0)
              {
                // Example: an identity with extract 'e.arxml' and one FrTp 'f.arxml' gives
                // '[T\e.arxml T\f.arxml ]', where T is systemTargetPath, with a space before the
                // closing bracket.
                StringBuilder pair = new StringBuilder("[");
                pair.Append(Path.Combine(systemTargetPath, Path.GetFileName(id.Extract)));
                pair.Append(" ");
                foreach (MultiConfig.Model.IsoFrTp frTp in id.FrTps)
                {
                  pair.Append(Path.Combine(systemTargetPath, Path.GetFileName(frTp.File.FilePath)));
                  pair.Append(" ");
                }
                pair.Append("]");
                FrTpPairs.Add(pair.ToString());
              }
            }
          }
          // Short names of everything copied, including the MECU or IMC file, are stored on the
          // project.
          Project.Instance.Input.AlreadyCopiedFiles = copiedFilesShort.ToArray();
                    
          bool toolFBLGENSTARTcalled = false;
          ReturnType returnOfFBLGENSTART = ReturnType.Error;

          // For FBL_Fr SIPs each copied file goes through the FBL tool first; the loop stops at
          // the first Error.
          if (Project.Instance.Environment.SIPType == SIPType.FBL_Fr)
          {
            mToolApplToFbl = new ToolApplToFbl(Project.Instance.Folders.SIPFullPath);

            if (mToolApplToFbl.Exists)
            {
              if (copiedFiles.Count > 0)
              {
                toolFBLGENSTARTcalled = true;
                foreach (String copiedFile in copiedFiles)
                {
                  returnOfFBLGENSTART = mToolApplToFbl.Call(copiedFile);
                  if (returnOfFBLGENSTART == ReturnType.Error)
                  {
                    break;
                  }
                }
              }
            }
          }

          // For multi-config projects the new IMC path and the FrTp pairs are handed to the update
          // tool before it is called.
          if (currEcuType == ECUType.MultipleConfig)
          {
            // for imc sip, this will be passed to FBL_DRIVER_GEN
            ((ToolUpdate)mTUpdate).SetImcPath(newImcPath);
            ((ToolUpdate)mTUpdate).SetFrTpPairs(FrTpPairs);
          }

          // Continues unless the FBL tool ran and its last result, the one that stopped its loop,
          // was Error.
          if (!toolFBLGENSTARTcalled || (toolFBLGENSTARTcalled && returnOfFBLGENSTART != ReturnType.Error))
          {
            bool toolSysDesProcessorCalled = false;
            ReturnType returnOfSysDescWorker = ReturnType.Error;                        

            mToolSysDescProc = new ToolSystemDescrProcessor(Project.Instance.Folders.SIPFullPath);

            if (mToolSysDescProc.Exists && copiedFiles.Count > 0)
            {
              toolSysDesProcessorCalled = true;
              foreach (String copiedFile in copiedFiles)
              {
                // FrTp files are skipped; Helper.IsFrTpFile also receives the number of copied
                // files.
                if (!Helper.IsFrTpFile(copiedFile, copiedFiles.Count))
                {
                  returnOfSysDescWorker = mToolSysDescProc.Call(copiedFile);
                  if (returnOfSysDescWorker == ReturnType.Error)
                  {
                    break;
                  }
                }
              }
            }
            else
            {
              // Cleared so that ExecuteSteps writes no log for a processor that was not run.
              mToolSysDescProc = null;
            }

            if (!toolSysDesProcessorCalled || (toolSysDesProcessorCalled && returnOfSysDescWorker != ReturnType.Error))
            {
              // The last argument is newMecuPath, which stays empty unless a MECU file was copied.
              mUpReturn = mTUpdate.Call(currEcuType, copiedFiles.ToArray(), new string[] {
                initialExeFile, 
                initialExeFolder, 
                vdsxmlFile, 
                ecuCFolder, 
                componentFile,
                newMecuPath // needed for FRTP stuff
                });
            }
          }
        }
        else
        {
          string errorlogText = "Call of '" + ExtTools.Resources.UPDATE_EXE + "' failed. ";

          if (String.IsNullOrEmpty(vdsxmlFile))
          {
            errorlogText = errorlogText + "'vdsxml' file not found.";
          }
          else if (String.IsNullOrEmpty(initialExeFolder))
          {
            errorlogText = errorlogText + "'Components' directory not found.";
          }
          else if (String.IsNullOrEmpty(initialExeFile))
          {
            errorlogText = errorlogText + ExtTools.Resources.INITIAL_EXE + " not found.";
          }

          Logger.Instance.LogMessage(errorlogText);
        }
      }
    }

    private void bkwUpdate_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      // Runs on the UI thread; an exception from DoWork is logged, and mUpReturn keeps its
      // previous value.
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mUpIsComplete = true;
    }

    // thread method
    private static void DvWsCallUpdate()
    {
      // Runs on the STA thread started by ExecuteSteps and reports only through retDvWsUpdate. The
      // project file path is ProjectFolder, a separator, Name, '.' and the project extension; the
      // workspace path is resolved against the project folder.
      if (ToolDvDevAccess.Instance.IsInstanceAvailable)
      {
        IDataModel prj = Project.Instance;
        string prjfile = prj.Additional.ProjectFolder + Path.DirectorySeparatorChar + prj.General.Name + "." + Properties.Resources.PRJ_FILE_EXTENSION;
        retDvWsUpdate = ToolDvDevAccess.Instance.CallUpdate(prjfile, Helper.ResolvePath(prj.Additional.ProjectFolder, prj.References.DvWs));
      }
      else
      {
        retDvWsUpdate = ReturnType.Error;
      }
    }

    /// <summary>
    /// Creates the backup from the BackUp instance passed to RunWorkerAsync; PerformBackup later
    /// restores it through the same instance.
    /// </summary>
    private void bkwBackup_DoWork(object sender, DoWorkEventArgs e)
    {
      BackUp backUper = e.Argument as BackUp;
      mBakReturn = backUper.CreateBackUp(false);
    }

    private void bkwBackup_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mBakIsComplete = true;
    }

    private void bkwTools_DoWork(object sender, DoWorkEventArgs e)
    {
      IDataModel prj = Project.Instance;

      // Start-menu folder for this project; null is passed on when that folder does not exist.
      string shortCutState = Misc.StartmenuEntryHelper.GetCurrentUsersStartmenuPath() +
        Path.DirectorySeparatorChar + Misc.Resources.STARTMENU_ASR_PRJ +
        Path.DirectorySeparatorChar + prj.General.Name;
      
      if (!Directory.Exists(shortCutState))
      {
        shortCutState = null;
      }
      bool success = PerformHelper.CreateShellLinks(shortCutState);
      mToolReturn = success ? ReturnType.Success : ReturnType.Error;
    }

    private void bkwTools_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mToolIsComplete = true;
    }

    private void bkwSavePrjFile_DoWork(object sender, DoWorkEventArgs e)
    {
      IDataModel prj = Project.Instance;

      // Saves the project model to the path from Helper.GetPrjFilePath; a false result becomes
      // Error.
      string filepath = Helper.GetPrjFilePath(prj);
      bool success = Serializer.Save(filepath);
      mSavePrjFileReturn = success ? ReturnType.Success : ReturnType.Error;
    }

    private void bkwSavePrjFile_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mSavePrjFileIsComplete = true;
    }

    /// <summary>
    /// Names the output as the first ECU to create followed by GENERATED_MERGED_EXTRACT, in the
    /// ECUC folder, and sets mSysDescExtractFile before the tool is called.
    /// </summary>
    private void bkwSysToECUEx_DoWork(object sender, DoWorkEventArgs e)
    {
      if (mSysToEx != null)
      {
        IDataModel prj = Project.Instance;
        ECUType currEcuType = Helper.GetECUType(prj);
        mSysDescExtractFolder = Helper.ResolvePath(prj.Additional.ProjectFolder, prj.Folders.ECUC);
        string mergedBasename = prj.Input.ECUEXsToCreate[0] + Properties.Resources.GENERATED_MERGED_EXTRACT;
        mSysDescExtractFile = Path.Combine(mSysDescExtractFolder, mergedBasename);
        
        List<string> filteredSysDescs = new List<string>();
        // Descriptions inside TemporaryDirectory are left out by case-insensitive prefix match;
        // the rest are replaced by their converted files when a conversion was recorded.
        string tmpDir = String.IsNullOrEmpty(prj.Input.TemporaryDirectory) ? String.Empty : prj.Input.TemporaryDirectory.ToLower();        
        foreach (string sysDescPath in prj.Input.SysDescs)
        {
          if (!String.IsNullOrEmpty(tmpDir))
          {
            if (!sysDescPath.ToLower().StartsWith(tmpDir))
            {
              string maybeConvertedInputFile = prj.Input.ConvertedFilesMap.ContainsKey(sysDescPath) ? prj.Input.ConvertedFilesMap[sysDescPath] : sysDescPath;
              filteredSysDescs.Add(maybeConvertedInputFile);
            }
          }
          else
          {
            string maybeConvertedInputFile = prj.Input.ConvertedFilesMap.ContainsKey(sysDescPath) ? prj.Input.ConvertedFilesMap[sysDescPath] : sysDescPath;
            filteredSysDescs.Add(maybeConvertedInputFile);
          }
        }
        
        // The extract tool and the merger write to the same log file name.
        string logFile = Helper.ResolvePath(prj.Folders.Logs) + Path.DirectorySeparatorChar + Properties.Resources.LOG_FILE_TOOL_SYSTOEX;
        mSysToExReturn = mSysToEx.Call(currEcuType, 
          filteredSysDescs.ToArray(),
          mSysDescExtractFolder,
          prj.Input.ECUEXsToCreate, 
          mergedBasename,
          logFile);
      }
    }

    private void bkwSysToECUEx_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mSysToExIsComplete = true;
    }

    private void bkwMergeFiles_DoWork(object sender, DoWorkEventArgs e)
    {
      if (mMerger != null)
      {
        IDataModel prj = Project.Instance;
        // The inputs are all ECU extracts plus any legacy and system-description extracts; FrTp
        // files and exact duplicate paths are removed before the merger is called.
        List<string> inputFiles = new List<string>(prj.Input.ECUEXs);
        if (!String.IsNullOrEmpty(mLegacyFileSysDescFile))
        {
          inputFiles.Add(mLegacyFileSysDescFile);
        }
        if (!String.IsNullOrEmpty(mSysDescExtractFile))
        {
          inputFiles.Add(mSysDescExtractFile);
        }

        List<string> filteredInputFiles = new List<string>();
        foreach (string inputFile in inputFiles)
        {
          if (!Helper.IsFrTpFile(inputFile, inputFiles.Count) && !filteredInputFiles.Contains(inputFile))
          {
            filteredInputFiles.Add(inputFile);
          }
        }

        string logFile = Helper.ResolvePath(prj.Folders.Logs) + Path.DirectorySeparatorChar + Properties.Resources.LOG_FILE_TOOL_SYSTOEX;
        mMergingFilesReturn = mMerger.Call(filteredInputFiles.ToArray(),
          logFile);
      }
    }

    private void bkwMergeFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mMergingFilesIsComplete = true;
    }

    private void bkwLegacyFiles_DoWork(object sender, DoWorkEventArgs e)
    {
      IDataModel prj = Project.Instance;
      List<string> filesForLegacyCall = new List<string>();
      // Only .dbc, .ldf, .vsde and FIBEX .xml display files, with the extension compared
      // case-insensitively, are passed to the legacy tool.
      foreach (string inputFile in prj.Input.DisplayFiles)
      {
        if (Path.GetExtension(inputFile).ToLower().Equals(".dbc") ||
          (Path.GetExtension(inputFile).ToLower().Equals(".xml") && Helper.IsFibexFile(inputFile)) ||
          Path.GetExtension(inputFile).ToLower().Equals(".ldf") || Path.GetExtension(inputFile).ToLower().Equals(".vsde"))
        {
          filesForLegacyCall.Add(inputFile);
        }
      }
      mToolDBC2SysDescr = new ToolDBC2SysDescr(prj.Folders.SIPFullPath);
      mLegacyFilesReturn = mToolDBC2SysDescr.Call(filesForLegacyCall.ToArray(),
        DataModel.Project.Instance.General.Name,
        true,
        prj.Input.LegacyASRVersion);
      // The tool chooses its own output folder; everything below looks up generated files in it.
      mLegacyFileSysDescFolder = mToolDBC2SysDescr.TemporaryDirectory;

      // Legacy files with mecu: name change to individual
      if (!String.IsNullOrEmpty(prj.Input.Mecu))
      {
        string[] mecuReferencedFilePaths = HelperMecu.GetReferencedFilePaths(prj.Input.Mecu);
        // With a MECU, each generated file that has the same name as a referenced file overwrites
        // that referenced file.
        foreach (string refFile in mecuReferencedFilePaths)
        {
          string refFileName = Path.GetFileName(refFile);
          string legacyNewFile = Path.Combine(mLegacyFileSysDescFolder, refFileName);

          if (File.Exists(legacyNewFile))
          {
            Helper.CopyFile(legacyNewFile, refFile);
          }
        }
      }
      // Legacy files with sysdesc
      else
      {
        // Example: project 'Demo' with first ECU 'Ecu1' gives 'Demo_SystemDescr_Ecu1.arxml' in the
        // tool's folder.
        mLegacyFileSysDescFile = Path.Combine(mLegacyFileSysDescFolder, 
          prj.General.Name + "_SystemDescr_" +
          prj.Input.ECUEXsToCreate[0] + ".arxml");
      }            
    }
    private void bkwLegacyFiles_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mLegacyFilesIsComplete = true;
    }

    private void bkwConvertASR4_ASR3_DoWork(object sender, DoWorkEventArgs e)
    {
      // A new converter for each pair, so GetLogSequence in ExecuteSteps reads only this pair's
      // log.
      mToolCvt_ASR4_ASR3 = new ToolDVECUExCvt();
      
      // The argument is the (input, output) pair passed by ExecuteSteps.
      KeyValuePair<string, string> t = (KeyValuePair<string, string>)e.Argument;

      mToolCvt_ASR4_ASR3Return = mToolCvt_ASR4_ASR3.Call(t.Key, t.Value);
    }

    private void bkwConvertASR4_ASR3_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Helper.LogException(e.Error);
      }
      mToolCvt_ASR4_ASR3IsComplete = true;
    }
    
    #endregion

    #endregion

    #region Windows Form Designer generated code

    /// <summary>
    /// Container for components such as imgsStates; Dispose releases it.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblTitle;
    private System.Windows.Forms.Button btnLog;
    private System.Windows.Forms.Button btnClose;
    private System.Windows.Forms.Button btnStateTools;
    private System.Windows.Forms.Label lblAddTools;
    private System.Windows.Forms.Button btnStateDvWs;
    private System.Windows.Forms.Label lblDvWs;
    private System.Windows.Forms.Button btnStateECUC;
    private System.Windows.Forms.Button btnStateBackup;
    private System.Windows.Forms.Label lblECUC;
    private System.Windows.Forms.Label lblBackup;
    /// <summary>
    /// Each BackgroundWorker is wired in InitializeComponent to one DoWork and one
    /// RunWorkerCompleted handler in this class.
    /// </summary>
    private System.ComponentModel.BackgroundWorker bkwUpdate;
    private System.Windows.Forms.Label lblWarnings;
    private System.ComponentModel.BackgroundWorker bkwTools;
    private System.ComponentModel.BackgroundWorker bkwBackup;
    private System.Windows.Forms.Button btnStatePrjFile;
    private System.Windows.Forms.Label lblSavePrjFile;
    private System.ComponentModel.BackgroundWorker bkwSavePrjFile;
    private System.Windows.Forms.Label lblTerminate;
    private System.Windows.Forms.Label lblErrors;
    /// <summary>
    /// Images are loaded from the form's resources in the order the ICON_STATE constants expect.
    /// </summary>
    private System.Windows.Forms.ImageList imgsStates;
    private System.Windows.Forms.Button btnEcuEx;
    private System.Windows.Forms.Label lblEcuEx;
    private System.ComponentModel.BackgroundWorker bkwSysToECUEx;
    private System.Windows.Forms.Button btnMergeFiles;
    private System.Windows.Forms.Label lblMergeFiles;
    private System.ComponentModel.BackgroundWorker bkwMergeFiles;
    private System.Windows.Forms.Button btnStateLegacyFiles;
    private System.Windows.Forms.Label lblLegacyFiles;
    private System.ComponentModel.BackgroundWorker bkwLegacyFiles;
    private System.Windows.Forms.Button btnOpenExplorer;
    private System.Windows.Forms.Button btnStateConvertInput;
    private System.Windows.Forms.Label lblConvertInput;
    private System.ComponentModel.BackgroundWorker bkwConvertASR4_ASR3;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // Components are disposed only when called with disposing true, not from a finalizer.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPerformUpdate));
      this.lblTitle = new System.Windows.Forms.Label();
      this.btnLog = new System.Windows.Forms.Button();
      this.btnClose = new System.Windows.Forms.Button();
      this.btnStateTools = new System.Windows.Forms.Button();
      this.imgsStates = new System.Windows.Forms.ImageList(this.components);
      this.lblAddTools = new System.Windows.Forms.Label();
      this.btnStateDvWs = new System.Windows.Forms.Button();
      this.lblDvWs = new System.Windows.Forms.Label();
      this.btnStateECUC = new System.Windows.Forms.Button();
      this.btnStateBackup = new System.Windows.Forms.Button();
      this.lblECUC = new System.Windows.Forms.Label();
      this.lblBackup = new System.Windows.Forms.Label();
      this.bkwUpdate = new System.ComponentModel.BackgroundWorker();
      this.lblWarnings = new System.Windows.Forms.Label();
      this.bkwTools = new System.ComponentModel.BackgroundWorker();
      this.bkwBackup = new System.ComponentModel.BackgroundWorker();
      this.btnStatePrjFile = new System.Windows.Forms.Button();
      this.lblSavePrjFile = new System.Windows.Forms.Label();
      this.bkwSavePrjFile = new System.ComponentModel.BackgroundWorker();
      this.lblTerminate = new System.Windows.Forms.Label();
      this.lblErrors = new System.Windows.Forms.Label();
      this.btnEcuEx = new System.Windows.Forms.Button();
      this.lblEcuEx = new System.Windows.Forms.Label();
      this.bkwSysToECUEx = new System.ComponentModel.BackgroundWorker();
      this.btnMergeFiles = new System.Windows.Forms.Button();
      this.lblMergeFiles = new System.Windows.Forms.Label();
      this.bkwMergeFiles = new System.ComponentModel.BackgroundWorker();
      this.btnStateLegacyFiles = new System.Windows.Forms.Button();
      this.lblLegacyFiles = new System.Windows.Forms.Label();
      this.bkwLegacyFiles = new System.ComponentModel.BackgroundWorker();
      this.btnOpenExplorer = new System.Windows.Forms.Button();
      this.btnStateConvertInput = new System.Windows.Forms.Button();
      this.lblConvertInput = new System.Windows.Forms.Label();
      this.bkwConvertASR4_ASR3 = new System.ComponentModel.BackgroundWorker();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblTitle.Location = new System.Drawing.Point(12, 9);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new System.Drawing.Size(116, 17);
      this.lblTitle.TabIndex = 1;
      this.lblTitle.Text = "Update Project";
      // 
      // btnLog
      // 
      this.btnLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnLog.BackColor = System.Drawing.SystemColors.Control;
      this.btnLog.Location = new System.Drawing.Point(237, 318);
      this.btnLog.Name = "btnLog";
      this.btnLog.Size = new System.Drawing.Size(75, 23);
      this.btnLog.TabIndex = 16;
      this.btnLog.Text = "Show log";
      this.btnLog.UseVisualStyleBackColor = true;
      this.btnLog.Visible = false;
      this.btnLog.Click += new System.EventHandler(this.btn_Clicked);
      // 
      // btnClose
      // 
      this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnClose.BackColor = System.Drawing.SystemColors.Control;
      this.btnClose.Location = new System.Drawing.Point(318, 318);
      this.btnClose.Name = "btnClose";
      this.btnClose.Size = new System.Drawing.Size(75, 23);
      this.btnClose.TabIndex = 15;
      this.btnClose.Text = "Cancel";
      this.btnClose.UseVisualStyleBackColor = true;
      this.btnClose.Click += new System.EventHandler(this.btn_Clicked);
      // 
      // btnStateTools
      // 
      this.btnStateTools.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateTools.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateTools.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateTools.FlatAppearance.BorderSize = 0;
      this.btnStateTools.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateTools.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateTools.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateTools.ImageIndex = 0;
      this.btnStateTools.ImageList = this.imgsStates;
      this.btnStateTools.Location = new System.Drawing.Point(369, 217);
      this.btnStateTools.Name = "btnStateTools";
      this.btnStateTools.Size = new System.Drawing.Size(24, 24);
      this.btnStateTools.TabIndex = 24;
      this.btnStateTools.UseVisualStyleBackColor = false;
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
      this.imgsStates.Images.SetKeyName(6, "check_red.png");
      // 
      // lblAddTools
      // 
      this.lblAddTools.AutoSize = true;
      this.lblAddTools.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblAddTools.Location = new System.Drawing.Point(29, 223);
      this.lblAddTools.Name = "lblAddTools";
      this.lblAddTools.Size = new System.Drawing.Size(97, 13);
      this.lblAddTools.TabIndex = 23;
      this.lblAddTools.Text = "Add / Update tools";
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
      this.btnStateDvWs.Location = new System.Drawing.Point(369, 277);
      this.btnStateDvWs.Name = "btnStateDvWs";
      this.btnStateDvWs.Size = new System.Drawing.Size(24, 24);
      this.btnStateDvWs.TabIndex = 22;
      this.btnStateDvWs.UseVisualStyleBackColor = false;
      // 
      // lblDvWs
      // 
      this.lblDvWs.AutoSize = true;
      this.lblDvWs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblDvWs.Location = new System.Drawing.Point(29, 283);
      this.lblDvWs.Name = "lblDvWs";
      this.lblDvWs.Size = new System.Drawing.Size(140, 13);
      this.lblDvWs.TabIndex = 21;
      this.lblDvWs.Text = "Update DaVinci Workspace";
      // 
      // btnStateECUC
      // 
      this.btnStateECUC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateECUC.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateECUC.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateECUC.FlatAppearance.BorderSize = 0;
      this.btnStateECUC.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateECUC.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateECUC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateECUC.ImageIndex = 0;
      this.btnStateECUC.ImageList = this.imgsStates;
      this.btnStateECUC.Location = new System.Drawing.Point(369, 247);
      this.btnStateECUC.Name = "btnStateECUC";
      this.btnStateECUC.Size = new System.Drawing.Size(24, 24);
      this.btnStateECUC.TabIndex = 20;
      this.btnStateECUC.UseVisualStyleBackColor = false;
      // 
      // btnStateBackup
      // 
      this.btnStateBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateBackup.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateBackup.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateBackup.FlatAppearance.BorderSize = 0;
      this.btnStateBackup.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateBackup.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateBackup.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateBackup.ImageIndex = 0;
      this.btnStateBackup.ImageList = this.imgsStates;
      this.btnStateBackup.Location = new System.Drawing.Point(369, 37);
      this.btnStateBackup.Name = "btnStateBackup";
      this.btnStateBackup.Size = new System.Drawing.Size(24, 24);
      this.btnStateBackup.TabIndex = 19;
      this.btnStateBackup.UseVisualStyleBackColor = false;
      // 
      // lblECUC
      // 
      this.lblECUC.AutoSize = true;
      this.lblECUC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblECUC.Location = new System.Drawing.Point(29, 253);
      this.lblECUC.Name = "lblECUC";
      this.lblECUC.Size = new System.Drawing.Size(95, 13);
      this.lblECUC.TabIndex = 18;
      this.lblECUC.Text = "Update ECUC files";
      // 
      // lblBackup
      // 
      this.lblBackup.AutoSize = true;
      this.lblBackup.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblBackup.Location = new System.Drawing.Point(29, 43);
      this.lblBackup.Name = "lblBackup";
      this.lblBackup.Size = new System.Drawing.Size(77, 13);
      this.lblBackup.TabIndex = 17;
      this.lblBackup.Text = "Create backup";
      // 
      // bkwUpdate
      // 
      this.bkwUpdate.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwUpdate_DoWork);
      this.bkwUpdate.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwUpdate_RunWorkerCompleted);
      // 
      // lblWarnings
      // 
      this.lblWarnings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblWarnings.AutoSize = true;
      this.lblWarnings.Location = new System.Drawing.Point(29, 318);
      this.lblWarnings.Name = "lblWarnings";
      this.lblWarnings.Size = new System.Drawing.Size(113, 26);
      this.lblWarnings.TabIndex = 25;
      this.lblWarnings.Text = "Warnings occured\r\n(See log file for details)";
      this.lblWarnings.Visible = false;
      // 
      // bkwTools
      // 
      this.bkwTools.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwTools_DoWork);
      this.bkwTools.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwTools_RunWorkerCompleted);
      // 
      // bkwBackup
      // 
      this.bkwBackup.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwBackup_DoWork);
      this.bkwBackup.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwBackup_RunWorkerCompleted);
      // 
      // btnStatePrjFile
      // 
      this.btnStatePrjFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStatePrjFile.BackColor = System.Drawing.SystemColors.Control;
      this.btnStatePrjFile.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStatePrjFile.FlatAppearance.BorderSize = 0;
      this.btnStatePrjFile.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStatePrjFile.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStatePrjFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStatePrjFile.ImageIndex = 0;
      this.btnStatePrjFile.ImageList = this.imgsStates;
      this.btnStatePrjFile.Location = new System.Drawing.Point(369, 187);
      this.btnStatePrjFile.Name = "btnStatePrjFile";
      this.btnStatePrjFile.Size = new System.Drawing.Size(24, 24);
      this.btnStatePrjFile.TabIndex = 27;
      this.btnStatePrjFile.UseVisualStyleBackColor = false;
      // 
      // lblSavePrjFile
      // 
      this.lblSavePrjFile.AutoSize = true;
      this.lblSavePrjFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblSavePrjFile.Location = new System.Drawing.Point(29, 193);
      this.lblSavePrjFile.Name = "lblSavePrjFile";
      this.lblSavePrjFile.Size = new System.Drawing.Size(83, 13);
      this.lblSavePrjFile.TabIndex = 26;
      this.lblSavePrjFile.Text = "Save project file";
      // 
      // bkwSavePrjFile
      // 
      this.bkwSavePrjFile.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwSavePrjFile_DoWork);
      this.bkwSavePrjFile.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwSavePrjFile_RunWorkerCompleted);
      // 
      // lblTerminate
      // 
      this.lblTerminate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblTerminate.AutoSize = true;
      this.lblTerminate.Location = new System.Drawing.Point(29, 318);
      this.lblTerminate.Name = "lblTerminate";
      this.lblTerminate.Size = new System.Drawing.Size(71, 13);
      this.lblTerminate.TabIndex = 28;
      this.lblTerminate.Text = "Terminating...";
      this.lblTerminate.Visible = false;
      // 
      // lblErrors
      // 
      this.lblErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblErrors.AutoSize = true;
      this.lblErrors.Location = new System.Drawing.Point(29, 318);
      this.lblErrors.Name = "lblErrors";
      this.lblErrors.Size = new System.Drawing.Size(113, 26);
      this.lblErrors.TabIndex = 29;
      this.lblErrors.Text = "Errors occured\r\n(See log file for details)";
      this.lblErrors.Visible = false;
      // 
      // btnEcuEx
      // 
      this.btnEcuEx.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnEcuEx.BackColor = System.Drawing.SystemColors.Control;
      this.btnEcuEx.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnEcuEx.FlatAppearance.BorderSize = 0;
      this.btnEcuEx.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnEcuEx.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnEcuEx.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnEcuEx.ImageIndex = 0;
      this.btnEcuEx.ImageList = this.imgsStates;
      this.btnEcuEx.Location = new System.Drawing.Point(369, 127);
      this.btnEcuEx.Name = "btnEcuEx";
      this.btnEcuEx.Size = new System.Drawing.Size(24, 24);
      this.btnEcuEx.TabIndex = 31;
      this.btnEcuEx.UseVisualStyleBackColor = false;
      // 
      // lblEcuEx
      // 
      this.lblEcuEx.AutoSize = true;
      this.lblEcuEx.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblEcuEx.Location = new System.Drawing.Point(29, 133);
      this.lblEcuEx.Name = "lblEcuEx";
      this.lblEcuEx.Size = new System.Drawing.Size(125, 13);
      this.lblEcuEx.TabIndex = 30;
      this.lblEcuEx.Text = "Create ECU extract file(s)";
      // 
      // bkwSysToECUEx
      // 
      this.bkwSysToECUEx.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwSysToECUEx_DoWork);
      this.bkwSysToECUEx.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwSysToECUEx_RunWorkerCompleted);
      // 
      // btnMergeFiles
      // 
      this.btnMergeFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnMergeFiles.BackColor = System.Drawing.SystemColors.Control;
      this.btnMergeFiles.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnMergeFiles.FlatAppearance.BorderSize = 0;
      this.btnMergeFiles.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnMergeFiles.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnMergeFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnMergeFiles.ImageIndex = 0;
      this.btnMergeFiles.ImageList = this.imgsStates;
      this.btnMergeFiles.Location = new System.Drawing.Point(369, 157);
      this.btnMergeFiles.Name = "btnMergeFiles";
      this.btnMergeFiles.Size = new System.Drawing.Size(24, 24);
      this.btnMergeFiles.TabIndex = 33;
      this.btnMergeFiles.UseVisualStyleBackColor = false;
      // 
      // lblMergeFiles
      // 
      this.lblMergeFiles.AutoSize = true;
      this.lblMergeFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblMergeFiles.Location = new System.Drawing.Point(29, 163);
      this.lblMergeFiles.Name = "lblMergeFiles";
      this.lblMergeFiles.Size = new System.Drawing.Size(58, 13);
      this.lblMergeFiles.TabIndex = 32;
      this.lblMergeFiles.Text = "Merge files";
      // 
      // bkwMergeFiles
      // 
      this.bkwMergeFiles.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwMergeFiles_DoWork);
      this.bkwMergeFiles.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwMergeFiles_RunWorkerCompleted);
      // 
      // btnStateLegacyFiles
      // 
      this.btnStateLegacyFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateLegacyFiles.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateLegacyFiles.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateLegacyFiles.FlatAppearance.BorderSize = 0;
      this.btnStateLegacyFiles.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateLegacyFiles.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateLegacyFiles.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateLegacyFiles.ImageIndex = 0;
      this.btnStateLegacyFiles.ImageList = this.imgsStates;
      this.btnStateLegacyFiles.Location = new System.Drawing.Point(369, 97);
      this.btnStateLegacyFiles.Name = "btnStateLegacyFiles";
      this.btnStateLegacyFiles.Size = new System.Drawing.Size(24, 24);
      this.btnStateLegacyFiles.TabIndex = 35;
      this.btnStateLegacyFiles.UseVisualStyleBackColor = false;
      // 
      // lblLegacyFiles
      // 
      this.lblLegacyFiles.AutoSize = true;
      this.lblLegacyFiles.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblLegacyFiles.Location = new System.Drawing.Point(29, 103);
      this.lblLegacyFiles.Name = "lblLegacyFiles";
      this.lblLegacyFiles.Size = new System.Drawing.Size(209, 13);
      this.lblLegacyFiles.TabIndex = 34;
      this.lblLegacyFiles.Text = "Create System Description from legacy files";
      // 
      // bkwLegacyFiles
      // 
      this.bkwLegacyFiles.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwLegacyFiles_DoWork);
      this.bkwLegacyFiles.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwLegacyFiles_RunWorkerCompleted);
      // 
      // btnOpenExplorer
      // 
      this.btnOpenExplorer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOpenExplorer.BackColor = System.Drawing.SystemColors.Control;
      this.btnOpenExplorer.Location = new System.Drawing.Point(156, 318);
      this.btnOpenExplorer.Name = "btnOpenExplorer";
      this.btnOpenExplorer.Size = new System.Drawing.Size(75, 23);
      this.btnOpenExplorer.TabIndex = 41;
      this.btnOpenExplorer.Text = "Open Folder";
      this.btnOpenExplorer.UseVisualStyleBackColor = true;
      this.btnOpenExplorer.Visible = false;
      this.btnOpenExplorer.Click += new System.EventHandler(this.btn_Clicked);
      // 
      // btnStateConvertInput
      // 
      this.btnStateConvertInput.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnStateConvertInput.BackColor = System.Drawing.SystemColors.Control;
      this.btnStateConvertInput.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
      this.btnStateConvertInput.FlatAppearance.BorderSize = 0;
      this.btnStateConvertInput.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
      this.btnStateConvertInput.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
      this.btnStateConvertInput.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
      this.btnStateConvertInput.ImageIndex = 0;
      this.btnStateConvertInput.ImageList = this.imgsStates;
      this.btnStateConvertInput.Location = new System.Drawing.Point(369, 67);
      this.btnStateConvertInput.Name = "btnStateConvertInput";
      this.btnStateConvertInput.Size = new System.Drawing.Size(24, 24);
      this.btnStateConvertInput.TabIndex = 43;
      this.btnStateConvertInput.UseVisualStyleBackColor = false;
      // 
      // lblConvertInput
      // 
      this.lblConvertInput.AutoSize = true;
      this.lblConvertInput.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lblConvertInput.Location = new System.Drawing.Point(29, 73);
      this.lblConvertInput.Name = "lblConvertInput";
      this.lblConvertInput.Size = new System.Drawing.Size(95, 13);
      this.lblConvertInput.TabIndex = 42;
      this.lblConvertInput.Text = "Convert Input Files";
      // 
      // bkwConvertASR4_ASR3
      // 
      this.bkwConvertASR4_ASR3.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bkwConvertASR4_ASR3_DoWork);
      this.bkwConvertASR4_ASR3.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bkwConvertASR4_ASR3_RunWorkerCompleted);
      // 
      // FrmPerformUpdate
      // 
      this.AcceptButton = this.btnClose;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.ClientSize = new System.Drawing.Size(405, 353);
      this.Controls.Add(this.btnStateConvertInput);
      this.Controls.Add(this.lblConvertInput);
      this.Controls.Add(this.btnOpenExplorer);
      this.Controls.Add(this.btnStateLegacyFiles);
      this.Controls.Add(this.lblLegacyFiles);
      this.Controls.Add(this.btnMergeFiles);
      this.Controls.Add(this.lblMergeFiles);
      this.Controls.Add(this.btnEcuEx);
      this.Controls.Add(this.lblEcuEx);
      this.Controls.Add(this.lblErrors);
      this.Controls.Add(this.lblTerminate);
      this.Controls.Add(this.btnStatePrjFile);
      this.Controls.Add(this.lblSavePrjFile);
      this.Controls.Add(this.lblWarnings);
      this.Controls.Add(this.btnStateTools);
      this.Controls.Add(this.lblAddTools);
      this.Controls.Add(this.btnStateDvWs);
      this.Controls.Add(this.lblDvWs);
      this.Controls.Add(this.btnStateECUC);
      this.Controls.Add(this.btnStateBackup);
      this.Controls.Add(this.lblECUC);
      this.Controls.Add(this.lblBackup);
      this.Controls.Add(this.btnLog);
      this.Controls.Add(this.btnClose);
      this.Controls.Add(this.lblTitle);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.Name = "FrmPerformUpdate";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "DaVinci Project Assistant - Progress";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
  #endregion
}
#endregion
