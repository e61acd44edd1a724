/*
 * Copies the project's entered values between the shared DataModel.Project.Instance and the
 * LastEntry.Default settings singleton, so a previous project's input can be offered again.
 * TakeSnapshot resets the settings and fills them from the model, SaveSettings writes them to the
 * settings store, and RestoreLastEntrySettings copies stored values back into the model, skipping
 * empty ones. TakeSnapshot does not save by itself, so SaveSettings must follow it for the
 * snapshot to persist. DoLastSettingsExist checks whether anything worth restoring is stored, and
 * Upgrade brings settings forward from an earlier application version.
 */
using System;
using DataModel = DVProjectAssistant.DataModel;
using System.Reflection;

namespace DVProjectAssistant.Misc.LastEntry
{
    /// <summary>
    /// Holds no state of its own; every value is read from or written to LastEntry.Default and the
    /// project model singleton.
    /// </summary>
    internal class LastEntrySettingsHandler
    {
        /// <summary>
        /// Saves right after the reset so the defaults are also persisted. ProjectFolder's default
        /// is non-empty, so DoLastSettingsExist still returns true after a clear.
        /// </summary>
        internal static void ClearSettings()
        {
            LastEntry.Default.Reset();
            SaveSettings();
        }

        /// <summary>
        /// The reset comes first so that fields of the input modes not chosen now return to their
        /// defaults. For example, a Single project leaves InputMecuFile at "" rather than keeping
        /// an older value.
        /// </summary>
        internal static void TakeSnapshot()
        {
            LastEntry.Default.Reset();

            DataModel.IDataModel dataModel = DataModel.Project.Instance;

            // General
            LastEntry.Default.ProjectAuthor = dataModel.General.Author;
            LastEntry.Default.ProjectDescription = dataModel.General.Description;
            LastEntry.Default.ProjectName = dataModel.General.Name;
            LastEntry.Default.ProjectVersion = dataModel.General.Version;

            // Additional
            LastEntry.Default.ProjectFolder = dataModel.Additional.ProjectFolder;

            // Folders
            LastEntry.Default.SIPFolder = dataModel.Folders.SIP;
            // The SIP compiler, derivative and platform come from Environment, not Folders, and
            // Controller is stored under the name SIPPlatform.
            LastEntry.Default.SIPCompiler = dataModel.Environment.Compiler;
            LastEntry.Default.SIPDerivative = dataModel.Environment.Derivative;
            LastEntry.Default.SIPPlatform = dataModel.Environment.Controller;

            LastEntry.Default.FolderECUC = dataModel.Folders.ECUC;
            LastEntry.Default.FolderGenData = dataModel.Folders.GenData;
            LastEntry.Default.FolderLogs = dataModel.Folders.Logs;
            LastEntry.Default.FolderSource = dataModel.Folders.Source;
            LastEntry.Default.FolderSrvComps = dataModel.Folders.SrvComps;

            // Tools
            LastEntry.Default.ToolCfg = dataModel.Tools.CFG;
            LastEntry.Default.ToolGeny = dataModel.Tools.GENy;

            // References
            LastEntry.Default.RefDvWs = dataModel.References.DvWs;

            // Only the input belonging to the current ECU type is stored; the other input fields
            // keep the defaults set by the reset above.
            switch (dataModel.Input.EcuTypeValue)
            {
                case EcuType.Single:
                    // The settings property has the type StringCollection, so the model's array is
                    // copied into a new collection.
                    System.Collections.Specialized.StringCollection arrayCollection = new System.Collections.Specialized.StringCollection();
                    arrayCollection.AddRange(dataModel.Input.DisplayFiles);
                    LastEntry.Default.InputDisplayFiles = arrayCollection;

                    // Only the first instance is kept; for example, {"A","B"} stores "A". With no
                    // instances, InputEcuInstance stays at its default "".
                    if (dataModel.Input.ECUEXsToCreate != null && dataModel.Input.ECUEXsToCreate.Length > 0)
                    {
                        LastEntry.Default.InputEcuInstance = dataModel.Input.ECUEXsToCreate[0];
                    }
                    break;

                case EcuType.MultiEcu:
                    if (!string.IsNullOrEmpty(dataModel.Input.Mecu))
                    {
                        LastEntry.Default.InputMecuFile = dataModel.Input.Mecu;
                    }
                    break;

                case EcuType.MulitConfig:
                    if (!string.IsNullOrEmpty(dataModel.Input.Imc))
                    {
                        LastEntry.Default.InputImcFile = dataModel.Input.Imc;
                    }
                    break;

                default:
                    break;
            }

            // Stores the mode as the enum member's name text, e.g. EcuType.MultiEcu becomes
            // "MultiEcu". The restore and existence checks turn it back with Enum.Parse.
            LastEntry.Default.InputDisplayFilesMode = Enum.GetName(typeof(EcuType), dataModel.Input.EcuTypeValue);
            
            // Additional
            LastEntry.Default.CreateStartmenuEntries = dataModel.Additional.CreateStartmenuEntries;
        }

        /// <summary>
        /// Copies each string back only when it is non-empty, so model fields with no stored value
        /// keep whatever the model already holds. The start menu flag is copied unconditionally at
        /// the end.
        /// </summary>
        internal static void RestoreLastEntrySettings()
        {
            DataModel.IDataModel dataModel = DataModel.Project.Instance;

            // General
            if (!string.IsNullOrEmpty(LastEntry.Default.ProjectAuthor))
            {
                dataModel.General.Author = LastEntry.Default.ProjectAuthor;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.ProjectDescription))
            {
                dataModel.General.Description = LastEntry.Default.ProjectDescription;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.ProjectName))
            {
                dataModel.General.Name = LastEntry.Default.ProjectName;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.ProjectVersion))
            {
                dataModel.General.Version = LastEntry.Default.ProjectVersion;
            }

            // Additional
            if (!string.IsNullOrEmpty(LastEntry.Default.ProjectFolder))
            {
                dataModel.Additional.ProjectFolder = LastEntry.Default.ProjectFolder;
            }

            // Folders
            if (!string.IsNullOrEmpty(LastEntry.Default.SIPFolder))
            {
                dataModel.Folders.SIP = LastEntry.Default.SIPFolder;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.SIPCompiler))
            {
                dataModel.Environment.Compiler = LastEntry.Default.SIPCompiler;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.SIPDerivative))
            {
                dataModel.Environment.Derivative = LastEntry.Default.SIPDerivative;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.SIPPlatform))
            {
                dataModel.Environment.Controller = LastEntry.Default.SIPPlatform;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.FolderECUC))
            {
                dataModel.Folders.ECUC = LastEntry.Default.FolderECUC;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.FolderGenData))
            {
                dataModel.Folders.GenData = LastEntry.Default.FolderGenData;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.FolderLogs))
            {
                dataModel.Folders.Logs = LastEntry.Default.FolderLogs;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.FolderSource))
            {
                dataModel.Folders.Source = LastEntry.Default.FolderSource;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.FolderSrvComps))
            {
                dataModel.Folders.SrvComps = LastEntry.Default.FolderSrvComps;
            }

            // Tools
            if (!string.IsNullOrEmpty(LastEntry.Default.ToolCfg))
            {
                dataModel.Tools.CFG = LastEntry.Default.ToolCfg;
            }

            if (!string.IsNullOrEmpty(LastEntry.Default.ToolGeny))
            {
                dataModel.Tools.GENy = LastEntry.Default.ToolGeny;
            }

            // References
            if (!string.IsNullOrEmpty(LastEntry.Default.RefDvWs))
            {
                // The snapshot reads References.DvWs, but the stored value is restored into
                // LastEntryDvWs, not DvWs.
                dataModel.References.LastEntryDvWs = LastEntry.Default.RefDvWs;
            }

            // Input Files
            if (!string.IsNullOrEmpty(LastEntry.Default.InputDisplayFilesMode))
            {
                // Enum.Parse throws ArgumentException if the stored text is not a member name of
                // EcuType. The parsed type goes into LastEntryEcuType; the switch below uses the
                // model's current EcuTypeValue.
                dataModel.Input.LastEntryEcuType = (EcuType)Enum.Parse(typeof(EcuType), LastEntry.Default.InputDisplayFilesMode);
            }

            switch (dataModel.Input.EcuTypeValue)
            {
                case EcuType.Single:
                    // The display files and instance are restored only when at least one file was
                    // stored. ECUEXsToCreate becomes a one-element array holding the stored
                    // instance, which is "" if none was saved.
                    if (LastEntry.Default.InputDisplayFiles != null && LastEntry.Default.InputDisplayFiles.Count > 0)
                    {
                        // Copy to normal array.
                        string[] lastEntryArray = new string[LastEntry.Default.InputDisplayFiles.Count];
                        LastEntry.Default.InputDisplayFiles.CopyTo(lastEntryArray, 0);

                        dataModel.Input.LastEntryDisplayInputFiles = lastEntryArray;

                        dataModel.Input.LastEntryEcuInstance = LastEntry.Default.InputEcuInstance;
                        dataModel.Input.ECUEXsToCreate = new string[] { LastEntry.Default.InputEcuInstance };
                    }
                    break;

                case EcuType.MultiEcu:
                    // This tests only for null, so the default "" passes and is copied into the
                    // model.
                    if (LastEntry.Default.InputMecuFile != null)
                    {
                        dataModel.Input.Mecu = LastEntry.Default.InputMecuFile;
                    }
                    break;

                case EcuType.MulitConfig:
                    if (LastEntry.Default.InputImcFile != null)
                    {
                        dataModel.Input.Imc = LastEntry.Default.InputImcFile;
                    }
                    break;

                default:
                    break;
            }

            // Additional
            dataModel.Additional.CreateStartmenuEntries = LastEntry.Default.CreateStartmenuEntries;
        }

        /// <summary>
        /// Persists the current values of LastEntry.Default; calls to TakeSnapshot and Upgrade
        /// change values only in memory until this runs.
        /// </summary>
        internal static void SaveSettings()
        {
            LastEntry.Default.Save();
        }

        internal static void Upgrade()
        {
            System.String rev = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            LastEntry.Default.Upgrade();
            LastEntry.Default.ApplicationVersion = rev;
        }

        /// <summary>
        /// Returns true as soon as any single stored value counts as present. Checks are ORed into
        /// result, so their order does not matter.
        /// </summary>
        internal static bool DoLastSettingsExist()
        {
            bool result = false;

            // Do they exist?
            DataModel.IDataModel dataModel = DataModel.Project.Instance;

            // Project Data
            if (!string.IsNullOrEmpty(LastEntry.Default.ProjectAuthor) ||
                !string.IsNullOrEmpty(LastEntry.Default.ProjectDescription) ||
                !string.IsNullOrEmpty(LastEntry.Default.ProjectName) ||
                !string.IsNullOrEmpty(LastEntry.Default.ProjectVersion))
            {
                result = true;
            }

            // Project Folder
            if (!string.IsNullOrEmpty(LastEntry.Default.ProjectFolder))
            {
                result = true;
            }

            // Folders
            if (!string.IsNullOrEmpty(LastEntry.Default.SIPFolder) ||
                !string.IsNullOrEmpty(LastEntry.Default.SIPCompiler) ||
                !string.IsNullOrEmpty(LastEntry.Default.SIPDerivative) ||
                !string.IsNullOrEmpty(LastEntry.Default.SIPPlatform))
            {
                result = true;
            }

            // Any one non-empty generated folder path is enough for the result to be true.
            if (!string.IsNullOrEmpty(LastEntry.Default.FolderECUC) ||
                !string.IsNullOrEmpty(LastEntry.Default.FolderGenData) ||
                !string.IsNullOrEmpty(LastEntry.Default.FolderLogs) ||
                !string.IsNullOrEmpty(LastEntry.Default.FolderSource) ||
                !string.IsNullOrEmpty(LastEntry.Default.FolderSrvComps))
            {
                result = true;
            }

            // Tools
            if (!string.IsNullOrEmpty(LastEntry.Default.ToolCfg) ||
                !string.IsNullOrEmpty(LastEntry.Default.ToolGeny))
            {
                result = true;
            }

            // References
            if (!string.IsNullOrEmpty(LastEntry.Default.RefDvWs))
            {
                result = true;
            }

            // Input Files
            if (!string.IsNullOrEmpty(LastEntry.Default.InputDisplayFilesMode))
            {
                // Enum.Parse throws ArgumentException for text that is not an EcuType member name.
                // For Single, presence means a non-empty display file list.
                EcuType dataModelNodeType = (EcuType) Enum.Parse(typeof(EcuType), LastEntry.Default.InputDisplayFilesMode);
                switch (dataModelNodeType)
                {
                    case EcuType.Single:
                        if (LastEntry.Default.InputDisplayFiles != null && LastEntry.Default.InputDisplayFiles.Count > 0)
                        {
                            result = true;
                        }
                        break;

                    case EcuType.MultiEcu:
                        // Only null counts as missing here. The default "" passes, so a MultiEcu
                        // or MulitConfig mode alone makes the result true.
                        if (LastEntry.Default.InputMecuFile != null)
                        {
                            result = true;
                        }
                        break;

                    case EcuType.MulitConfig:
                        if (LastEntry.Default.InputImcFile != null)
                        {
                            result = true;
                        }
                        break;

                    default:
                        break;
                }
            }

            return result;
        }
    }
}
