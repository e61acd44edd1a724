using System;
using System.Collections.Generic;
using System.IO;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Reads a SIP's version.info: one "Key=Value" a line, keys in any case, e.g.
    /// <code>
    /// Sip=4.2.1
    /// Slp=MSR SELROZO
    /// Cbd=CBD1234567
    /// Release=R21
    /// FBL=false
    /// Telbevo=false
    /// Evlelix=false
    /// </code>
    /// Lines without '=' and keys it does not know are skipped; a missing key reads as empty or
    /// false.
    /// </summary>
    public class SIPVersionInfo
    {
        private Dictionary<string, string> mValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static SIPVersionInfo Load(string path)
        {
            SIPVersionInfo info = new SIPVersionInfo();
            foreach (string line in File.ReadAllLines(path))
            {
                int pos = line.IndexOf('=');
                if (pos > 0)
                {
                    info.mValues[line.Substring(0, pos).Trim()] = line.Substring(pos + 1).Trim();
                }
            }
            return info;
        }

        public string Sip
        {
            get { return GetValue("Sip"); }
        }

        public string Slp
        {
            get { return GetValue("Slp"); }
        }

        public string Cbd
        {
            get { return GetValue("Cbd"); }
        }

        public string Release
        {
            get { return GetValue("Release"); }
        }

        public bool IsFBLSIP
        {
            get { return IsSet("FBL"); }
        }

        public bool IsTelbevoSIP
        {
            get { return IsSet("Telbevo"); }
        }

        public bool IsEvlelixSIP
        {
            get { return IsSet("Evlelix"); }
        }

        private string GetValue(string key)
        {
            string value;
            return mValues.TryGetValue(key, out value) ? value : string.Empty;
        }

        private bool IsSet(string key)
        {
            return GetValue(key).Equals("true", StringComparison.OrdinalIgnoreCase);
        }
    }
}
