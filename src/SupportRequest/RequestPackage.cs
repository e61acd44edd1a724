/*
 * Gathers diagnostic data for a support request into RequestModel objects: general system
 * information, customer details and lists of installed tools with versions, DLLs and sub-tools.
 * The caller first sets the three executable paths, the SIP path and DlgModel through properties,
 * then calls CollectData. CollectData recreates both tool lists and fills them in a fixed order.
 * Each Collect method builds RequestModel.Tool entries from file-system checks and
 * RequestPackageHelper lookups. An empty executable path skips that tool, while a path that points
 * to no file still yields an entry with Exists false. Results are read back through the read-only
 * properties or ToString.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace DVProjectAssistant.SupportRequest
{
   internal class RequestPackage
   {
      #region --- Fields ---

      /// <summary>
      /// Set by the caller before CollectData; a null or empty value means the tool is left out of
      /// mTools entirely.
      /// </summary>
      private string mCFG4ExePath;
      /// <summary>
      /// Root of the selected SIP; it feeds both the CBD and Release customer fields and the SIP
      /// tool list.
      /// </summary>
      private string mSIPPath;
      private string mGENyExePath;
      private string mDevExePath;
      /// <summary>
      /// Source of the user's name and e-mail; it must be set before CollectData, because
      /// CollectCustomerInformation reads it without a null check.
      /// </summary>
      private DialogModel mDlgModel;
      private RequestModel.General mGeneralData;
      private RequestModel.CustomerInfo mCustomerInformation;
      /// <summary>
      /// Tools found on the machine; a new list is created on every CollectData call, so earlier
      /// results are dropped.
      /// </summary>
      private List<RequestModel.Tool> mTools;
      /// <summary>
      /// Tools found inside the SIP generators directory, also recreated on every CollectData call.
      /// </summary>
      private List<RequestModel.Tool> mSipTools;

      #endregion --- Fields ---


      #region --- Properties ---

      public string CFG4ExePath
      {
         get { return mCFG4ExePath; }
         set { mCFG4ExePath = value; }
      }

      public string GENyExePath
      {
         get { return mGENyExePath; }
         set { mGENyExePath = value; }
      }

      public string DevExePath
      {
         get { return mDevExePath; }
         set { mDevExePath = value; }
      }

      public string SIPPath
      {
         get { return mSIPPath; }
         set { mSIPPath = value; }
      }

      /// <summary>
      /// Null until CollectData has run, since the lists are created only in InitDataCollections.
      /// </summary>
      public List<RequestModel.Tool> Tools
      {
         get { return mTools; }
      }

      public List<RequestModel.Tool> SipTools
      {
         get
         {
            return mSipTools;
         }
      }

      public RequestModel.General GeneralData
      {
         get { return mGeneralData; }
      }

      public RequestModel.CustomerInfo CustomerInformation
      {
         get { return mCustomerInformation; }
      }

      public DialogModel DlgModel
      {
         get { return mDlgModel; }
         set { mDlgModel = value; }
      }

      #endregion --- Properties ---

      #region --- Methods ---

      /// <summary>
      /// Collect all data
      /// </summary>
      public void CollectData()
      {
         // Must run first because every later step adds to mTools or mSipTools.
         InitDataCollections();
         CollectGeneral();
         CollectCustomerInformation();
         // The order of entries in mTools follows these calls: CFG4, GENy, developer, one entry
         // per data server version, splitter, then extract generator.
         CollectToolsCFG4();
         CollectToolsGENy();
         CollectToolsDeveloper();
         CollectToolsDataServer();
         CollectToolsEcucSplitter();
         CollectToolsDvEcuExGen();
         CollectSIP();
      }

         
      #region --- Collect Methods ---

      private void InitDataCollections()
      {
         mTools = new List<RequestModel.Tool>();
         mSipTools = new List<RequestModel.Tool>();
      }
      #endregion --- Collect Methods ---

      private void CollectGeneral()
      {
         mGeneralData = new RequestModel.General();
         // Time is formatted with the current culture, so its text differs between machines.
         mGeneralData.OS = Environment.OSVersion.VersionString;
         mGeneralData.SystemLanguage = CultureInfo.CurrentUICulture.EnglishName;
         mGeneralData.Time = DateTime.Now.ToString();
         NetFramework netFW = new NetFramework();
         // Helper results are stored as arrays, so later changes to the helper lists do not reach
         // mGeneralData.
         mGeneralData.InstalledNetFrameworks = netFW.GetInstalledVersions().ToArray();
         Hardware hardware = new Hardware();
         mGeneralData.Processors = hardware.GetProcessor().ToArray();
         mGeneralData.Memory = hardware.GetMemory();

         // get the interesting msxml dll names and there versions
         mGeneralData.MSXmlDLLs = RequestPackageHelper.GetMsXMLs();
         mGeneralData.PAVersion = RequestPackageHelper.GetPAVersion();
      }

      private void CollectCustomerInformation()
      {
         mCustomerInformation = new RequestModel.CustomerInfo();
         // collect info from selected SIP
         if (!String.IsNullOrEmpty(mSIPPath))
         {
            // collect Data from version.info
            RequestModel.VersionInfo versionInfo = new RequestModel.VersionInfo(System.IO.Path.Combine(mSIPPath, "version.info"));
            // CBD and Release stay unassigned when no SIP path is set; the name and e-mail below
            // are copied in every case.
            mCustomerInformation.CBD = versionInfo.GetCBD();
            mCustomerInformation.Release = versionInfo.GetRelease();
         }
         mCustomerInformation.FirstName = mDlgModel.UserFirstName;
         mCustomerInformation.LastName = mDlgModel.UserLastName;
         mCustomerInformation.EMail = mDlgModel.UserEMail;
      }

      private void CollectToolsCFG4()
      {
         if (!String.IsNullOrEmpty(mCFG4ExePath))
         {
            // The entry is created as soon as the path is non-empty, so a path to a missing file
            // is still reported, with Exists false.
            RequestModel.Tool cfg4 = new RequestModel.Tool(RequestPackageResources.CFG_EXE_NAME);
            cfg4.Path = mCFG4ExePath;
            if (System.IO.File.Exists(mCFG4ExePath))
            {
               cfg4.Exists = true;
               cfg4.Version = RequestPackageHelper.GetVersionString(mCFG4ExePath);
               // Get the relevant DLLs in the directory and add it to cfg4
               Dictionary<string, string> dicDLLs = RequestPackageHelper.GetDllNamesAndVersion(RequestPackageHelper.GetDirectory(mCFG4ExePath));
               // DLLs of the executable's own directory; the helper decides which DLLs count as
               // relevant.
               AddDllsToTool(cfg4, dicDLLs);
               
               // get microsargen.exe
               RequestModel.Tool microsarGen = new RequestModel.Tool(RequestPackageResources.MICROSARGEN_EXE_NAME);
               // The nested generator entry is always added; its version is read only if its file
               // exists, otherwise just its name and path are recorded.
               microsarGen.Path = RequestPackageHelper.GetMicrosarGenPath(mCFG4ExePath);
               if (System.IO.File.Exists(microsarGen.Path))
               {
                  microsarGen.Version = RequestPackageHelper.GetVersionString(microsarGen.Path);
               }
               cfg4.AddTool(microsarGen);

               // add tools also
               string dirCFG = System.IO.Path.GetDirectoryName(mCFG4ExePath);
               // For an executable at X\Bin\tool.exe, dirCFG is X\Bin, dirRoot is X and dirTools
               // is X\Tools; the executables there become sub-tools and their DLLs join the same
               // tool's DLL list.
               string dirRoot = System.IO.Directory.GetParent(dirCFG).FullName;
               string dirTools = System.IO.Path.Combine(dirRoot, "Tools");
               if (System.IO.Directory.Exists(dirTools))
               {
                  // add all exe's
                  Dictionary<string, string> dicTools = RequestPackageHelper.GetExeNamesAndVersion(dirTools);
                  AddExesToTool(cfg4, dicTools);
                  // add relevant dlls
                  Dictionary<string, string> dicToolDLLs = RequestPackageHelper.GetDllNamesAndVersion(dirTools);
                  AddDllsToTool(cfg4, dicToolDLLs);
               }
            }
            else
            {
               cfg4.Exists = false;
            }
            mTools.Add(cfg4);
         }
      }
      
      private void CollectToolsGENy()
      {
         if (!String.IsNullOrEmpty(mGENyExePath))
         {
            // Same pattern as CollectToolsCFG4, but only the DLLs of the executable's directory
            // are added.
            RequestModel.Tool genY = new RequestModel.Tool(RequestPackageResources.GENY_EXE_NAME);
            genY.Path = mGENyExePath;
            if (System.IO.File.Exists(mGENyExePath))
            {
               genY.Exists = true;
               genY.Version = RequestPackageHelper.GetVersionString(mGENyExePath);
               // Get the relevant DLLs in the directory and add it to genY
               Dictionary<string, string> dicDLLs = RequestPackageHelper.GetDllNamesAndVersion(RequestPackageHelper.GetDirectory(mGENyExePath));
               AddDllsToTool(genY, dicDLLs);
            }
            else
            {
               genY.Exists = false;
            }
            mTools.Add(genY);
         }
      }
      
      private void CollectToolsDeveloper()
      {
         if (!String.IsNullOrEmpty(mDevExePath))
         {
            RequestModel.Tool developer = new RequestModel.Tool(RequestPackageResources.DEV_EXE_NAME);
            developer.Path = mDevExePath;
            if (System.IO.File.Exists(mDevExePath))
            {
               developer.Exists = true;
               developer.Version = RequestPackageHelper.GetVersionString(mDevExePath);
               // DLLs come from two places, the executable's own directory and the shared
               // components directory given by the helper, and both sets are added to the same
               // tool.
               Dictionary<string, string> dicDLLs = RequestPackageHelper.GetDllNamesAndVersion(RequestPackageHelper.GetDirectory(mDevExePath));
               AddDllsToTool(developer, dicDLLs);
               string installSharedComponentsPath = RequestPackageHelper.GetDaVinciSharedComponentesPath();
               Dictionary<string, string> dicDvSharedDLLs = RequestPackageHelper.GetDllNamesAndVersion(installSharedComponentsPath);
               AddDllsToTool(developer, dicDvSharedDLLs);
            }
            else
            {
               developer.Exists = false;
            }
            mTools.Add(developer);
         }
      }
      /// <summary>
      /// Adds the dic dlls to the given tool
      /// </summary>
      private void AddDllsToTool(RequestModel.Tool tool, Dictionary<string, string> dlls)
      {
         // Keys are full file paths and values are versions; each DLL is named by its file name,
         // so key C:\bin\a.dll becomes DLL a.dll with path C:\bin\a.dll.
         foreach (string key in dlls.Keys)
         {
            RequestModel.DLL dll = new RequestModel.DLL(System.IO.Path.GetFileName(key));
            dll.Path = key;
            dll.Version = dlls[key];
            tool.AddDLL(dll);
         }
      }

      /// <summary>
      /// Works like AddDllsToTool, but each executable becomes a nested tool named by its file
      /// name.
      /// </summary>
      private void AddExesToTool(RequestModel.Tool tool, Dictionary<string, string> exes)
      {
         foreach (string key in exes.Keys)
         {
            RequestModel.Tool exe = new RequestModel.Tool(System.IO.Path.GetFileName(key));
            exe.Path = key;
            exe.Version = exes[key];
            tool.AddTool(exe);
         }
      }

      private void CollectToolsDataServer()
      {
         // One entry per installed version: the key is stored as Version and the value as Path, so
         // two versions give two entries with the same name; Exists is not assigned here.
         DataServer dataServer = new DataServer();
         Dictionary<string, string> dicDSInst = dataServer.GetInstalledVersions();
         foreach (string key in dicDSInst.Keys)
         {
            RequestModel.Tool dsTool = new RequestModel.Tool(RequestPackageResources.DATASERVER_NAME);
            dsTool.Version = key;
            dsTool.Path = dicDSInst[key];
            mTools.Add(dsTool);
         }
      }

      private void CollectToolsEcucSplitter()
      {
         // Get path of ecucSplit.exe
         string dirInstallation = RequestPackageHelper.GetPAInstallationDir();
         // Added only when the file exists in the installation directory; otherwise nothing is
         // recorded.
         string pathEcucSplit = System.IO.Path.Combine(dirInstallation, RequestPackageResources.ECUC_SPLIT_EXE_NAME);
         if(System.IO.File.Exists(pathEcucSplit))
         {
            RequestModel.Tool ecucSplitExe = new RequestModel.Tool(System.IO.Path.GetFileName(pathEcucSplit));
            ecucSplitExe.Path = pathEcucSplit;
            ecucSplitExe.Exists=true;
            ecucSplitExe.Version = RequestPackageHelper.GetVersionString(pathEcucSplit);
            mTools.Add(ecucSplitExe);
         }
      }

      private void CollectToolsDvEcuExGen()
      {
         // Get path of DVEcuExGen.exe
         string dirInstallation = RequestPackageHelper.GetPAInstallationDir();
         string dirDVEcuExGen = System.IO.Path.Combine(dirInstallation, "DVECUExGen");
         string pathDvEcuExGen = System.IO.Path.Combine(dirDVEcuExGen, RequestPackageResources.DVECU_EX_GEN_EXE_NAME);
         if (System.IO.File.Exists(pathDvEcuExGen))
         {
            RequestModel.Tool dvEcuExGenExe = new RequestModel.Tool(System.IO.Path.GetFileName(pathDvEcuExGen));
            dvEcuExGenExe.Path = pathDvEcuExGen;
            dvEcuExGenExe.Exists = true;
            // get the list of plugin dlls
            string dirPlugins = System.IO.Path.Combine(dirDVEcuExGen, "plugins");
            // The version is taken from the first matching plugin file name, after its last
            // underscore: vector.davinci.eclipse.rcp.ecuextract_1.2.3.jar loses its extension and
            // becomes 1.2.3. With no match, Version is not assigned.
            string[] pluginFiles = System.IO.Directory.GetFiles(dirPlugins, "vector.davinci.eclipse.rcp.ecuextract_*", System.IO.SearchOption.TopDirectoryOnly);
            if (pluginFiles.Length > 0)
            {
               string fileWithoutExtension = System.IO.Path.GetFileNameWithoutExtension(pluginFiles[0]);
               dvEcuExGenExe.Version = fileWithoutExtension.Remove(0, fileWithoutExtension.LastIndexOf("_") + 1);
            }
            mTools.Add(dvEcuExGenExe);
         }
      }

      private void CollectSIP()
      {
         // When the SIP directory exists, the four SIP tools are always added in this order, each
         // with Exists showing whether its executable is present.
         if (!String.IsNullOrEmpty(mSIPPath) && System.IO.Directory.Exists(mSIPPath))
         {
            string dirGenerators = RequestPackageHelper.GetSIPGeneratorsDir(mSIPPath);
            // Initial Converter
            mSipTools.Add(CollectSIPInitialConverter(dirGenerators));
            // Updater
            mSipTools.Add(CollectSIPUpdater(dirGenerators));
            // Legacy Converter
            mSipTools.Add(CollectSIPLegacyConverter(dirGenerators));
            // Rte-Generator
            mSipTools.Add(CollectSIPRteGenerator(dirGenerators));
         }
      }

      /// <summary>
      /// Path is &lt;generators&gt;\GenTool_CsAsrInitialEcuC\&lt;exe&gt;; version, DLLs, sub-tools
      /// and dependent files are collected from it whether or not the file exists.
      /// </summary>
      private RequestModel.Tool CollectSIPInitialConverter(string sipGeneratorsDir)
      {
         RequestModel.Tool initEcuc = new RequestModel.Tool(RequestPackageResources.INITIAL_ECUC_EXE_NAME);
         string dirTool = System.IO.Path.Combine(sipGeneratorsDir, "GenTool_CsAsrInitialEcuC");
         dirTool = System.IO.Path.Combine(dirTool, RequestPackageResources.INITIAL_ECUC_EXE_NAME);
         initEcuc.Path = dirTool;
         initEcuc.Exists = System.IO.File.Exists(dirTool);
         initEcuc.Version = RequestPackageHelper.GetVersionString(dirTool);
         AddDLLsToTool(initEcuc, RequestPackageHelper.GetDirectory(dirTool));
         AddSubToolsToTool(initEcuc, RequestPackageHelper.GetDirectory(dirTool), RequestPackageResources.INITIAL_ECUC_EXE_NAME);
         AddDependendFilesToTool(initEcuc, RequestPackageHelper.GetDirectory(dirTool));
         return initEcuc;
      }

      /// <summary>
      /// Same layout and steps as the initial converter, under GenTool_CsAsrDbUpdate.
      /// </summary>
      private RequestModel.Tool CollectSIPUpdater(string sipGeneratorsDir)
      {
         RequestModel.Tool updater = new RequestModel.Tool(RequestPackageResources.UPDATER_EXE_NAME);
         string dirTool = System.IO.Path.Combine(sipGeneratorsDir, "GenTool_CsAsrDbUpdate");
         dirTool = System.IO.Path.Combine(dirTool, RequestPackageResources.UPDATER_EXE_NAME);
         updater.Path = dirTool;
         updater.Exists = System.IO.File.Exists(dirTool);
         updater.Version = RequestPackageHelper.GetVersionString(dirTool);
         AddDLLsToTool(updater, RequestPackageHelper.GetDirectory(dirTool));
         AddSubToolsToTool(updater, RequestPackageHelper.GetDirectory(dirTool), RequestPackageResources.UPDATER_EXE_NAME);
         AddDependendFilesToTool(updater, RequestPackageHelper.GetDirectory(dirTool));         
         return updater;
      }

      /// <summary>
      /// Same layout and steps as the initial converter, under GenTool_CsAsrLegacyDb2SystemDescr.
      /// </summary>
      private RequestModel.Tool CollectSIPLegacyConverter(string sipGeneratorsDir)
      {
         RequestModel.Tool legacyConverter = new RequestModel.Tool(RequestPackageResources.LEGACY_CONVERTER_NAME);
         string dirTool = System.IO.Path.Combine(sipGeneratorsDir, "GenTool_CsAsrLegacyDb2SystemDescr");
         dirTool = System.IO.Path.Combine(dirTool, RequestPackageResources.LEGACY_CONVERTER_NAME);
         legacyConverter.Path = dirTool;
         legacyConverter.Exists = System.IO.File.Exists(dirTool);
         legacyConverter.Version = RequestPackageHelper.GetVersionString(dirTool);
         AddDLLsToTool(legacyConverter, RequestPackageHelper.GetDirectory(dirTool));
         AddSubToolsToTool(legacyConverter, RequestPackageHelper.GetDirectory(dirTool), RequestPackageResources.LEGACY_CONVERTER_NAME);
         AddDependendFilesToTool(legacyConverter, RequestPackageHelper.GetDirectory(dirTool));
         return legacyConverter;
      }

      /// <summary>
      /// Same layout under the Rte folder, but dependent files are not collected for this tool.
      /// </summary>
      private RequestModel.Tool CollectSIPRteGenerator(string sipGeneratorsDir)
      {
         RequestModel.Tool rteGen = new RequestModel.Tool(RequestPackageResources.RTE_GEN_EXE_NAME);
         string dirTool = System.IO.Path.Combine(sipGeneratorsDir, "Rte");
         dirTool = System.IO.Path.Combine(dirTool, RequestPackageResources.RTE_GEN_EXE_NAME);
         rteGen.Path = dirTool;
         rteGen.Exists = System.IO.File.Exists(dirTool);
         rteGen.Version = RequestPackageHelper.GetVersionString(dirTool);
         AddDLLsToTool(rteGen, RequestPackageHelper.GetDirectory(dirTool));
         AddSubToolsToTool(rteGen, RequestPackageHelper.GetDirectory(dirTool), RequestPackageResources.RTE_GEN_EXE_NAME);
         return rteGen;
      }

      /// <summary>
      /// Adds the relevant DLLs of the given directory to the tool
      /// </summary>
      private void AddDLLsToTool(RequestModel.Tool tool, string directory)
      {
         // Differs from AddDllsToTool only in taking a directory and asking the helper for its DLL
         // dictionary.
         Dictionary<string, string> dicDLLs = RequestPackageHelper.GetDllNamesAndVersion(directory);
         foreach (string key in dicDLLs.Keys)
         {
            RequestModel.DLL dll = new RequestModel.DLL(System.IO.Path.GetFileName(key));
            dll.Path = key;
            dll.Version = dicDLLs[key];
            tool.AddDLL(dll);
         }
      }

      /// <summary>
      /// Adds the tools in the directy (main tool will be excluded)
      /// </summary>
      private void AddSubToolsToTool(RequestModel.Tool tool, string directory, string toolNameToExclude)
      {
         // The tool's own executable name is passed so it is not listed as its own sub-tool.
         List<RequestModel.Tool> subTools = RequestPackageHelper.GetSubTools(directory, toolNameToExclude);
         tool.AddToolRange(subTools);
      }

      /// <summary>
      /// Adds the files that are relevant for the given tool
      /// </summary>
      private void AddDependendFilesToTool(RequestModel.Tool tool, string directory)
      {
         List<RequestModel.DependendFile> dependendFiles = RequestPackageHelper.GetDependendFiles(directory);
         tool.AddDependendFileRange(dependendFiles);
      }

      #endregion --- Methods ---

      #region --- Helper Methods ---

      /// <summary>
      /// Writes one line "key: v1; v2; " for the key's values; for key A with [x, y] it appends "A:
      /// x; y; ", and it appends nothing when the key is absent.
      /// </summary>
      private void AppendValue(StringBuilder sb, Dictionary<string, string[]> data, string key)
      {
         if (data.ContainsKey(key))
         {
            StringBuilder items = new StringBuilder();
            foreach (string val in data[key])
            {
               items.Append(val + "; ");
            }
            sb.AppendLine(key + ": " + items);
         }
      }

      /// <summary>
      /// for Debugging purposes
      /// </summary>
      public override string ToString()
      {
         // Only valid after CollectData, since it calls members of mGeneralData and
         // mCustomerInformation and iterates both tool lists, all of which are null before then.
         StringBuilder sb = new StringBuilder();
         sb.AppendLine(mGeneralData.ToString());
         sb.AppendLine(mCustomerInformation.ToString());
         foreach (RequestModel.Tool tool in mTools)
         {
            sb.AppendLine(tool.ToString());
         }
         foreach (RequestModel.Tool sipTool in mSipTools)
         {
            sb.AppendLine(sipTool.ToString());
         }
         return sb.ToString();
      }

      #endregion --- Helper Methods ---

   }
}
