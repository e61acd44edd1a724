using System;
using System.Collections.Generic;
using System.IO;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Runs the SIP's legacy converter (DBC2SYSDESC_EXE), which turns DBC, FIBEX, LDF and VSDE
    /// files into an AUTOSAR system description and, when asked, one ECU extract per ECU instance,
    /// all written into a new temporary directory:
    /// <code>Dbc2SysDesc.exe -o "outDir" [-p "project"] [-e] [-a asrVersion] "file"...</code>
    /// Output lines starting with [warning], [error] or [fatal error] set the result, and so does a
    /// nonzero exit code.
    /// </summary>
    public class ToolDBC2SysDescr
    {
        public const string ASR_3_1_4 = "3.1.4";
        public const string ASR_3_2_1 = "3.2.1";
        public const string ASR_3_2_2 = "3.2.2";
        public const string ASR_4_0_2 = "4.0.2";

        private string mToolPath;
        private string mArgs;
        private string mTemporaryDirectory;
        private int mExitCode;
        private List<string> mOutMsgs = new List<string>();

        public ToolDBC2SysDescr(string sipPath)
        {
            if (!string.IsNullOrEmpty(sipPath))
            {
                mToolPath = ToolFactory.FindToolExe(Helper.ResolvePath(sipPath), Resources.DBC2SYSDESC_EXE);
            }
        }

        public bool Exists
        {
            get { return !string.IsNullOrEmpty(mToolPath); }
        }

        // The converter reads every legacy format and tags fatal errors apart from errors.
        public bool SupportsDBC
        {
            get { return Exists; }
        }

        public bool SupportsFIBEX
        {
            get { return Exists; }
        }

        public bool SupportsLDF
        {
            get { return Exists; }
        }

        public bool SupportsVSDE
        {
            get { return Exists; }
        }

        public bool SupportsFatalErrors
        {
            get { return Exists; }
        }

        /// <summary>
        /// The folder that received the converter's output, or null before a call.
        /// </summary>
        public string TemporaryDirectory
        {
            get { return mTemporaryDirectory; }
        }

        public ReturnType Call(string[] files, string projectName, bool createEcuExtracts, string asrVersion)
        {
            if (!Exists)
            {
                mOutMsgs.Add(LogMessages.LOG_EXE_NOT_FOUND);
                return ReturnType.Error;
            }

            mTemporaryDirectory = Path.Combine(Path.GetTempPath(), "DVPA_Legacy_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(mTemporaryDirectory);

            mArgs = "-o \"" + mTemporaryDirectory + "\"";
            if (!string.IsNullOrEmpty(projectName))
                mArgs += " -p \"" + projectName + "\"";
            if (createEcuExtracts)
                mArgs += " -e";
            if (!string.IsNullOrEmpty(asrVersion))
                mArgs += " -a " + asrVersion;
            foreach (string file in files)
                mArgs += " \"" + Helper.ResolvePath(file) + "\"";

            return ToolRunner.Run(mToolPath, mArgs, mOutMsgs, out mExitCode);
        }

        /// <summary>
        /// The executable, its arguments, its exit code and its output lines, for the caller's log.
        /// </summary>
        public List<string> GetLogSequence()
        {
            return ToolRunner.LogSequence(mToolPath, mArgs, mExitCode, mOutMsgs);
        }
    }
}
