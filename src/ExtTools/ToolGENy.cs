/*
 * Finds GENy.exe installations recorded in the local machine registry and checks whether a given
 * executable's file version supports ECUC splitting. Readout scans one registry key whose subkeys
 * are named by version, collects every GENy.exe that exists on disk, and records the one under the
 * highest parseable version as newest. Both static properties load lazily and share that single
 * scan.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using DVProjectAssistant.Misc;
using Microsoft.Win32;

namespace DVProjectAssistant.ExtTools
{
    public class ToolGENy
    {
        private static string[] mRegisteredInstallations;
        private static string mNewestInstallation;

        /// <summary>
        /// Filled on first read. Readout always assigns an array, possibly empty, so later reads
        /// reuse the cached list.
        /// </summary>
        public static string[] RegisterdInstallations
        {
            get
            {
                if (mRegisteredInstallations == null)
                {
                    Readout();
                }
                return mRegisteredInstallations;
            }
        }
        /// <summary>
        /// Stays null when no newest executable was recorded, so each such read runs Readout again
        /// and rebuilds the list.
        /// </summary>
        public static string NewestInstallation
        {
            get
            {
                if (mNewestInstallation == null)
                {
                    Readout();
                }
                return mNewestInstallation;
            }
        }

        /// <summary>
        /// True from file version 1.21 upward: 1.21 and 2.0 pass, 1.20 and 0.9 fail. A null, empty
        /// or missing path gives false.
        /// </summary>
        public static bool SupportsECUCSplitting(string path)
        {
            bool result = false;
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
                if (info.FileMajorPart == 1)
                {
                    if (info.FileMinorPart >= 21)
                    {
                        result = true;
                    }
                }
                else if (info.FileMajorPart > 1)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Applies the same 1.21 threshold as SupportsECUCSplitting to the executable at the given
        /// path.
        /// </summary>
        public static bool ImExSupportsECUCSplitting(string path)
        {
            bool result = false;

            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(path);
                if (info.FileMajorPart == 1)
                {
                    if (info.FileMinorPart >= 21)
                    {
                        result = true;
                    }
                }
                else if (info.FileMajorPart > 1)
                {
                    result = true;
                }
            }
            return result;
        }

        internal static bool Exists(string path)
        {
            return (!string.IsNullOrEmpty(path) && File.Exists(path));
        }

        private static void Readout()
        {
            // readout registered GENy installations to a list of all and the newest one
            List<string> result = new List<string>();

            RegistryKey localKey = Registry.LocalMachine;

            // When this key is absent, the loop is skipped and the result is an empty list.
            RegistryKey axiKey = localKey.OpenSubKey(Misc.Resources.REG_PATH_SIPS_GENY_P1);
            if (axiKey != null)
            {
                String[] patchKeys = axiKey.GetSubKeyNames();
                // max holds the highest version seen so far. converted marks that the current key
                // raised max, so its executable, if found, becomes the newest installation.
                Version max = null;
                Version act = null;
                bool converted = false;
                RegistryKey rteVersionKey;
                RegistryKey guiKey;
                string helpFile;
                string directory;

                foreach (String patchKey in patchKeys)
                {
                    try
                    {
                        if (max == null)
                        {
                            try
                            {
                                max = new Version(patchKey);
                            }
                            catch
                            {
                                // Subkey names that are not dotted versions, such as "abc" or a
                                // bare "1", are skipped entirely and add no path.
                                continue;
                            }
                            converted = true;
                        }
                        else
                        {
                            try
                            {
                                act = new Version(patchKey);
                            }
                            catch
                            {
                                continue;
                            }
                            // A key that parses but is not higher than max still gets its
                            // executable added to the list, just not as newest.
                            if (act > max)
                            {
                                max = act;
                                converted = true;
                            }
                        }
                        rteVersionKey = axiKey.OpenSubKey(patchKey);
                        if (rteVersionKey != null)
                        {
                            guiKey = rteVersionKey.OpenSubKey("GUI");
                            if (guiKey != null)
                            {
                                helpFile = (String)guiKey.GetValue("HelpFile");
                                if (!string.IsNullOrEmpty(helpFile))
                                {
                                    // GENy.exe is expected in the same directory as the registered
                                    // help file. For example, a help file under C:\x\Doc gives
                                    // C:\x\Doc\GENy.exe.
                                    directory = System.IO.Path.GetDirectoryName(helpFile) + System.IO.Path.DirectorySeparatorChar + "GENy.exe";
                                    if (File.Exists(directory))
                                    {
                                        result.Add(directory);
                                        if (converted)
                                        {
                                            mNewestInstallation = directory;
                                            // Cleared once recorded, so lower keys that follow
                                            // cannot replace the newest installation.
                                            converted = false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            mRegisteredInstallations = result.ToArray();
        }
    }
}
