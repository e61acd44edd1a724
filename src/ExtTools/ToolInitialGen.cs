/*
 * Finds an initial-generation executable anywhere below a root directory and reads its file
 * version. It compares that version against a minimum of 1.11.0. Initialize runs once from the
 * constructor and swallows every failure, leaving the object unavailable with a null version.
 */
using System;
using System.Diagnostics;
using System.IO;
using DVProjectAssistant.Misc;

namespace DVProjectAssistant.ExtTools
{
	public class ToolInitialGen
	{
		private const int mMinMajor = 1;
		private const int mMinMinor = 11;
		private const int mMinBuild = 0;
		/// <summary>
		/// Only the display text returned by MinVersion; the comparison in Initialize uses the
		/// numeric constants.
		/// </summary>
		private const string mMinVersion = "1.11.0";

		private string mPath;
		private string mToolPath;
		private bool mIsAvailable;
		private bool mReqMinVersion;
		private string mToolVersion;

		#region -- public ------------------------------------------------------------

		public ToolInitialGen(string rootPath)
		{
			mPath = rootPath;
			mToolPath = null;
			mToolVersion = null;
			mIsAvailable = false;
			mReqMinVersion = false;
			Initialize();
		}

		public bool IsAvailable
		{
			get { return mIsAvailable; }
		}

		public bool ReqMinVersion
		{
			get { return mReqMinVersion; }
		}

		public string ToolVersion
		{
			get { return mToolVersion; }
		}

		public string MinVersion
		{
			get { return mMinVersion; }
		}

		/// <summary>
		/// Parses the stored version string and needs 1.13 or newer. For example, "1.13.2" and
		/// "2.0" give true and "1.12.9" gives false; a string that System.Version cannot parse also
		/// gives false.
		/// </summary>
		public bool Supports_3_1_4
		{
			get
			{
				bool bRet = false;
				if (!string.IsNullOrEmpty(mToolVersion))
				{
					try
					{
						System.Version v = new System.Version(mToolVersion);
						if (v.Major > 1)
						{
							bRet = true;
						}
						else if (v.Major == 1)
						{
							if (v.Minor >= 13)
							{
								bRet = true;
							}
						}
					}
					catch { }
				}
				return bRet;
			}
		}
		#endregion

		#region -- private -----------------------------------------------------------

		/// <summary>
		/// Takes the first match. IsAvailable becomes true even when the version is below the
		/// minimum. Examples: 1.10.5 fails, 1.11.0 and 2.0.0 pass. Build parts are never negative,
		/// so any 1.11.x passes.
		/// </summary>
		private void Initialize()
		{
			try
			{
				if (Directory.Exists(mPath))
				{
					string[] files = Directory.GetFiles(mPath, Resources.INITIAL_EXE, SearchOption.AllDirectories);
					if (files != null)
					{
						if (files.Length > 0)
						{
							mToolPath = files[0];
							mIsAvailable = true;
							FileVersionInfo vi = FileVersionInfo.GetVersionInfo(mToolPath);
							if (vi.FileMajorPart > 1)
							{
								mReqMinVersion = true;
							}
							else if (vi.FileMajorPart == 1)
							{
								if (vi.FileMinorPart > mMinMinor)
								{
									mReqMinVersion = true;
								}
								else if (vi.FileMinorPart == mMinMinor)
								{
									if (vi.FileBuildPart >= mMinBuild)
									{
										mReqMinVersion = true;
									}
								}
							}
							mToolVersion = vi.FileVersion;
						}
					}
				}
			}
			catch { }
		}
		#endregion
	}
}
