/*
 * Holds one library's name, fixed at construction, plus a version and path set later, and formats
 * all three as one line.
 */
namespace DVProjectAssistant.SupportRequest.RequestModel
{
    class DLL
    {
        string mName;
        string mVersion;
        string mPath;

        public DLL(string name)
        {
            mName = name;
        }
        public string Name
        {
            get { return mName; }
        }
        public string Version
        {
            get { return mVersion; }
            set { mVersion = value; }
        }
        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public override string ToString()
        {
            // Unset fields concatenate as empty text, so new DLL("a") prints "Name: a Version:
            // Path: ".
            return "Name: " + mName + " Version: " + mVersion + " Path: " + mPath;
        }
    }
}
