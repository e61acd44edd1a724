/*
 * Locates an overlay-updater executable somewhere below the parent of a root directory and runs it
 * on an input file, capturing both output streams. The constructor resolves the executable path
 * once, and Call then resets all per-run state and starts the process. Call blocks until an Exited
 * handler signals completion. Meanwhile, stream handlers on other threads sort each line by its
 * prefix into message lists and warning or error flags. The flags are folded into one ReturnType.
 * GetLogSequence formats the last run for logging, and Cancel kills a run in progress.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
	internal class ToolGenMecuOverlay
	{
		/// <summary>
		/// May be replaced by its resolved absolute form in SetPathExe.
		/// </summary>
		private string mRootPath;

		/// <summary>
		/// Stays null when no executable is found; Exists is then false and Call returns Error
		/// without starting anything.
		/// </summary>
		private string mPathExe;

		/// <summary>
		/// Holds only the error lines, while mOutMsgs gets every non-empty line from both streams;
		/// both lists are guarded by the lock on mOutMsgs.
		/// </summary>
		private List<string> mErrMsgs;

		private List<string> mOutMsgs;

		private bool mFatalErrorsOccured;

		private bool mWarningsOccured;

		private bool mErrorsOccured;

		private string mArgs;

		/// <summary>
		/// Written by the Exited handler; it keeps the previous run's value until the next process
		/// exits.
		/// </summary>
		private int mExitCode;

		private Process procGenMecuOverlay;

		/// <summary>
		/// Set on the event thread by procGenMecuOverlay_Exited and polled by Call's wait loop.
		/// </summary>
		private bool mProcessExited;

		public ToolGenMecuOverlay(string rootPath)
		{
			this.mRootPath = rootPath;

			this.mErrMsgs = new List<string>();
			this.mOutMsgs = new List<string>();

			this.mFatalErrorsOccured = false;
			this.mWarningsOccured = false;
			this.mErrorsOccured = false;

			SetPathExe();
		}

		public bool ErrorsOccured
		{
			get { return this.mErrorsOccured; }
		}

		public bool FatalErrorsOccured
		{
			get { return this.mFatalErrorsOccured; }
		}

		public bool WarningsOccured
		{
			get { return this.mWarningsOccured; }
		}

		public bool Exists
		{
			get { return !string.IsNullOrEmpty(this.mPathExe); }
		}

		public bool SupportsFatalErrors
		{
			get { return true; }
		}

		/// <summary>
		/// The error block is appended only when at least one error line was captured.
		/// </summary>
		public List<string> GetLogSequence()
		{
			List<string> retVal = new List<string>();

			retVal.Add(LogMessages.LOG_SEPARATOR);
			retVal.Add(LogMessages.LOG_CRT_UPDATE_MECU);
			retVal.Add(Resources.USED_EXE + this.mPathExe);
			retVal.Add(Resources.USED_ARGS + this.mArgs);
			retVal.Add(Resources.LOG_EXIT_CODE + this.mExitCode);
			retVal.Add(LogMessages.LOG_SEPARATOR_SHORT);
			retVal.Add(Resources.LOG_OUT_MSG);
			foreach (string s in this.mOutMsgs)
			{
				retVal.Add(s);
			}
			if (this.mErrMsgs.Count > 0)
			{
				retVal.Add(LogMessages.LOG_SEPARATOR_SHORT);
				retVal.Add(Resources.LOG_ERR_MSG);
				foreach (string s in this.mErrMsgs)
				{
					retVal.Add(s);
				}
			}

			return retVal;
		}

		#region -- private -----------------------

		/// <summary>
		/// Searches the root's parent and all its subdirectories and takes the first match. For
		/// example, a root of C:\Tools\X searches C:\Tools. A drive root has no parent, so the
		/// resulting exception is swallowed and no executable is recorded.
		/// </summary>
		private void SetPathExe()
		{
			try
			{
				if (!string.IsNullOrEmpty(this.mRootPath))
				{
					if (!Path.IsPathRooted(mRootPath))
					{
						mRootPath = Helper.ResolvePath(mRootPath);
					}

					DirectoryInfo di = new DirectoryInfo(this.mRootPath);
					FileInfo[] files = di.Parent.GetFiles(Resources.MECU_OVERLAY_UPDATER,
						SearchOption.AllDirectories);
					if (files.Length > 0)
					{
						this.mPathExe = files[0].FullName;
					}
				}
			}
			catch { }
		}

		/// <summary>
		/// Every stderr line counts as an error message. Prefixes are matched on the trimmed,
		/// lower-cased text, so "  [ERROR] x" is an error, and any line with no known prefix is
		/// treated as fatal.
		/// </summary>
		private void procGenMecuOverlay_ErrorDataReceived(object sender, DataReceivedEventArgs e)
		{
			lock (this.mOutMsgs)
			if (!string.IsNullOrEmpty(e.Data))
			{
				string msg = e.Data.Trim().ToLower();
				this.mOutMsgs.Add(e.Data);
				this.mErrMsgs.Add(e.Data);
				if (msg.StartsWith("[fatal error]"))
				{
					this.mFatalErrorsOccured = true;
				}
				else if (msg.StartsWith("[error]"))
				{
					this.mErrorsOccured = true;
				}
				else if (msg.StartsWith("[warning]"))
				{
					this.mWarningsOccured = true;
				}
				else
				{
					this.mFatalErrorsOccured = true;
				}
			}
		}

		/// <summary>
		/// Plain stdout lines and warnings are only logged; lines prefixed fatal error or error
		/// also go into the error list.
		/// </summary>
		private void procGenMecuOverlay_OutputDataReceived(object sender, DataReceivedEventArgs e)
		{
			lock (this.mOutMsgs)
			if (!string.IsNullOrEmpty(e.Data))
			{
				string msg = e.Data.Trim().ToLower();
				if (msg.StartsWith("[warning]"))
				{
					this.mWarningsOccured = true;
					this.mOutMsgs.Add(e.Data);
				}
				else if (msg.StartsWith("[fatal error]"))
				{
					this.mFatalErrorsOccured = true;
					this.mOutMsgs.Add(e.Data);
					this.mErrMsgs.Add(e.Data);
				}
				else if (msg.StartsWith("[error]"))
				{
					this.mErrorsOccured = true;
					this.mOutMsgs.Add(e.Data);
					this.mErrMsgs.Add(e.Data);
				}
				else
				{
					this.mOutMsgs.Add(e.Data);
				}
			}
		}

		private void procGenMecuOverlay_Exited(object sender, EventArgs e)
		{
			this.mExitCode = this.procGenMecuOverlay.ExitCode;
			// A non-zero exit code marks the run as failed even if no error line was printed.
			if (this.mExitCode != 0)
			{
				this.mErrorsOccured = true;
			}
			this.mProcessExited = true;
		}

		#endregion

		/// <summary>
		/// Blocking call; the returned precedence is Error over FatalError over Warning over
		/// Success.
		/// </summary>
		public ReturnType Call(string inputFile)
		{
			if (!Exists)
			{
				return ReturnType.Error;
			}

			ReturnType retCode = ReturnType.Success;

			// Everything from the previous run is cleared so the flags and logs describe only this
			// run.
			this.mArgs = inputFile;
			this.mProcessExited = false;
			this.mOutMsgs.Clear();
			this.mErrMsgs.Clear();
			this.mFatalErrorsOccured = false;
			this.mWarningsOccured = false;
			this.mErrorsOccured = false;
			this.procGenMecuOverlay = new Process();
			this.procGenMecuOverlay.Exited += new EventHandler(procGenMecuOverlay_Exited);
			this.procGenMecuOverlay.OutputDataReceived += new DataReceivedEventHandler(procGenMecuOverlay_OutputDataReceived);
			this.procGenMecuOverlay.ErrorDataReceived += new DataReceivedEventHandler(procGenMecuOverlay_ErrorDataReceived);
			// Without this the Exited event never fires and the wait loop below would never end.
			this.procGenMecuOverlay.EnableRaisingEvents = true;

			this.procGenMecuOverlay.StartInfo.FileName = this.mPathExe;
			this.procGenMecuOverlay.StartInfo.Arguments = this.mArgs;
			this.procGenMecuOverlay.StartInfo.RedirectStandardOutput = true;
			this.procGenMecuOverlay.StartInfo.RedirectStandardError = true;
			this.procGenMecuOverlay.StartInfo.CreateNoWindow = true;
			// Shell execution must be off for the stream redirection above to work.
			this.procGenMecuOverlay.StartInfo.UseShellExecute = false;

			// finally start the overlay updater
			this.procGenMecuOverlay.Start();

			// begin reading the output and error streams asynchronously to 
			// avoid overflow of the stream-buffer
			this.procGenMecuOverlay.BeginOutputReadLine();
			this.procGenMecuOverlay.BeginErrorReadLine();

			// wait for the overlay updater to finish the job
			while (!this.mProcessExited)
			{
				System.Threading.Thread.Sleep(20);
			}
			// waits until the redirected streams have delivered all lines
			this.procGenMecuOverlay.WaitForExit();

			// Example: a fatal-error line plus a non-zero exit code sets both flags, and Error
			// wins.
			if (this.mErrorsOccured)
			{
				retCode = ReturnType.Error;
			}
			else if (this.mFatalErrorsOccured)
			{
				retCode = ReturnType.FatalError;
			}
			else if (this.mWarningsOccured)
			{
				retCode = ReturnType.Warning;
			}

			return retCode;
		}

		/// <summary>
		/// Killing the process raises Exited, which lets a blocked Call return; failures such as an
		/// already-exited process are ignored.
		/// </summary>
		public void Cancel()
		{
			if (this.procGenMecuOverlay != null)
			{
				try
				{
					this.procGenMecuOverlay.Kill();
				}
				catch { }
			}
		}
	}
}
