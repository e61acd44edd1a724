using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DVProjectAssistant.ExtTools
{
    /// <summary>
    /// Runs a command-line tool to its end and turns its tagged output lines into a result:
    /// [fatal error] gives FatalError, [error] or any line on stderr gives Error, [warning] gives
    /// Warning, and a nonzero exit code makes at least an Error.
    /// </summary>
    internal static class ToolRunner
    {
        internal static ReturnType Run(string exe, string args, List<string> outMsgs, out int exitCode)
        {
            exitCode = -1;
            ReturnType result = ReturnType.Success;
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(exe, args);
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process p = Process.Start(psi))
                {
                    p.ErrorDataReceived += (s, e) => { if (!string.IsNullOrEmpty(e.Data)) lock (outMsgs) outMsgs.Add("[error] " + e.Data); };
                    p.BeginErrorReadLine();
                    string line;
                    while ((line = p.StandardOutput.ReadLine()) != null)
                    {
                        if (line.Length > 0)
                            lock (outMsgs) outMsgs.Add(line);
                    }
                    p.WaitForExit();
                    exitCode = p.ExitCode;
                }

                foreach (string msg in outMsgs)
                {
                    string tag = msg.Trim().ToLower();
                    if (tag.StartsWith("[fatal"))
                        result = ReturnType.FatalError;
                    else if (tag.StartsWith("[error]") && result != ReturnType.FatalError)
                        result = ReturnType.Error;
                    else if (tag.StartsWith("[warning]") && result == ReturnType.Success)
                        result = ReturnType.Warning;
                }
                if (exitCode != 0 && (result == ReturnType.Success || result == ReturnType.Warning))
                    result = ReturnType.Error;
            }
            catch (Exception ex)
            {
                outMsgs.Add(ex.Message);
                result = ReturnType.Error;
            }
            return result;
        }

        /// <summary>
        /// The executable, its arguments, its exit code and its output lines, for a log.
        /// </summary>
        internal static List<string> LogSequence(string exe, string args, int exitCode, List<string> outMsgs)
        {
            List<string> log = new List<string>();
            log.Add(LogMessages.LOG_SEPARATOR_SHORT_PRE);
            log.Add(Resources.USED_EXE + exe);
            log.Add(Resources.USED_ARGS + args);
            log.Add(Resources.LOG_EXIT_CODE + exitCode);
            log.Add(LogMessages.LOG_SEPARATOR_SHORT);
            log.Add(Resources.LOG_OUT_MSG);
            log.AddRange(outMsgs);
            log.Add(LogMessages.LOG_SEPARATOR_SHORT);
            return log;
        }
    }
}
