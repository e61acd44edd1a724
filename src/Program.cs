/*
 * Program entry point: it turns the command line into an ArgumentsInterpreter and runs the action
 * its flags select. Unparsable arguments, arguments with errors or a help request end in the usage
 * message box. Otherwise the registry entries are checked first, then the create, update, edit,
 * support-request or mini-app branch runs, and after that COM registration or unregistration if
 * requested. Update and edit lock the project file through ProjectFileHandler while loading and
 * showing the settings dialog, and release it in finally. Exceptions caught in the branches are
 * written to a log file and shown in a message box.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using DVProjectAssistant.Misc;
using DVProjectAssistant.Misc.LastEntry;
using DVProjectAssistant.Properties;
using Resources = DVProjectAssistant.Properties.Resources;

using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;
using System.Text;
using System.Collections;
using DVProjectAssistant.SupportRequest;
using DVProjectAssistant.Forms;
using DVProjectAssistant.MiniAppLinks;
using DVProjectAssistant.EcucLocking;
using DVProjectAssistant.DataModel;


namespace DVProjectAssistant
{
    static class Program
    {
       
      
      /// <summary>
      /// Windows Forms dialogs and COM interop need a single-threaded apartment on the main thread.
      /// </summary>
      [STAThread]
        internal static void Main(string[] args)
        {



            Application.EnableVisualStyles();

            Arguments cmdArgs = null;
            ArgumentsInterpreter interpreter = null;
            // If parsing or interpretation throws, interpreter stays null and the mode dispatch
            // below is skipped.
            try
            {
                cmdArgs = new Arguments(args);
                interpreter = new ArgumentsInterpreter(cmdArgs);
            }
            catch 
            {
                ShowUsage();
            }

            if (interpreter != null && !interpreter.ContainsError && !interpreter.HelpRequest)
            {
                // The registry check is skipped for register and unregister runs.
                if (!interpreter.RegisterCOM && !interpreter.UnregisterCOM)
                { 
                    // Returns one line per incorrect registry entry, or an empty string when all
                    // entries are correct.
                    string s = CheckRegistryEntries();
                    if (!string.IsNullOrEmpty(s))
                    {
                        StringBuilder sb = new StringBuilder();
                        sb.AppendLine("DaVinci Project Assistant registry information is not correct:");
                        sb.AppendLine();
                        sb.AppendLine(s);
                        sb.AppendLine("Please start RegisterDPA.exe from the DaVinci Project Assistant directory ");
                        sb.AppendLine("'" + System.IO.Path.GetDirectoryName(Application.ExecutablePath) + "' to correct the registry information.");
                        sb.AppendLine("Exit DaVinci Project Assistant now?");
                        // The default button is No, so pressing Enter continues. Yes returns
                        // before any mode runs and skips SingleInstanceCheck.Free at the end.
                        DialogResult res = MessageBox.Show(sb.ToString(), "DaVinci Project Assistant", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button2);
                        if (res == DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }       

                FrmPrjSettings frmMain = null;
                // Create mode runs for an explicit new-project request and for an empty command
                // line. The form first loads the defaults XML from resources.
                if (interpreter.NewProject || interpreter.IsEmpty)
                {
                    try
                    {
                        frmMain = new FrmPrjSettings();
                        frmMain.OpMode = OperationMode.Create;
                        frmMain.LoadProjectXml(Resources.Defaults, true);
                        // The entries saved when a new project was cancelled are offered again.
                        LastEntrySettingsHandler.Upgrade();
                        // The dialog's Handling choice decides what happens: Use restores the
                        // saved entries, Clear deletes them, and any other choice leaves them
                        // untouched.
                        if (LastEntrySettingsHandler.DoLastSettingsExist())
                        {
                            FrmLastEntryDialog lastEntryDialog = new FrmLastEntryDialog();
                            lastEntryDialog.ShowDialog();
                            if (lastEntryDialog.Handling == FrmLastEntryDialog.LastEntrySettingHandling.Use)
                                LastEntrySettingsHandler.RestoreLastEntrySettings();
                            else if (lastEntryDialog.Handling == FrmLastEntryDialog.LastEntrySettingHandling.Clear)
                                LastEntrySettingsHandler.ClearSettings();
                        }
                        // Only when arguments were given: PreInit runs first, then
                        // SetArgsToProject writes the arguments into the project, and its integer
                        // result sets the form's lock mode.
                        if (!interpreter.IsEmpty)
                        {
                            frmMain.PreInit();
                            int res = SetArgsToProject.SetProject(interpreter);
                            frmMain.SetLockMode(res);
                        }
                        // Blocks until the user closes the settings form.
                        frmMain.ShowDialog();
                    }
                    catch (Exception ex)
                    {
                        showErrorDialog(ex);
                    }
                }
                else if (interpreter.UpdateProject)
                {
                    try
                    {
                        // A false result means Main ends here. Exceptions from the check are
                        // swallowed, so the update continues as if this were the only process.
                        if (!SingleInstanceCheck.IsOnlyProcess(interpreter))
                            return;
                    }
                    catch { }

                    // The first lock shows early whether the file can be locked at all. On failure
                    // the message includes ProjectFileHandler.ErrorMessage and Main returns.
                    if (!ProjectFileHandler.LockFile(interpreter.PathProjectFile))
                    {
                        showLockingErrorDialog();
                        return;
                    }

                    try
                    {
                        frmMain = new FrmPrjSettings();
                        frmMain.OpMode = OperationMode.Update;

                        // The lock is released before LoadProjectFile and taken again after a
                        // successful load.
                        ProjectFileHandler.UnLockFile();

                        // If loading fails, no dialog is shown and finally still runs UnLockFile.
                        if (frmMain.LoadProjectFile(interpreter.PathProjectFile, false))
                        {
                            if (!ProjectFileHandler.LockFile(interpreter.PathProjectFile))
                            {
                                // Double locking check since by loading the project file the file can be locked by tracking client
                                showLockingErrorDialog();
                                // A failed LockFile has already cleared the stream, so UnLockFile
                                // in finally does nothing.
                                return;
                            }

                            // Check if Project is ECU-C Lockable
                            if (EcucLockingHelper.IsEcuCLockable())
                            {
                                // Set File Name/Path as DvPA Title
                                frmMain.Text = frmMain.Text + " - " + System.IO.Path.GetFullPath(interpreter.PathProjectFile);
                                // The project file stays locked for the whole time this modal
                                // dialog is open.
                                frmMain.ShowDialog();
                            }
                            else
                            {
                                // Returning from inside try still runs finally, so the file is
                                // unlocked on this path too.
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        showErrorDialog(ex);
                    }
                    finally
                    {
                        // Runs on every exit from the try block, including returns and caught
                        // exceptions, so the lock never outlives this branch.
                        ProjectFileHandler.UnLockFile();
                    }
                
                }
                else  if (interpreter.EditProject)
                {
                    try
                    {
                        if (!SingleInstanceCheck.IsOnlyProcess(interpreter))
                            return;
                    }
                    catch { }

                    if (!ProjectFileHandler.LockFile(interpreter.PathProjectFile))
                    {
                        showLockingErrorDialog();
                        return;
                    }

                    try
                    {
                        frmMain = new FrmPrjSettings();
                        frmMain.OpMode = OperationMode.Edit;

                        ProjectFileHandler.UnLockFile();

                        if (frmMain.LoadProjectFile(interpreter.PathProjectFile, false))
                        {
                            if (!ProjectFileHandler.LockFile(interpreter.PathProjectFile))
                            {
                                // Double locking check since by loading the project file the file can be locked by tracking client
                                showLockingErrorDialog();
                                return;
                            }     

                            // Check if Project is ECU-C Lockable
                            if (EcucLockingHelper.IsEcuCLockable())
                            {
                                // Set File Name/Path as DvPA Title
                                frmMain.Text = frmMain.Text + " - " + System.IO.Path.GetFullPath(interpreter.PathProjectFile);
                                frmMain.ShowDialog();
                            }
                            else
                            {
                                return;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        showErrorDialog(ex);
                    }
                    finally
                    {
                        ProjectFileHandler.UnLockFile();
                    }
                }
                else if (interpreter.SupportRequest)
                {
                    try
                    {
                        // A support request needs an existing project file; otherwise the usage
                        // box is shown.
                        if (File.Exists(interpreter.PathProjectFile))
                        {
                            FrmRequestPackage requestPackage = new FrmRequestPackage( interpreter.PathProjectFile);
                            requestPackage.ShowDialog();
                        }
                        else
                        {
                            ShowUsage();
                        }
                    }
                    catch (Exception ex)
                    {
                        showErrorDialog(ex);
                    }
                }
                else if (interpreter.LaunchMiniApp)
                {  
                    try
                    {
                        FrmMiniAppLinks miniAppLinks = new FrmMiniAppLinks();
                        // The mini-app dialog opens only if the project file loads. This branch
                        // takes no lock and makes no single-instance check.
                        if (miniAppLinks.LoadProjectFile(interpreter.PathProjectFile))
                        {
                            miniAppLinks.ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        showErrorDialog(ex);
                    }
                }

                // This check and the unregister check below are separate if statements, not part
                // of the else-if chain. They run after whichever mode branch ran, and if both
                // flags are set, registration happens first.
                if (interpreter.RegisterCOM)
                {
                    try
                    {
                        // Deletes registry subkeys for versions higher than the running assembly
                        // before it registers itself.
                        RemoveHigherVersionFromRegistry();
                        Assembly executingAssembly = Assembly.GetExecutingAssembly();
                        RegistrationServices regasm = new RegistrationServices();
                        // SetCodeBase writes the assembly's file location into the COM
                        // registration.
                        regasm.RegisterAssembly(executingAssembly, AssemblyRegistrationFlags.SetCodeBase);

                        // After COM registration, the application, its icon and the file-extension
                        // association are written in that order.
                        FileExtension extensionRegistry = new FileExtension();
                        extensionRegistry.RegisterAppl();
                        extensionRegistry.RegisterIcon();
                        extensionRegistry.RegisterApplForExtension();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error registering", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }

                if (interpreter.UnregisterCOM)
                {
                    try
                    {
                        Assembly executingAssembly = Assembly.GetExecutingAssembly();
                        RegistrationServices regasm = new RegistrationServices();
                        // Only the COM registration is removed; the file-extension entries written
                        // during registration are left in place.
                        regasm.UnregisterAssembly(executingAssembly);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error unregistering", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                

            }
            else
            {
                // show usage as default
                ShowUsage();
            }

            // Only reached when Main does not return earlier.
            SingleInstanceCheck.Free();
        }

        /// <summary>
        /// Collects the FileExtension constant name of each entry that fails its check, one per
        /// line. If only the icon is wrong, the result is FileExtension.ICON followed by a newline.
        /// </summary>
        private static string CheckRegistryEntries()
        {
            StringBuilder sb = new StringBuilder();
            FileExtension fe = new FileExtension();

            if (!fe.ApplCorrect())
            {
                sb.AppendLine(FileExtension.APPL);
            }

            if (!fe.IconCorrect())
            {
                sb.AppendLine(FileExtension.ICON);
            }

            if (!fe.ApplForExtensionCorrect())
            {
                sb.AppendLine(FileExtension.APPL_EXTENSION);
            }
            return sb.ToString();
        }

        private static void ShowUsage()
        {
            string title = string.Empty;
            Assembly assm = Assembly.GetExecutingAssembly();
            AssemblyName assmName = new AssemblyName(assm.FullName);
            // The title has the form "<assembly name>, Version: <major.minor.build.revision>".
            title = assmName.Name + ", Version: " + assmName.Version;
            MessageBox.Show(Resources.Usage, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private static void RemoveHigherVersionFromRegistry()
        {
            // Get the registry version of the assembly
            System.Version curVersion = Assembly.GetExecutingAssembly().GetName().Version;
            // If the key is missing, OpenSubKey returns null and nothing is deleted.
            RegistryKey mySub = Registry.ClassesRoot.OpenSubKey(Resources.REG_PATH_PA_INPROCSERVER);

            if (mySub != null)
            {
                string[] names = mySub.GetSubKeyNames();
                System.Version checkVersion;

                foreach (string name in names)
                {
                    checkVersion = null;
                    try
                    {
                        // Names that are not version strings make the constructor throw; the empty
                        // catch leaves checkVersion null so the name is skipped.
                        checkVersion = new System.Version(name);
                    }
                    catch { };

                    if (checkVersion != null && ( checkVersion > curVersion))
                    {
                        // delete higher version
                        Registry.ClassesRoot.DeleteSubKeyTree(Resources.REG_PATH_PA_INPROCSERVER + "\\" + name);
                    }
                }
            }

            return;
        }


        /// <summary>
        /// Writes the log first and ignores any failure there, so the message box is always shown.
        /// </summary>
        private static void showErrorDialog(Exception ex)
        {
            // Create log file in the DataRepPath
            try
            {
                createErrorLogFile(ex);
            }
            catch { }

            showMessageInErrorDialog(ex.Message);
        }


        private static void showLockingErrorDialog()
        {
            // ErrorMessage holds the exception text from the most recent failed LockFile.
            showMessageInErrorDialog("Project file couldn't be locked. Reason: " +  ProjectFileHandler.ErrorMessage);
        }

        private static void showMessageInErrorDialog(string message)
        {
            System.Windows.Forms.MessageBox.Show(message, Resources.CAPTION_ERROR_DIALOG);
        }


        /// <summary>
        /// Writes an exception report and returns the log file path, or null when no directory
        /// could be found. The project's Logs folder is tried first, resolved through
        /// Helper.ResolvePath; without a project, a DvPA_Error_Logs folder under TEMP is used.
        /// CreateSubdirectory also succeeds when that folder already exists. If the project
        /// directory is found but cannot be written, the exception is caught and no log is written,
        /// with no fallback to TEMP.
        /// </summary>
        private static string createErrorLogFile(Exception ex)
        {
            string logFileDir = null;
            string logFileName = null;

            // Try to get the logs directory of the project
            if (Project.Instance != null && Project.Instance.Folders != null)
            {
                logFileDir = Project.Instance.Folders.Logs;
                logFileDir = Helper.ResolvePath(logFileDir);
                logFileName = "DvPA_Error_Log_" + Helper.GetTimeStamp() + ".log";
            }

            if (string.IsNullOrEmpty(logFileDir))
            {
                // We're not able to determine the logs directory, so let's put the file to the systems TEMP directory

                try
                {
                    string tempDir = System.IO.Path.GetTempPath();
                    System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(tempDir);

                    // Create subdirectory if it does not already exist
                    System.IO.DirectoryInfo nDir = di.CreateSubdirectory("DvPA_Error_Logs");

                    logFileDir = nDir.FullName;

                    logFileName = "DvPA_Error_Log_" + Helper.GetTimeStamp() + ".log";
                }
                catch { }
            }

            // Only create a logfile if we are able to determine a location
            try
            {
                if (!string.IsNullOrEmpty(logFileDir))
                {
                    // From here on, logFileDir holds the full file path, and that path is what the
                    // method returns.
                    logFileDir = logFileDir + System.IO.Path.DirectorySeparatorChar + logFileName;
                        

                    // Opens in append mode, so a file with the same timestamp name gets another
                    // block added instead of being replaced.
                    using (System.IO.StreamWriter fsLog = new System.IO.StreamWriter(logFileDir, true))
                    {
                        fsLog.WriteLine();
                        fsLog.WriteLine();
                        fsLog.WriteLine("############################### Exception Log ###############################");

                        fsLog.WriteLine();
                        fsLog.WriteLine(string.Concat(ex.GetType(), ": ", ex.Message));
                        fsLog.WriteLine(ex.StackTrace);

                        
                        fsLog.WriteLine();
                        // Each Data entry is written as one key and value line. Inner exceptions
                        // are not written.
                        if (ex.Data != null && ex.Data.Count > 0)
                        {
                            fsLog.WriteLine("  Extra details:");
                            foreach (DictionaryEntry entry in ex.Data)
                            {
                                fsLog.WriteLine(String.Concat("    The key is '", entry.Key, "' and the value is: ", entry.Value));
                            }
                        }
                    }
                }
            }
            catch { }

            return logFileDir;
        }
    }

}
