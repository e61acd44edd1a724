using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace DVProjectAssistant.ExtTools {

   	/// <summary>
   	/// Lists configurator installations from registry value names that parse as versions, keeping
   	/// each value's path; results are cached after the first read.
   	/// </summary>
   	internal class ToolDvCFG  {

		private static string[] mRegisteredInstallations;
		private static string mNewestInstallation;

		public static string[] RegisterdInstallations {
			get {
				if (mRegisteredInstallations == null) {
					Readout();
				}
				return mRegisteredInstallations;
			}
		}

		public static string NewestInstallation {
			get {
				// A null newest path, e.g. no parsable entry, makes every access read the registry
				// again.
				if (mNewestInstallation == null) {
					Readout();
				}
				return mNewestInstallation;
			}
		}

		public static bool SupportsECUCSplitting(string path) {
			bool containsCommand = false;
			if (!String.IsNullOrEmpty(path) && File.Exists(path)) {
				/*
				 * The IApplication.UpdateECUProject command splits an ECU project into one file per ECU. 
				 * This is useful for multicompiler project, where DaVinci Developer can use
				 * different ECU projects to simulate individual ECUs of a certain target system. 
				 * DaVinci Developer can handle multiple ECUs and distinguishes the simulation of
				 * both AUTOSAR multicore and multicompiler ECUs (DaVinci Configurator Pro only).
				 */
				FileVersionInfo ver = FileVersionInfo.GetVersionInfo(path);
				// 4.0 requires build 50 or later; any 4.1+ or 5+ qualifies, and major 0 is
				// accepted too.
				if (ver.FileMajorPart == 4) {
					if (ver.FileMinorPart == 0) {
						if (ver.FileBuildPart >= 50) {
							containsCommand = true;
						}
					} else if (ver.FileMinorPart > 0) {
						containsCommand = true;
					}
				} else if (ver.FileMajorPart > 4) {
					containsCommand = true;
				} else if (ver.FileMajorPart == 0) {
					containsCommand = true; // 0.x is a doc-update release)
				}
			}
			return containsCommand;
		}

		public static bool Exists(string path) {
			return (!String.IsNullOrEmpty(path) && File.Exists(path));
		}
		private static void Readout() {

			List<string> regs = new List<string>();

			RegistryKey hkml = Registry.LocalMachine;
			RegistryKey productNameKey = hkml.OpenSubKey(Resources.REG_PATH_CFGs);
			if (productNameKey != null) {
				string[] productNames = productNameKey.GetValueNames();
				Version currV = null, setV = null;
				foreach (string currName in productNames) {
					// The first parsable name seeds the running maximum; names that fail to parse
					// are skipped.
					if (currV == null) {
						try {
							currV = new Version(currName);
						} catch {
							continue;
						}
						mNewestInstallation = (string) productNameKey.GetValue(currName);
						regs.Add((string) productNameKey.GetValue(currName));
					} else {
						try {
							setV = new Version(currName);
						} catch {
							continue;
						}
						regs.Add((string) productNameKey.GetValue(currName));
						// Only a strictly greater version replaces the newest, so equal versions
						// keep the first one read.
						if (setV > currV) {
							currV = setV;
							mNewestInstallation = (string) productNameKey.GetValue(currName);
						}
					}
				}
			}
			mRegisteredInstallations = regs.ToArray();
		}
	}
}
