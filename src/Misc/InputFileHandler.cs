using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using Ionic.Zip;
using DVProjectAssistant.Forms;
using DVProjectAssistant.Forms.MultiConfig.LegacyModel;

namespace DVProjectAssistant.Misc
{
/// <summary>
/// Class that helps in tracking of added files. Based on the current input files different tools are able to be chosen.
/// </summary>
public class InputFileHandler
{
	#region private members

	private List<String> mFiles;
	private List<String> mEcuInstancesDisplay;
	private List<String> mEcuInstancesInternal;	
	private List<String> mExtracts;
	private bool mContainsLegacyFiles;
	private bool mContainsNonLegacyFiles;
	private string mLegacy_SysDesc;
	private string mRootToolDBC2SysDescrPath;
	private string mTemporaryDirectory;
	private AUTOSARDetailedVersion mArxmlDetailVersion = AUTOSARDetailedVersion.ASR_3_2_1;

	// AUTOSAR version is corresponding to legacy files. So after conversion (when ECU extracts should be created) the version will be of converted files, otherwise of the legacy ones.
	private List<String> mLegacyFiles;
	// AUTOSAR version is corresponding ARXML files.
	private List<String> mAsrFiles;
	private List<String> mEcuExFiles;
	private List<String> mSysDescFiles;
	private List<String> mLegacyEcuExFiles;
	private List<String> mLegacyEcuIntances;
	private List<String> mASREcuInstances;
	private Dictionary<String, String> mAsrEcuInstFileMap;
	private AUTOSARVersion asrVersion;
	private Boolean mCreateECUExtractsForLegacyFiles;
	private Boolean mConvertLegacyFiles;
	private string mLegacyASRVersion;
	private LegacyModel mLegacyModel;

	#endregion

	#region c'tor
    /// <summary>
    /// a constructor that initializes the local variables.
    /// </summary>
    /// <param name="createECUExtractsForLegacyFiles">It inidcates whether ecu extracts for legacy files should be created or not.</param>
    /// <param name="convertLegacyFiles">it indicates whether the legacy files should be converted or not.</param>
    public InputFileHandler(Boolean createECUExtractsForLegacyFiles, Boolean convertLegacyFiles)
    {
		mFiles = new List<string>();
		mEcuInstancesDisplay = new List<string>();
		mEcuInstancesInternal = new List<string>();
		mExtracts = new List<string>();
		mLegacyFiles = new List<string>();
		mAsrFiles = new List<string>();
		mEcuExFiles = new List<string>();
		mSysDescFiles = new List<string>();
		mLegacyEcuExFiles = new List<string>();
		mLegacyEcuIntances = new List<string>();
		mASREcuInstances = new List<string>();
		mAsrEcuInstFileMap = new Dictionary<string, string>();
		mCreateECUExtractsForLegacyFiles = createECUExtractsForLegacyFiles;
		mConvertLegacyFiles = convertLegacyFiles;
	}
	#endregion

	#region public methods

	public string LegacyASRVersion
	{
		get { return mLegacyASRVersion; }
		set { mLegacyASRVersion = value; }
	}

	public Boolean CreateECUExtractsForLegacyFiles
	{
		get { return mCreateECUExtractsForLegacyFiles; }
	}

	public Boolean ConvertLegacyFiles
	{
		get { return mConvertLegacyFiles; }
	}
	public bool ContainsLegacyFiles
	{
		get { return mContainsLegacyFiles; }
	}

	public bool ContainsNonLegacyFiles
	{
		get { return mContainsNonLegacyFiles; }
	}

	/// <summary>
	/// Returns all found ecu instances of the input files.
	/// </summary>
	public string[] EcuInstances
	{
		get
		{
			return mEcuInstancesDisplay.ToArray();
		}
	}

    /// <summary>
    /// Returns the available DBC-Files. Returns empty if not any legacy file was added.
    /// </summary>
	public string[] DBCFiles
	{
		get
		{
			if (mContainsLegacyFiles)
			{
				List<String> found = new List<String>();
				foreach (String file in mFiles)
				{
					if (file.ToLower().EndsWith(".dbc"))
						found.Add(file);
				}
				return found.ToArray();
			}
			return new string[] { };
		}
	}

	/// <summary>
	/// Returns the Available Fibex Files. Returns empty if not any legacy file was added.
	/// </summary>
	public string[] FIBEXFiles
	{
		get
		{
			if (mContainsLegacyFiles)
			{
				List<String> found = new List<String>();
				foreach (String file in mFiles)
				{
					if (file.ToLower().EndsWith(".xml"))
					{
						if (IsFibexFile(file))
						{
							found.Add(file);
						}
					}
				}
				return found.ToArray();
			}
			return new string[] { };
		}
	}

    /// <summary>
    /// Returns the Available LDF Files. Returns empty if not any legacy file was added.
    /// </summary>
    public string[] LDFFiles
    {
        get
        {
            if (mContainsLegacyFiles)
            {
                List<String> found = new List<String>();
                foreach (String file in mFiles)
                {
                    if (file.ToLower().EndsWith(".ldf"))
                        found.Add(file);
                }
                return found.ToArray();
            }
            return new string[] { };
        }
    }

	/// <summary>
	/// Returns the available VSDE files. Returns empty if not any legacy file was added.
	/// </summary>
	public string[] VsdeFiles
	{
		get
		{
			if (mContainsLegacyFiles)
			{
				List<String> found = new List<String>();
				foreach (String file in mFiles)
				{
					if (file.ToLower().EndsWith(".vsde"))
						found.Add(file);
				}
				return found.ToArray();
			}
			return new string[] { };
		}
	}

	public string[] ECUExFiles
	{
		get { return mEcuExFiles.ToArray(); }
	}

	/// <summary>
	/// Returns the full filepath to the generated SysDesc. Returns null if files were not converted.
	/// </summary>
	public string DBC_SysDesc
	{
		get { return mLegacy_SysDesc; }
	}

	public string[] Files
	{
		get { return mFiles.ToArray(); }
	}

	public string RootToolDBC2SysDescrPath
	{
		get { return mRootToolDBC2SysDescrPath; }
		set { mRootToolDBC2SysDescrPath = value; }
	}

	public string TemporaryDirectory
	{
		get { return mTemporaryDirectory; }
	}

	public string[] LegacyEcuInstances
	{
		get { return mLegacyEcuIntances.ToArray(); }
	}

	public string[] AsrEcuInstances
	{
		get { return mASREcuInstances.ToArray(); }
	}

	public AUTOSARVersion AsrVersion
	{
		get { return asrVersion; }
	}

	public AUTOSARDetailedVersion AsrArxmlDetailVersion
	{
		get { return mArxmlDetailVersion; }
	}

	public string[] LegacyEcuExFiles
	{
		get { return mLegacyEcuExFiles.ToArray(); }
	}

	public LegacyModel LegacyModelAssignment
	{
		get
		{
			return mLegacyModel;
		}
		set
		{
			mLegacyModel = value;
		}
	}

	/// <summary>
	/// Addes the specified files to the sources.
	/// </summary>
	/// <param name="files">The files to add. Imports depends on the any previous input files.
    /// Therefore only supported combinations should be added. Otherwise the files could not be used.
    /// Check that via CheckSupportedInputFileTypes</param>
	/// <returns>Indicates whether the input file list contains DBC files or not.</returns>
	public bool AddFiles(string[] files)
	{
		Boolean retVal = false;
		mContainsLegacyFiles = false;
		mContainsNonLegacyFiles = false;

		if (files.Length > 0)
		{
			List<String> tmpFileList = new List<String>(mFiles);
			tmpFileList.AddRange(files);
						
			mLegacyFiles = new List<String>();
			mAsrFiles = new List<String>();
			mEcuExFiles = new List<String>();
			mSysDescFiles = new List<String>();
			AUTOSARVersion asrVersionLegacy = AUTOSARVersion.None;
			AUTOSARVersion asrVersionARXML = AUTOSARVersion.None;
			
			// Every file, old and new, is classified again from scratch, so the legacy, ARXML,
			// extract and system description lists always describe the whole combined set and
			// never only the latest batch.
			foreach (String f in tmpFileList)
			{
				// A file counts as legacy when it is .dbc, .ldf or .vsde, or an .xml whose root
				// element is FIBEX. Any other file, including an ordinary .xml, is treated as
				// ARXML.
				if (Path.GetExtension(f).ToLower().Equals(".dbc") ||
					(Path.GetExtension(f).ToLower().Equals(".xml") &&
					IsFibexFile(f)) ||
                    (Path.GetExtension(f).ToLower().Equals(".ldf")) ||
					(Path.GetExtension(f).ToLower().Equals(".vsde")))
				{
					mLegacyFiles.Add(f);
				}
				else
				{
					mAsrFiles.Add(f);
					if (Helper.IsSysExFile(f, false))
					{
						mSysDescFiles.Add(f);
					}
					else
					{
						mEcuExFiles.Add(f);
					}
				}
			}

			if (mLegacyFiles.Count > 0)
			{
				Int32 cont = 0;
				foreach (String s in mLegacyFiles)
				{
					if (Path.GetExtension(s).ToLower().Equals(".vsde"))
					{
						cont++;
					}
				}
				// When every legacy file is .vsde, no conversion runs even if conversion is
				// switched on. For example, two .vsde files give cont = 2 = Count and are kept as
				// they are.
				if (mLegacyFiles.Count == cont)
				{
					// mFiles is replaced by the legacy files only. ARXML files already in mFiles
					// are dropped here and are added again by AddAutosarFiles below, which is why
					// that call has to come after this block.
					mFiles.Clear();
					mFiles.AddRange(mLegacyFiles);
					mContainsLegacyFiles = true;
					retVal = true;                    
				}
				else
				{
					if ( mConvertLegacyFiles == true
						)
					{
						// If the dialog is cancelled or yields no system description, this call
						// leaves mFiles, retVal and the legacy flag unchanged.
						ConvertLegacyFilesToSystemDescription(ref retVal, ref asrVersionLegacy);                        
					}
					else
					{
						mFiles.Clear();
						mFiles.AddRange(mLegacyFiles);
						mContainsLegacyFiles = true;
						retVal = true;
					}
				}
			}

			// This runs even when no legacy files were found. It only extracts ECU instances for
			// ARXML files not already in mFiles, so files that survived the clear above are not
			// read twice.
			AddAutosarFiles(ref retVal, ref asrVersionARXML);

			// ASR4 wins over ASR3 when legacy and ARXML results differ. For example, legacy ASR3
			// with ARXML ASR4 gives ASR4.
			AssignAutosarVersion(asrVersionLegacy, asrVersionARXML);
        }
		return retVal;
	}

	public void AssignAutosarVersion(AUTOSARVersion asrVersionLegacy, AUTOSARVersion asrVersionARXML)
	{
		// ASR4 from either source takes priority, then ASR3. If neither source reports a version,
		// the result is None.
		if (asrVersionLegacy == AUTOSARVersion.ASR4 || asrVersionARXML == AUTOSARVersion.ASR4)
		{
			asrVersion = AUTOSARVersion.ASR4;
		}
		else if (asrVersionLegacy == AUTOSARVersion.ASR3 || asrVersionARXML == AUTOSARVersion.ASR3)
		{
			asrVersion = AUTOSARVersion.ASR3;
		}
		else
		{
			asrVersion = AUTOSARVersion.None;
		}
	}

	/// <summary>
	/// Handles ARXML files.
	/// </summary>
	/// <param name="retVal">if set to <c>true</c> [ret val].</param>
	/// <param name="asrVersionARXML">The version of AUTOSAR as arxml.</param>
	private void AddAutosarFiles(ref bool retVal, ref AUTOSARVersion asrVersionARXML)
	{
		if (mAsrFiles.Count > 0)
		{
			mContainsNonLegacyFiles = true;

			foreach (String la in mAsrFiles)
			{
				// Files already in mFiles are skipped for instance extraction but still take part
				// in the version detection below.
				if (!mFiles.Contains(la))
				{
					String[] tmp1 = Helper.ExtractECUInstances(la, true);
					String[] tmp2 = Helper.ExtractECUInstances(la, false);
					AddECUInstancesDisplay(tmp1);
					AddECUInstancesInternal(tmp2);
					AddAsrECUInstances(tmp1);
					AddAsrMapEntry(la, tmp1);
					mFiles.Add(la);
					retVal = true;
				}

				// A single ASR4 file sets the version to ASR4, and later ASR3 files cannot lower
				// it. The detailed ASR3 version comes only from the first ASR3 file seen while the
				// version is still None.
				if (Helper.IsASR4(la))
				{
					asrVersionARXML = AUTOSARVersion.ASR4;
					mArxmlDetailVersion = AUTOSARDetailedVersion.ASR_4_0_2;
				}
				else if (asrVersionARXML == AUTOSARVersion.None)
				{
					asrVersionARXML = AUTOSARVersion.ASR3;
					
					// If the namespace matches none of 3.1.4, 3.2.1 or 3.2.2, mArxmlDetailVersion
					// keeps its previous value, which starts out as ASR_3_2_1.
					if (IsASR314(la))
					{
						mArxmlDetailVersion = AUTOSARDetailedVersion.ASR_3_1_4;
					}
					else if (IsASR321(la))
					{
						mArxmlDetailVersion = AUTOSARDetailedVersion.ASR_3_2_1;
					}
					else if (IsASR322(la))
					{
						mArxmlDetailVersion = AUTOSARDetailedVersion.ASR_3_2_2;
					}
				}
			}
		}
	}

    /// <summary>
    /// Converts the legacy files to system description.
    /// </summary>
    /// <param name="retVal">if set to <c>true</c> [ret val].</param>
    /// <param name="asrVersionLegacy">The legacy as version.</param>
	public void ConvertLegacyFilesToSystemDescription(ref bool retVal, ref AUTOSARVersion asrVersionLegacy)
	{
		DVProjectAssistant.Forms.FrmProgressGenSysDesc progress = new DVProjectAssistant.Forms.FrmProgressGenSysDesc(mLegacyFiles.ToArray(), mRootToolDBC2SysDescrPath,
			mCreateECUExtractsForLegacyFiles, mLegacyASRVersion);

		if (progress.ShowDialog() == DialogResult.OK)
		{
			if (progress.SystemDescription != null)
			{
				mLegacy_SysDesc = progress.SystemDescription;
				mLegacyEcuExFiles.Clear();
				// Every file in the converter's temporary directory counts as a legacy ECU extract
				// except the system description itself, which is removed in the next step.
				mLegacyEcuExFiles.AddRange(Directory.GetFiles(progress.TemporaryDirectory));
				mLegacyEcuExFiles.Remove(mLegacy_SysDesc);

				mTemporaryDirectory = progress.TemporaryDirectory;
				asrVersionLegacy = Helper.IsASR4(mLegacy_SysDesc) ? AUTOSARVersion.ASR4 : AUTOSARVersion.ASR3;

				String[] tmp1 = Helper.ExtractECUInstances(mLegacy_SysDesc, true);
				String[] tmp2 = Helper.ExtractECUInstances(mLegacy_SysDesc, false);
				// Display and internal instances are reset so they list only the converted system
				// description. ARXML instances are added again afterwards by AddAutosarFiles.
				mEcuInstancesDisplay.Clear();
				mEcuInstancesInternal.Clear();
				AddECUInstancesDisplay(tmp1);
				AddECUInstancesInternal(tmp2);
				AddLegacyECUInstances(tmp1);

				mFiles.Clear();
				mFiles.AddRange(mLegacyFiles);
				mContainsLegacyFiles = true;
				retVal = true;

				Logger.Instance.SetDBCConverterMessages(progress.LogMessages);
			}
		}
	}

	/// <summary>
	/// Determines whether [is asr314] [the specified file path].
	/// </summary>
	/// <param name="filePath">The file path.</param>
	/// <returns>
	///   <c>true</c> if [is asr314] [the specified file path]; otherwise, <c>false</c>.
	/// </returns>
	private bool IsASR314(string filePath)
	{
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(filePath);

			string namespaceUri = doc.DocumentElement.NamespaceURI;
			// The version is the last path segment of the root namespace. For example, a namespace
			// ending in "/3.1.4" gives "3.1.4". Any load or parse error gives false.
			string version = namespaceUri.Substring(namespaceUri.LastIndexOf("/") + 1);

			if (version.StartsWith("3.1.4"))
				return true;
		}
		catch
		{ }

		return false;
	}

	/// <summary>
	/// Determines whether [is asr321] [the specified file path].
	/// </summary>
	/// <param name="filePath">The file path.</param>
	/// <returns>
	///   <c>true</c> if [is asr321] [the specified file path]; otherwise, <c>false</c>.
	/// </returns>
	private bool IsASR321(string filePath)
	{
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(filePath);

			string namespaceUri = doc.DocumentElement.NamespaceURI;
			string version = namespaceUri.Substring(namespaceUri.LastIndexOf("/") + 1);

			if (version.StartsWith("3.2.1"))
				return true;
		}
		catch
		{ }

		return false;
	}

	/// <summary>
	/// Determines whether [is asr322] [the specified file path].
	/// </summary>
	/// <param name="filePath">The file path.</param>
	/// <returns>
	///   <c>true</c> if [is asr322] [the specified file path]; otherwise, <c>false</c>.
	/// </returns>
	private bool IsASR322(string filePath)
	{
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(filePath);

			string namespaceUri = doc.DocumentElement.NamespaceURI;
			string version = namespaceUri.Substring(namespaceUri.LastIndexOf("/") + 1);

			if (version.StartsWith("3.2.2"))
				return true;
		}
		catch
		{ }

		return false;
	}


	/// <summary>
	/// Removes the specified file from the handled ones.
	/// </summary>
	/// <param name="file"></param>
	public void Remove(String file)
	{
		if (mFiles.Contains(file))
		{
			List<String> tmp = new List<string>();
			tmp.AddRange(mFiles);
			tmp.Remove(file);
			// The remaining files are rebuilt through AddFiles, so legacy files go through
			// conversion again and the conversion dialog can appear again.
			RemoveAll();
			AddFiles(tmp.ToArray());
		}
	}

	public void RemoveSilent(String file)
	{
		if (mFiles.Contains(file))
		{
			// Unlike Remove, this leaves the ECU instances, the file lists and the flags
			// untouched.
			mFiles.Remove(file);
		}
	}

	/// <summary>
	/// Removes all handled input files.
	/// </summary>
	public void RemoveAll()
	{
		// mLegacyFiles, mAsrFiles, mEcuExFiles, mSysDescFiles, mTemporaryDirectory and the AUTOSAR
		// version are not reset here. AddFiles rebuilds the file lists.
		mFiles.Clear();
		mEcuInstancesDisplay.Clear();
		mEcuInstancesInternal.Clear();
		mContainsLegacyFiles = false;
		mContainsNonLegacyFiles = false;
		mLegacy_SysDesc = null;
		mLegacyEcuIntances.Clear();
		mASREcuInstances.Clear();
		mAsrEcuInstFileMap.Clear();
		mLegacyEcuExFiles.Clear();
	}

	/// <summary>
	/// Determines whether the files to add are supported files or not.
	/// </summary>
	/// <param name="filesToAdd">The files to add.</param>
	/// <param name="dbcAllowed">To avoid imports/exports of DBC files, this flag can be set to avoid combinations with previous files.</param>
	/// <returns></returns>
	public bool CheckSupportedInputFileTypes(string[] filesToAdd, bool dbcAllowed)
	{
		Boolean retVal = true;

		Boolean alreadyHasDBC = false;
		Boolean alreadyHasArxml = false;
		Boolean alreadyHasFibex = false;
        Boolean alreadyHasLdf = false;

		Boolean toAddHasDBC = false;
		Boolean toAddHasArxml = false;
		Boolean toAddHasFibex = false;
        Boolean toAddHasLdf = false;

		// Only the first existing file is inspected because of the breaks, so the current set is
		// assumed to hold a single category. An existing .vsde or plain .xml file counts as ARXML
		// here.
		foreach (String f in mFiles)
		{
			if (Path.GetExtension(f).ToLower().Equals(".dbc"))
			{
				alreadyHasDBC = true;
				break;
			}
			else if (Path.GetExtension(f).ToLower().Equals(".xml") &&
				IsFibexFile(f))
			{
				alreadyHasFibex = true;
				break;
			}
            else if (Path.GetExtension(f).ToLower().Equals(".ldf"))
            {
                alreadyHasLdf = true;
                break;
            }
			else
			{
				alreadyHasArxml = true;
				break;
			}
		}

		foreach (string f in filesToAdd)
		{
			if (Path.GetExtension(f).ToLower().Equals(".dbc"))
			{
				toAddHasDBC = true;
			}
			else if (Path.GetExtension(f).ToLower().Equals(".xml") &&
				IsFibexFile(f))
			{
				toAddHasFibex = true;
			}
			else if (Path.GetExtension(f).ToLower().Equals(".arxml"))
			{
				toAddHasArxml = true;
			}
            else if (Path.GetExtension(f).ToLower().Equals(".ldf"))
            {
                toAddHasLdf = true;
            }
		}

		if (
			(alreadyHasArxml == true &&
			(toAddHasDBC == true ||
			toAddHasFibex == true ||
            toAddHasLdf == true))
			)
		{
			retVal = false;
		}

		if (
			(alreadyHasDBC == true && toAddHasArxml == true) 
			|| (alreadyHasFibex == true && toAddHasArxml == true)
            || (alreadyHasLdf == true && toAddHasArxml == true)
			)
		{
			retVal = false;
		}

		if (
			(toAddHasArxml == true &&
			(toAddHasDBC == true ||
			toAddHasFibex == true ||
            toAddHasLdf == true))
			)
		{
			retVal = false;
		}

		// When dbcAllowed is false, every legacy format (DBC, FIBEX and LDF) is rejected, whether
		// it is already present or about to be added.
		if (!dbcAllowed)
		{
			if (toAddHasDBC == true || alreadyHasDBC == true || toAddHasFibex == true || alreadyHasFibex == true || toAddHasLdf == true || alreadyHasLdf == true)
				retVal = false;
		}

		return retVal;
	}
	
	/// <summary>
	/// Determines whether the choosen file is a Fibex file or not.
	/// </summary>
	/// <param name="addedFile"></param>
	/// <returns></returns>
	public static Boolean IsFibexFile(string addedFile)
	{
		Boolean retVal = false;
		try
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(addedFile);
			// The check matches the root element's local name, so a FIBEX root in any namespace is
			// accepted. Load failures count as not FIBEX.
			XmlNodeList lst = doc.SelectNodes("/*[local-name()='FIBEX']");
			if (lst != null && lst.Count > 0)
			{
				retVal = true;

			}
			else
			{
				retVal = false;
			}
		}
		catch (Exception)
		{
			retVal = false;
		}
		return retVal;
	}

	private void AddECUInstancesDisplay(string[] instances)
	{
		foreach (string s in instances)
		{
			if (!mEcuInstancesDisplay.Contains(s))
			{
				mEcuInstancesDisplay.Add(s);
			}
		}
	}

	private void AddECUInstancesInternal(string[] instances)
	{
		foreach (string s in instances)
		{
			if (!mEcuInstancesInternal.Contains(s))
			{
				mEcuInstancesInternal.Add(s);
			}
		}
	}

	private void AddLegacyECUInstances(string[] instances)
	{
		foreach (string s in instances)
		{
			if (!mLegacyEcuIntances.Contains(s))
			{
				mLegacyEcuIntances.Add(s);
			}
		}
	}

	private void AddAsrECUInstances(string[] instances)
	{
		foreach (string s in instances)
		{
			if (!mASREcuInstances.Contains(s))
			{
				mASREcuInstances.Add(s);
			}
		}
	}
    /// <summary>
    /// Gets the files for the given ECU instance identifier.
    /// This includes each complete extract. SysEx is not included, cause it is not defining single ecus.
    /// </summary>
    /// <param name="ecuInstName">Name of the ECU instance.</param>
    /// <returns></returns>
	internal string[] GetECUExs(string ecuInstName)
	{
		if (!string.IsNullOrEmpty(ecuInstName))
		{
			List<String> retVal = new List<String>();
			retVal.AddRange(mEcuExFiles);
			if (mContainsLegacyFiles && !string.IsNullOrEmpty(mTemporaryDirectory))
			{
				// For legacy input, the converted extracts are matched by a file name ending in
				// the instance name. Every non-system-description ARXML file is returned
				// regardless of the instance.
				retVal.AddRange(Directory.GetFiles(mTemporaryDirectory, "*" + ecuInstName + ".arxml"));
			}
			return retVal.ToArray();
		}
		return new string[] { };
	}
    /// <summary>
    /// Gets the system description.
    /// </summary>
    /// <returns></returns>
	internal string[] GetSysDescs()
	{
		List<String> retVal = new List<string>();
		// ARXML files count as system descriptions only when they contain more than one distinct
		// ECU instance in total. Otherwise the result is empty.
		if (mEcuInstancesInternal.Count > 1 &&
			mAsrFiles.Count > 0)
		{
			List<String> tmpInsts = new List<string>();

			//look for more then 1 ecu's
			foreach (string file in mAsrFiles)
			{
				String[] tmpInstances = Helper.ExtractECUInstances(file, false);
				foreach (string tmpInst in tmpInstances)
				{
					if (!tmpInsts.Contains(tmpInst))
					{
						tmpInsts.Add(tmpInst);
					}
				}				
			}

			if (tmpInsts.Count > 1)
			{
				retVal.AddRange(mAsrFiles);
			}
		}
		return retVal.ToArray();
	}
    /// <summary>
    /// Adds the display files.
    /// </summary>
    /// <param name="dispFiles">The disp files.</param>
    /// <param name="tmpSysDesc">The tmp sys desc.</param>
    /// <returns></returns>
	public bool AddDisplayFiles(String[] dispFiles, String tmpSysDesc)
	{
		Boolean retVal = false;
		mContainsLegacyFiles = false;
		mContainsNonLegacyFiles = false;

		if (dispFiles.Length > 0)
		{
			// Unlike AddFiles, no conversion runs here. The given tmpSysDesc is taken as the
			// legacy system description, and a null or empty value leaves the instance lists
			// empty.
			List<String> tmpFileList = new List<String>(mFiles);
			tmpFileList.AddRange(dispFiles);
			mLegacyFiles = new List<String>();
			mAsrFiles = new List<String>();
			mEcuExFiles = new List<String>();
			mSysDescFiles = new List<String>();
			foreach (String f in tmpFileList)
			{
				if (Path.GetExtension(f).ToLower().Equals(".dbc") ||
					(Path.GetExtension(f).ToLower().Equals(".xml") &&
					IsFibexFile(f)) ||
                    (Path.GetExtension(f).ToLower().Equals(".ldf")) ||
					(Path.GetExtension(f).ToLower().Equals(".vsde")))
				{
					mLegacyFiles.Add(f);
				}
				else
				{
					if (!mAsrFiles.Contains(f))
					{
						mAsrFiles.Add(f);
					}
					if (Helper.IsSysExFile(f, false))
					{
						mSysDescFiles.Add(f);
					}
					else
					{
						mEcuExFiles.Add(f);
					}
				}
			}

			if (mLegacyFiles.Count > 0)
			{
				mLegacy_SysDesc = tmpSysDesc;

				String[] tmp1 = new String[0];
				String[] tmp2 = new String[0];
				if (!String.IsNullOrEmpty(mLegacy_SysDesc))
				{
					tmp1 = Helper.ExtractECUInstances(mLegacy_SysDesc, true);
					tmp2 = Helper.ExtractECUInstances(mLegacy_SysDesc, false);
				}
				mEcuInstancesDisplay.Clear();
				mEcuInstancesInternal.Clear();
				AddECUInstancesDisplay(tmp1);
				AddECUInstancesInternal(tmp2);
				AddLegacyECUInstances(tmp1);

				mContainsLegacyFiles = true;
				retVal = true;
			}

			if (mAsrFiles.Count > 0)
			{
				mContainsNonLegacyFiles = true;
				foreach (String la in mAsrFiles)
				{
					if (!mFiles.Contains(la))
					{
						String[] tmp1 = Helper.ExtractECUInstances(la, true);
						String[] tmp2 = Helper.ExtractECUInstances(la, false);
						AddECUInstancesDisplay(tmp1);
						AddECUInstancesInternal(tmp2);
						AddAsrECUInstances(tmp1);
						AddAsrMapEntry(la, tmp1);
						retVal = true;
					}
				}
			}

			// Only the given files are appended. This differs from AddFiles, which replaces mFiles
			// with the legacy files, so duplicates are possible if a file is passed twice.
			mFiles.AddRange(dispFiles);
		}
		return retVal;
	}

	private void AddAsrMapEntry(string file, string[] ecuInstances)
	{
		foreach (String s in ecuInstances)
		{
			// The first file that declares an instance keeps the mapping. Later files that declare
			// the same instance are ignored.
			if (!mAsrEcuInstFileMap.ContainsKey(s))
			{
				mAsrEcuInstFileMap.Add(s, file);
			}
		}
	}

	public string GetCorrespondingFile(string instance)
	{
		if (instance != null)
		{
			// Legacy instances resolve to the converted extract whose name ends in
			// "_<instance>.arxml", ignoring case. If none matches, the ARXML map is tried next.
			if (mLegacyEcuIntances.Contains(instance))
			{
				string[] files = Directory.GetFiles(TemporaryDirectory);
				foreach (string s in files)
				{
					if (s.ToLower().EndsWith("_" + instance.ToLower() + ".arxml"))
					{
						return s;
					}
				}
			}
			if (mAsrEcuInstFileMap.ContainsKey(instance))
			{
				return mAsrEcuInstFileMap[instance];
			}
		}
		// An empty string means no file was found, and a null instance also gives an empty string.
		return string.Empty;
	}
	#endregion
}
}
