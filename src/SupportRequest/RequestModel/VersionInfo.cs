using System.IO;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.SupportRequest.RequestModel
{
    /// <summary>
    /// The CBD number and release of a SIP, from its version.info (read by SIPVersionInfo). A
    /// missing file gives empty values.
    /// </summary>
    class VersionInfo
    {
        private SIPVersionInfo mInfo;

        public VersionInfo(string path)
        {
            if (File.Exists(path))
            {
                mInfo = SIPVersionInfo.Load(path);
            }
        }

        public string GetCBD()
        {
            return mInfo != null ? mInfo.Cbd : string.Empty;
        }

        public string GetRelease()
        {
            return mInfo != null ? mInfo.Release : string.Empty;
        }
    }
}
