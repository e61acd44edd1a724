using System;
using System.Collections.Generic;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Converts an AUTOSAR 4 ECU extract into an AUTOSAR 3 one with the converter (DVECU_EX_CVT)
    /// that lies beside the ECU extract generator under the common program files:
    /// <code>DVEcuExCvt.exe "input" "output"</code>
    /// </summary>
    public class ToolDVECUExCvt
    {
        private string mToolPath;
        private string mArgs;
        private int mExitCode;
        private List<string> mOutMsgs = new List<string>();

        public ReturnType Call(string inputFile, string outputFile)
        {
            mToolPath = ToolFactory.FindToolExe(ToolFactory.CommonProgramFiles, Resources.DVECU_EX_CVT);
            if (string.IsNullOrEmpty(mToolPath))
            {
                mOutMsgs.Add(LogMessages.LOG_EXE_NOT_FOUND);
                return ReturnType.Error;
            }

            mArgs = "\"" + Helper.ResolvePath(inputFile) + "\" \"" + Helper.ResolvePath(outputFile) + "\"";
            return ToolRunner.Run(mToolPath, mArgs, mOutMsgs, out mExitCode);
        }

        public List<string> GetLogSequence()
        {
            return ToolRunner.LogSequence(mToolPath, mArgs, mExitCode, mOutMsgs);
        }
    }
}
