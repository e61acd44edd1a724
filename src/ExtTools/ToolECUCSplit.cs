/*
 * Runs an external splitter executable on one input file and reports what it produced. The
 * constructor resolves the executable path once. Call builds a quoted argument, preferring a
 * same-named .vdsxml file next to the input. It then starts the process with redirected streams
 * and blocks until the Exited handler sets its flag. The two stream handlers sort each output line
 * into message lists and error or warning flags, and comparing the input directory before and
 * after the run gives the generated files. LogSequence writes the recorded executable, arguments,
 * exit code and messages to the shared Logger, so it belongs after Call.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
   internal class ToolECUCSplit
   {
      /// <summary>
      /// Full path of the splitter executable, or null when it was not found; Exists tests only
      /// this value.
      /// </summary>
      private string              mPathExe;

      /// <summary>
      /// Files present in the input directory after the run but not before it, filled by
      /// ExtractGeneratedFiles.
      /// </summary>
      List<string>                mGeneratedFiles;
      /// <summary>
      /// Standard-error lines plus standard-output lines starting with [error]; each of these is
      /// also in mOutMsgs.
      /// </summary>
      List<string>                mErrMsgs;
      List<string>                mOutMsgs;
      /// <summary>
      /// Set by any standard-error line, any [error] line or a nonzero exit code; it makes Call
      /// return Error.
      /// </summary>
      bool                        mErrorsOccured;
      bool                        mWarningsOccured;

      private Process             procEcuCSplitter;
      private string              mArgs;
      /// <summary>
      /// Set by the Exited handler on another thread; Call polls it every 20 ms.
      /// </summary>
      private bool                mProcessExited;
      private int                 mExitCode;
      /// <summary>
      /// Directory listings taken just before Start and just after exit; their difference is the
      /// set of generated files.
      /// </summary>
      private List<string>        mFileExistBefore;
      private List<string>        mFileExistAfter;

      #region --- Properties ---

      public bool Exists
      {
         get { return (!string.IsNullOrEmpty(mPathExe)); }
      }

      public bool ErrorsOccured
      {
         get { return mErrorsOccured; }
      }

      public bool WarningsOccured
      {
         get { return mWarningsOccured; }
      }

      public string[] GeneratedFiles
      {
         // Returns a copy, so callers cannot change the collected list.
         get { return mGeneratedFiles.ToArray(); }
      }

      #endregion --- Properties ---

      #region --- Methods ---

      public ToolECUCSplit()
      {
         mGeneratedFiles = new List<string>();
         mErrMsgs = new List<string>();
         mOutMsgs = new List<string>();
         mErrorsOccured = false;
         mWarningsOccured = false;
         mFileExistBefore = new List<string>();
         mFileExistAfter = new List<string>();

         // Resolved once here, so Exists stays the same for the life of the instance.
         SetPathExe();
      }
      
      /// <summary>
      /// Returns Error without starting anything when the executable is missing. Otherwise it
      /// returns Error if any error was flagged or deleting the input failed, Warning if only
      /// warnings were flagged, and Success otherwise. On any non-Error result the input file is
      /// deleted.
      /// </summary>
      public ReturnType Call(string inputFile)
      {
         if (!Exists)
         {
            return ReturnType.Error;
         }
         ReturnType retType = ReturnType.Success;

         // With input C:\p\a.arxml and an existing C:\p\a.vdsxml, the argument is "C:\p\a.vdsxml";
         // otherwise it is the input path. The quotes keep a path with spaces as one argument.
         string vdsxmlFile = getCorrespondingVdsxml(inputFile);
         if (!string.IsNullOrEmpty(vdsxmlFile))
         {
            mArgs = "\"" + vdsxmlFile + "\"";
         }
         else
         {
            mArgs = "\"" + inputFile + "\"";
         }

         procEcuCSplitter = new Process();
         // EnableRaisingEvents must be true for Exited to fire, and the redirect flags with
         // UseShellExecute false are required for the asynchronous line reads started after Start.
         procEcuCSplitter.Exited += new EventHandler(procEcuCSplitter_Exited);
         procEcuCSplitter.OutputDataReceived += new DataReceivedEventHandler(procEcuCSplitter_OutputDataReceived);
         procEcuCSplitter.ErrorDataReceived += new DataReceivedEventHandler(procEcuCSplitter_ErrorDataReceived);
         procEcuCSplitter.EnableRaisingEvents = true;
         procEcuCSplitter.StartInfo.FileName = mPathExe;
         procEcuCSplitter.StartInfo.Arguments = mArgs;
         procEcuCSplitter.StartInfo.RedirectStandardOutput = true;
         procEcuCSplitter.StartInfo.RedirectStandardError = true;
         procEcuCSplitter.StartInfo.CreateNoWindow = true;
         procEcuCSplitter.StartInfo.UseShellExecute = false;

         // The snapshot is taken before Start so files the process writes are not counted as
         // pre-existing; the input file is in it and so is never reported as generated.
         string inputDir = System.IO.Path.GetDirectoryName(inputFile);
         mFileExistBefore.AddRange(Directory.GetFiles(inputDir));
         procEcuCSplitter.Start();
         procEcuCSplitter.BeginOutputReadLine();
         procEcuCSplitter.BeginErrorReadLine();

         // wait until process is exited
         while (!mProcessExited)
         {
            System.Threading.Thread.Sleep(20);
         }
         // wait until the redirected output and error streams are read to the end
         procEcuCSplitter.WaitForExit();
         // Taken before the input file is deleted below, so the deletion does not affect the
         // comparison.
         mFileExistAfter.AddRange(Directory.GetFiles(inputDir));
         // extract all generated files
         ExtractGeneratedFiles();
         
         // get error return type
         if (mErrorsOccured)
         {
            retType = ReturnType.Error;
         }
         else if (mWarningsOccured)
         {
            retType = ReturnType.Warning;
         }

         // delete the input File
         if (retType != ReturnType.Error)
         {
            // A failed delete is recorded as an error message and turns the result into Error.
            try
            {
               File.Delete(inputFile);
               mOutMsgs.Add(Resources.LOG_SUCCESS_DELETE_P1 + inputFile + Resources.LOG_SUCCESS_DELETE_P2);
            }
            catch (System.Exception ex)
            {
               mErrMsgs.Add(Resources.LOG_ERROR_DURING_DELETE_P1 + inputFile + Resources.LOG_ERROR_DURING_DELETE_P2 + ex.Message);
               retType = ReturnType.Error;
            }
         }
         return retType;
      }
      /// <summary>
      /// ecucpartition pattern needed for ecucsplitter
      /// </summary>
      private string getCorrespondingVdsxml(string ecucFile)
      {
         if(!string.IsNullOrEmpty(ecucFile))
         {
            string fileWithoutExt = Path.GetFileNameWithoutExtension(ecucFile);
            string dir = Path.GetDirectoryName(ecucFile);
            string expectedVdsxmlName = fileWithoutExt + ".vdsxml";
            string vdsxmlPath = Path.Combine(dir, expectedVdsxmlName);
            if (File.Exists(vdsxmlPath))
            {
               return vdsxmlPath;
            }
         }
         return null;
      }

      private void ExtractGeneratedFiles()
      {
         // Example: before {a.arxml}, after {a.arxml, a_1.arxml, a_2.arxml} gives a_1.arxml and
         // a_2.arxml.
         foreach (string existAfter in mFileExistAfter)
         {            
            if (!mFileExistBefore.Contains(existAfter))
            {
               mGeneratedFiles.Add(existAfter);
            }
         }
      }

      private void SetPathExe()
      {
         try
         {
            // Builds CommonProgramFiles\Vector\DaVinci\ProjectAssistant\<executable name from
            // resources>; an exception while building or checking it is treated like a missing
            // file.
            mPathExe = Path.Combine(ToolFactory.CommonProgramFiles,
                  "Vector" +
                  Path.DirectorySeparatorChar + "DaVinci" +
                  Path.DirectorySeparatorChar + "ProjectAssistant" +
                  Path.DirectorySeparatorChar + Resources.ECUCSPLIT_EXE);
            // check if file exists
            if (!File.Exists(mPathExe))
            {
               mPathExe = null;
            }
         }
         catch
         {
            mPathExe = null;
         }
      }

      /// <summary>
      /// Output messages are always written, error messages only when there are any.
      /// </summary>
      public void LogSequence()
      {
         Logger.Instance.LogMessage(Resources.USED_EXE + mPathExe);
         Logger.Instance.LogMessage(Resources.USED_ARGS + mArgs);
         Logger.Instance.LogMessage(Resources.LOG_EXIT_CODE + mExitCode);
         Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
         Logger.Instance.LogMessage(Resources.LOG_OUT_MSG);
         foreach (string outMsg in mOutMsgs)
         {
            Logger.Instance.LogMessage(outMsg);   
         }
         if (mErrMsgs.Count > 0)
         {
            Logger.Instance.LogMessage(LogMessages.LOG_SEPARATOR_SHORT);
            Logger.Instance.LogMessage(Resources.LOG_ERR_MSG);
            foreach (string errMsg in mErrMsgs)
            {
               Logger.Instance.LogMessage(errMsg);
            }
         }
      }

      #endregion --- Methods ---

      #region --- Event Handler
      
      void procEcuCSplitter_ErrorDataReceived(object sender, DataReceivedEventArgs e)
      {
         // The two stream handlers can run on different threads and both write the same lists, so
         // they lock the same object.
         lock (mOutMsgs)
         if(!string.IsNullOrEmpty(e.Data))
         {
            mOutMsgs.Add(e.Data);
            mErrMsgs.Add(e.Data);
            mErrorsOccured = true;
         }
      }

      void procEcuCSplitter_OutputDataReceived(object sender, DataReceivedEventArgs e)
      {
         lock (mOutMsgs)
         if(!string.IsNullOrEmpty(e.Data))
         {
            // Trimmed and lowercased for the test only, so "  [WARNING] x" counts as a warning
            // while the stored line keeps its original text.
            string strToCheck = e.Data.Trim().ToLower();
            if (strToCheck.StartsWith("[warning]"))
            {
               mWarningsOccured = true;
               mOutMsgs.Add(e.Data);
            }
            else if(strToCheck.StartsWith("[error]"))
            {
               // Error lines go into both lists so that LogSequence shows them in the output
               // section and again in the error section.
               mErrorsOccured = true;
               mOutMsgs.Add(e.Data);
               mErrMsgs.Add(e.Data);
            }
            else
            {
               mOutMsgs.Add(e.Data);
            }
         }
      }

      void procEcuCSplitter_Exited(object sender, System.EventArgs e)
      {
         // Any nonzero exit code counts as an error even when the tool wrote no [error] line.
         mExitCode = procEcuCSplitter.ExitCode;
         if (mExitCode != 0)
         {
            mErrorsOccured = true;
         }
         mProcessExited = true;
      }

      #endregion --- Event Handler ---
   }
}
