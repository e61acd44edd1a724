namespace DVProjectAssistant.SupportRequest.RequestModel
{
    /// <summary>
    /// A file a tool depends on, such as its .config beside it: name and path.
    /// </summary>
    class DependendFile
    {
        string mName;
        string mPath;

        public DependendFile(string name)
        {
            mName = name;
        }

        public string Name
        {
            get { return mName; }
        }

        public string Path
        {
            get { return mPath; }
            set { mPath = value; }
        }

        public override string ToString()
        {
            return "Name: " + mName + " Path: " + mPath;
        }
    }
}
