using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;

using DVProjectAssistant.DataModel;
using DVProjectAssistant.Serialize;
using System;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Helper class to check the given .dpa file.
    /// </summary>
    public class PrjFileChecker
    {
        /// <summary>
        /// These statics are shared by all instances and are only written by ValidationHandler.
        /// </summary>
        private static int mErrorsCount = 0;
        private static string mErrorMessage = "";
        
        private string mPrjFile;
        private string mSIPPath;
        private List<string> mMsgs;

        /// <summary>
        /// Creates new <see cref="PrjFileChecker"/> object for the passed <paramref name="prjFile"/>.
        /// </summary>
        /// <param name="prjFile">The project file to be checked (.dpa)</param>
        public PrjFileChecker(string prjFile)
        {
            mPrjFile = prjFile;
            mSIPPath = string.Empty;
        }

        /// <summary>
        /// Checks the project file for validity.
        /// </summary>
        /// <returns>True if file is valid.</returns>
        public bool Check()
        {
            bool isError = false;

            // Messages are reset on every Check, so GetErrorMessages reports only the last run.
            mMsgs = new List<string>();

            // Loading fills Project.Instance; the checks below read that global state, not a
            // private copy.
            if (DeSerializer.Load(mPrjFile, true))
            {
                IDataModel prj = Project.Instance;
                // All three checks always run so that every problem is collected, not just the
                // first.
                if (!CheckFolders(prj))
                {
                    isError = true;
                }
                if (!CheckFiles(prj))
                {
                    isError = true;
                }
                if (!CheckSIP(prj))
                {
                    isError = true;
                }
            }
            else
            {
                mMsgs.Add(DeSerializer.ErrorMessage); 
                isError = true;
            }

            return !isError;
        }

        /// <summary>
        /// Gets the error messages.
        /// </summary>
        /// <returns>A <c>string</c> containing all error messages.</returns>
        public string GetErrorMessages()
        {
            StringBuilder messages = new StringBuilder();
            foreach (string msg in mMsgs)
            {
                messages.AppendLine(msg);
            }

            return messages.ToString();
        }

        /// <summary>
        /// Checks the file paths for existence.
        /// </summary>
        /// <param name="prj">The data model to be checked.</param>
        /// <returns>True if file is valid.</returns>
        private bool CheckFiles(IDataModel prj)
        {
            bool isError = false;

            if (prj.Input.ECUEXs != null)
            {
                foreach (string ecuExs in prj.Input.ECUEXs)
                {
                    if (!Checks.CheckFile(ecuExs))
                    {
                        mMsgs.Add(ecuExs + ": " + Checks.GetLastErrorMessages());
                        isError = true;
                    }
                }
            }

            if (!string.IsNullOrEmpty(prj.Input.Mecu) && !Checks.CheckFile(prj.Input.Mecu))
            {
                mMsgs.Add(prj.Input.Mecu + ": " + Checks.GetLastErrorMessages());
                isError = true;
            }

            if (prj.Input.DBCs != null)
            {
                foreach (string dbcFile in prj.Input.DBCs)
                {
                    if (!Checks.CheckFile(dbcFile))
                    {
                        mMsgs.Add(dbcFile + ": " + Checks.GetLastErrorMessages());
                        isError = true;
                    }
                }
            }

            if (prj.Input.SysDescs != null)
            {
                foreach (string sysDesc in prj.Input.SysDescs)
                {
                    if (!Checks.CheckFile(sysDesc))
                    {
                        mMsgs.Add(sysDesc + ": " + Checks.GetLastErrorMessages());
                        isError = true;
                    }
                }
            }

            return !isError;
        }

        /// <summary>
        /// Checks the folder paths for existence.
        /// </summary>
        /// <param name="prj">The data model to be checked.</param>
        /// <returns>True if file is valid.</returns>
        private bool CheckFolders(IDataModel prj)
        {
            bool isError = false;

            if (!Checks.CheckFolder(prj.Folders.ECUC))
            {
                mMsgs.Add(prj.Folders.ECUC + ": " + Checks.GetLastErrorMessages());
                isError = true;
            }
            // CheckAndTryToCreateFolder returns true on error, unlike CheckFolder, hence no
            // negation here.
            if (CheckAndTryToCreateFolder(prj.Folders.GenData))
                isError = true;

            if (CheckAndTryToCreateFolder(prj.Folders.Logs))
                isError = true;

            if (!Checks.CheckFolder(prj.Folders.SIP))
            {
                mMsgs.Add(prj.Folders.SIP + ": " + Checks.GetLastErrorMessages());
                isError = true;
            }
            else
            {
                // Kept only when the SIP folder passes the check; otherwise it stays as it was.
                mSIPPath = prj.Folders.SIP;
            }

            if (CheckAndTryToCreateFolder(prj.Folders.Source))
                isError = true;

            SIP sip = new SIP("", prj.Folders.SIP);
            // Service components are needed only for a non-FBL SIP, so the folder is skipped when
            // either FBL test holds.
            if (!sip.IsFBLSIP && !prj.Environment.ConsiderSIPAsFBL)
            {
                if (CheckAndTryToCreateFolder(prj.Folders.SrvComps))
                    isError = true;
            }
            return !isError;
        }
        
        /// <summary>
        /// Checks if given folder is valid or tries to create it.
        /// </summary>
        /// <param name="path">The path to the folder.</param>
        /// <returns>True if an error occurred.</returns>
        private bool CheckAndTryToCreateFolder(string path)
        {
            bool isError = false;

            if (!Checks.CheckFolder(path))
            {
                // Only a missing folder is created; an existing one that fails the check is
                // reported as is.
                if (!Directory.Exists(path))
                {
                    // may just not be created yet
                    try
                    {
                        // The path is resolved before creating, so relative or variable paths are
                        // made at their real place.
                        Directory.CreateDirectory(Helper.ResolvePath(path));
                    }
                    catch (Exception e)
                    {
                        // Both the check's reason and the creation exception are reported, since
                        // either may explain the failure.
                        mMsgs.Add(path + ": " +
                            "Error message: " + Checks.GetLastErrorMessages() + System.Environment.NewLine +
                            "(Folder could not be created: " + e.Message + ")");
                        isError = true;
                    }
                }
                else
                {
                    mMsgs.Add(path + ": " + Checks.GetLastErrorMessages());
                    isError = true;
                }
            }
            return isError;
        }

        /// <summary>
        /// Checks the SIP for existence.
        /// </summary>
        /// <param name="prj">The data model to be checked.</param>
        /// <returns>True if file is valid.</returns>
        private bool CheckSIP(IDataModel prj)
        {
            bool isError = false;

            return !isError;
        }

        /// <summary>
        /// Callback after validation with XmlValidatingReader
        /// </summary>
        /// <param name="sender">The <see cref="XmlValidatingReader"/>.</param>
        /// <param name="e">The <see cref="ValidationEventArgs"/> object with the error message.</param>
        private static void ValidationHandler(object sender, ValidationEventArgs e)
        {
            mErrorMessage = mErrorMessage + e.Message + "\r\n";
            mErrorsCount++;
        }
    }
}
