/*
 * Runs the SIP's legacy converter once for each legacy identity as the progress form's Work step,
 * and records as that identity's extract the converted file ending in the ECU instance's suffix.
 * Identities that are not legacy are skipped. A failed conversion makes the whole run return
 * false, but the loop still goes on with the next identity.
 */
using System.IO;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Converts the legacy files of each legacy identity with the SIP's legacy converter and takes
    /// the ECU extract made for the ECU instance as the identity's extract.
    /// </summary>
    public class FrmMultiConfigGenLegacy : FrmProgressTool
    {
        private readonly IMC_FileCreator.Imc_Identity[] mIdentities;
        private readonly string mSipPath;
        private readonly string mEcuInst;
        private readonly string mLegacyAsrVersion;

        public FrmMultiConfigGenLegacy(IMC_FileCreator.Imc_Identity[] identities, string sipPath, string ecuInst, string legacyAsrVersion)
            : base(DVProjectAssistant.LogMessages.LOG_CRT_LEGACY_SYSTEM_DESCRIPTION)
        {
            mIdentities = identities;
            mSipPath = sipPath;
            mEcuInst = ecuInst;
            mLegacyAsrVersion = legacyAsrVersion;
        }

        protected override bool Work()
        {
            bool ok = true;
            foreach (IMC_FileCreator.Imc_Identity identity in mIdentities)
            {
                if (!identity.IsLegacy)
                    continue;

                ToolDBC2SysDescr tool = new ToolDBC2SysDescr(mSipPath);
                ReturnType result = tool.Call(identity.Files, identity.ID, true, mLegacyAsrVersion);
                // A warning counts as success. Without a temporary directory there is nothing to
                // search, so the identity's extract is left as it was.
                if ((result != ReturnType.Success && result != ReturnType.Warning) || tool.TemporaryDirectory == null)
                {
                    ok = false;
                    continue;
                }
                foreach (string file in Directory.GetFiles(tool.TemporaryDirectory))
                {
                    // The suffix match ignores case, e.g. instance Ecu1 matches Foo_ECU1.arxml; if
                    // several files match, the last one listed wins.
                    if (file.ToLower().EndsWith(("_" + mEcuInst + ".arxml").ToLower()))
                        identity.LegacyExtract = file;
                }
            }
            return ok;
        }
    }
}
