/*
 * Opens a calibration workspace and then updates an ECU project in it through the shared ToolDvDEV
 * instance, returning Success, or Error when arguments are missing or either step throws.
 */
using System;
using DVProjectAssistant.Misc;
using DVProjectAssistant;
using Microsoft.Win32;

namespace DVProjectAssistant.ExtTools
{
    class ToolDvDEV_Update : IToolCall
    {
        public ReturnType Call(ECUType type, String[] ecuexs, params String[] args)
        {
            /*
             * (1) Projektpfad
             * (2) CalibrationWorkspace
            */
            ReturnType retVal = ReturnType.Success;

            // Fewer than two arguments gives Error without touching the tool; extra arguments and
            // the ECU type and list are ignored.
            if (args.Length < 2)
            {
                retVal = ReturnType.Error;
            }
            else
            {
                try
                {
                    // The workspace is opened first; if this throws, the update is skipped and
                    // each line of the exception text is logged indented.
                    ToolDvDEV.Instance.Tool.OpenWorkspace(args[1]);
                    ToolDvDEV.Instance.Tool.UpdateECUProject(args[0]);
                }
                catch (Exception ex)
                {
                    // split exception messages to useful lines
                    String[] messages = Helper.FormatExceptionMessage(ex.Message);
                    foreach (String m in messages)
                    {
                        Logger.Instance.LogMessage("  " + m);
                    }
                    retVal = ReturnType.Error;
                }
            }

            return retVal;
        }

        public void LogSequence()
        { }
    }

}
