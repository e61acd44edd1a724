/*
 * Runs the SIP's MECU overlay updater on one definition file as the progress form's Work step, and
 * keeps the tool's log in LogMessages for the caller to show.
 */
using System.Collections.Generic;
using DVProjectAssistant.ExtTools;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Runs the SIP's MECU overlay updater on a multi-ECU definition file.
    /// </summary>
    public class FrmProgressUpdateMecu : FrmProgressTool
    {
        private readonly string mDefFile;
        private readonly string mSipPath;

        public FrmProgressUpdateMecu(string defFile, string sipPath)
            : base(DVProjectAssistant.LogMessages.LOG_CRT_UPDATE_MECU)
        {
            mDefFile = defFile;
            mSipPath = sipPath;
        }

        /// <summary>
        /// Null until Work has run. Filled whenever the tool call returns, even on failure.
        /// </summary>
        public List<string> LogMessages { get; private set; }

        protected override bool Work()
        {
            ToolGenMecuOverlay tool = new ToolGenMecuOverlay(mSipPath);
            ReturnType result = tool.Call(mDefFile);
            LogMessages = tool.GetLogSequence();
            // A warning counts as success.
            return result == ReturnType.Success || result == ReturnType.Warning;
        }
    }
}
