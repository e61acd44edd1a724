/*
 * Creates a new workspace through the shared ToolDvDEV tool object, using args[0] as the path,
 * while type and ecuexs are not used. An empty args array returns Error, and an exception from the
 * tool is logged line by line and also returns Error.
 */
using System;

namespace DVProjectAssistant.ExtTools
{
    internal class ToolDvDEV_New : IToolCall
    {
        #region IToolCall Members

        public ReturnType Call(ECUType type, string[] ecuexs, params string[] args)
        {
            ReturnType returnType = ReturnType.Success;

            // Entries beyond the first are ignored.
            if (args.Length >= 1)
            {
                try
                {
                    ToolDvDEV.Instance.Tool.NewWorkspace(args[0]);
                }
                catch (Exception ex)
                {
                    string[] exceptionMessages = DVProjectAssistant.Misc.Helper.FormatExceptionMessage(ex.Message);
                    foreach (string singleMessage in exceptionMessages)
                    {
                        DVProjectAssistant.Misc.Logger.Instance.LogMessage("  " + singleMessage);
                    }
                    returnType = ReturnType.Error;
                }
            }
            else
            {
                returnType = ReturnType.Error;
            }

            return returnType;
        }

        public void LogSequence() { }
        #endregion
    }
}
