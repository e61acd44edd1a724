/*
 * Reads the registered SIPs from the registry once, into a name-to-folder map that ignores case,
 * and answers every later lookup from that map. Lookups by name build a new SIP object on each
 * call. Lookups by path compare normalized full paths against both the registered folder and the
 * Path a SIP object reports for it. A registry failure is logged instead of thrown, which leaves
 * the map empty or holding only the SIPs read before the error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// The SIPs registered on this machine: one subkey a SIP under HKLM\REG_PATH_SIPS_CFG, named
    /// after the SIP and holding its folder in the value "Path". Read once, on construction.
    /// </summary>
    public class RegSIPSearcher
    {
        private readonly Dictionary<string, string> mSips = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public RegSIPSearcher()
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Resources.REG_PATH_SIPS_CFG))
                {
                    if (key != null)
                    {
                        foreach (string name in key.GetSubKeyNames())
                        {
                            using (RegistryKey sip = key.OpenSubKey(name))
                            {
                                // A missing or non-string "Path" value reads as null, and that
                                // subkey is left out of the map.
                                string path = sip.GetValue("Path") as string;
                                if (!string.IsNullOrEmpty(path))
                                {
                                    mSips[name] = path;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogMessage(LogMessages.LOG_SIP_ERROR_READ_REG_SIPS + ex.Message);
            }
        }

        public string[] SIPNames
        {
            get
            {
                string[] names = new string[mSips.Count];
                mSips.Keys.CopyTo(names, 0);
                // The result is a sorted copy, so callers get alphabetical order and cannot change
                // the map.
                Array.Sort(names, StringComparer.OrdinalIgnoreCase);
                return names;
            }
        }

        /// <summary>
        /// The registered SIP of that name, or null.
        /// </summary>
        public ISIP GetSIPByName(string name)
        {
            string path;
            if (name != null && mSips.TryGetValue(name, out path))
            {
                return new SIP(name, path);
            }
            return null;
        }

        public ISIP GetSIP(string name)
        {
            return GetSIPByName(name);
        }

        public bool IsPathRegisteredSIP(string path)
        {
            return GetSIPNameByPath(path) != null;
        }

        /// <summary>
        /// The name under which the folder, or the SIP root inside it, is registered, or null.
        /// </summary>
        public string GetSIPNameByPath(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            string wanted = Normalize(path);
            foreach (KeyValuePair<string, string> sip in mSips)
            {
                // A match on either form is enough. The first match in the dictionary's order is
                // returned.
                if (Normalize(sip.Value) == wanted || Normalize(new SIP(sip.Key, sip.Value).Path) == wanted)
                {
                    return sip.Key;
                }
            }
            return null;
        }

        private static string Normalize(string path)
        {
            // GetFullPath resolves relative paths against the current directory. For example,
            // "C:\SIPs\A\" and "c:\sips\a" both become "c:\sips\a".
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar).ToLowerInvariant();
        }
    }
}
