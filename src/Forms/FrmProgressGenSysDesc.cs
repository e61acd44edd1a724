/*
 * Runs the SIP's legacy converter through FrmProgressTool's background Work, then looks for the
 * system description among the converter's output. The three properties are set only by Work and
 * stay null until it has run. The progress window closes with OK only when Work returns true.
 */
using System.Collections.Generic;
using System.IO;
using DVProjectAssistant.ExtTools;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Converts legacy files (DBC, FIBEX, LDF, VSDE) into a system description with the SIP's
    /// legacy converter. The system description is the output file ending in "_SystemDescr.arxml";
    /// the other output files are ECU extracts.
    /// </summary>
    public class FrmProgressGenSysDesc : FrmProgressTool
    {
        private readonly string[] mLegacyFiles;
        private readonly string mSipPath;
        private readonly bool mCreateEcuExtracts;
        private readonly string mLegacyAsrVersion;

        public FrmProgressGenSysDesc(string[] legacyFiles, string sipPath, bool createEcuExtracts, string legacyAsrVersion)
            : base(DVProjectAssistant.LogMessages.LOG_CRT_LEGACY_SYSTEM_DESCRIPTION)
        {
            mLegacyFiles = legacyFiles;
            mSipPath = sipPath;
            mCreateEcuExtracts = createEcuExtracts;
            mLegacyAsrVersion = legacyAsrVersion;
        }

        public string SystemDescription { get; private set; }

        public string TemporaryDirectory { get; private set; }

        public List<string> LogMessages { get; private set; }

        protected override bool Work()
        {
            ToolDBC2SysDescr tool = new ToolDBC2SysDescr(mSipPath);
            ReturnType result = tool.Call(mLegacyFiles, null, mCreateEcuExtracts, mLegacyAsrVersion);
            LogMessages = tool.GetLogSequence();
            TemporaryDirectory = tool.TemporaryDirectory;
            if (TemporaryDirectory != null)
            {
                // When several files match, the last one GetFiles lists is kept. A null
                // TemporaryDirectory leaves SystemDescription null.
                foreach (string file in Directory.GetFiles(TemporaryDirectory, "*_SystemDescr.arxml"))
                {
                    SystemDescription = file;
                }
            }
            // A Warning still counts as done. A Success with no matching file gives false, so the
            // window shows the failure and waits for Close.
            return (result == ReturnType.Success || result == ReturnType.Warning) && SystemDescription != null;
        }
    }
}
