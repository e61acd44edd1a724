/*
 * Runs the SIP's legacy converter for every identity of the legacy model as the progress form's
 * Work step, and copies the converter's log into the application log. Each run's temporary
 * directory is then sorted: the file ending in _SystemDescr.arxml becomes the identity's system
 * description, and every other file is added as a generated extract. The first failed conversion
 * stops the run and returns false, so later identities are left untouched.
 */
using System.Collections.Generic;
using System.IO;
using DVProjectAssistant.ExtTools;
using DVProjectAssistant.Forms.MultiConfig.LegacyModel;

namespace DVProjectAssistant.Forms
{
    /// <summary>
    /// Converts the legacy files of each identity of a legacy model with the SIP's legacy
    /// converter and stores the system description and the ECU extracts made for it in the model.
    /// </summary>
    public class FrmProgressLegacyIdentityGeneration : FrmProgressTool
    {
        private readonly LegacyModel mModel;
        private readonly string mSipPath;
        private readonly string mLegacyAsrVersion;

        public FrmProgressLegacyIdentityGeneration(LegacyModel model, string sipPath, string legacyAsrVersion)
            : base(DVProjectAssistant.LogMessages.LOG_CRT_LEGACY_SYSTEM_DESCRIPTION)
        {
            mModel = model;
            mSipPath = sipPath;
            mLegacyAsrVersion = legacyAsrVersion;
        }

        protected override bool Work()
        {
            foreach (LegacyIdentity identity in mModel.Identities)
            {
                ToolDBC2SysDescr tool = new ToolDBC2SysDescr(mSipPath);
                ReturnType result = tool.Call(identity.Files, identity.IdentityName, true, mLegacyAsrVersion);
                // The log is copied before the result is checked, so a failed run's messages are
                // logged too.
                foreach (string line in tool.GetLogSequence())
                {
                    Misc.Logger.Instance.LogMessage(line);
                }
                if (result != ReturnType.Success && result != ReturnType.Warning)
                {
                    return false;
                }

                List<string> extracts = new List<string>();
                foreach (string file in Directory.GetFiles(tool.TemporaryDirectory))
                {
                    // This suffix check is case-sensitive.
                    if (file.EndsWith("_SystemDescr.arxml"))
                        identity.GeneratedSystemDescription = file;
                    else
                        extracts.Add(file);
                }
                identity.AddGeneratedExtracts(extracts.ToArray());
            }
            return true;
        }
    }
}
