using System.Collections.Generic;
using Microsoft.Win32;

namespace DVProjectAssistant.SupportRequest
{
    /// <summary>
    /// The installed DataServer versions, as the installer registers them: one subkey a version
    /// under HKLM\SOFTWARE\Vector\DataServer, holding its installation folder in "InstallPath".
    /// </summary>
    class DataServer
    {
        private const string REG_PATH = @"SOFTWARE\Vector\DataServer";

        /// <summary>
        /// Version to installation folder; empty when none is registered.
        /// </summary>
        public Dictionary<string, string> GetInstalledVersions()
        {
            Dictionary<string, string> versions = new Dictionary<string, string>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_PATH))
            {
                if (key != null)
                {
                    foreach (string version in key.GetSubKeyNames())
                    {
                        using (RegistryKey sub = key.OpenSubKey(version))
                        {
                            versions[version] = sub.GetValue("InstallPath") as string;
                        }
                    }
                }
            }
            return versions;
        }
    }
}
