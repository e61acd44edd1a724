/*
 * Searches a root folder and its subfolders for an update executable, then records its path, its
 * file version and whether that version is at least 1.2.0. All work happens once in the
 * constructor through Initialize, and the properties only report the results. An exception during
 * the search or the version read is swallowed and leaves whatever was set so far.
 */
using System.IO;

namespace DVProjectAssistant.ExtTools
{
    public class ToolUpdateGen
    {        
        private string mPath;
        private string mToolPath;
        private bool mIsAvailable;
        /// <summary>
        /// True when the found tool's version is at least the minimum.
        /// </summary>
        private bool mReqMinVersion;

        private string mToolVersion;

        private const int mMinMajor = 1;
        private const int mMinMinor = 2;
        private const int mMinBuild = 0;
        private const string mMinVersion = "1.2.0";

        public ToolUpdateGen(string rootPath)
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

        private void Initialize()
        {
            //determine and set members

            try
            {
                if (Directory.Exists(mPath))
                {
                    // With several matches only the first returned path is used; a missing root
                    // folder leaves everything false and null.
                    string[] files = Directory.GetFiles(mPath, Resources.UPDATE_EXE, SearchOption.AllDirectories);
                    if (files != null && files.Length > 0)
                    {
                        //return value
                        mToolPath = files[0];
                        mIsAvailable = true;

                        //get version of tool in order to determine whether we should warn at least
                        System.Diagnostics.FileVersionInfo verInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(mToolPath);

                        // Compares part by part: major above 1, or 1 with minor above 2, or 1.2
                        // with build at least 0. Example: 1.2.0 and 2.0.0 give true, while 1.1.9
                        // gives false.
                        if(verInfo.FileMajorPart > mMinMajor) mReqMinVersion = true;
                        else if(verInfo.FileMajorPart == mMinMajor && verInfo.FileMinorPart > mMinMinor) mReqMinVersion = true;
                        else if (verInfo.FileMajorPart == mMinMajor && verInfo.FileMinorPart == mMinMinor && verInfo.FileBuildPart >= mMinBuild) mReqMinVersion = true;
                        
                        mToolVersion = verInfo.FileVersion;
                    }
                }
            }
            catch
            { }
        }        
    }
}
