/*
 * Holds system facts for a support request in settable properties and renders them as labelled
 * text lines. Callers set the properties first, then call ToString, which walks both string arrays
 * and the DLL list. So the arrays must be assigned before ToString runs; the DLL list starts empty
 * and may stay that way.
 */
using System.Text;
using System.Collections.Generic;

namespace DVProjectAssistant.SupportRequest.RequestModel
{
    /// <summary>
    /// This class contains general information about the project.
    /// </summary>
    class General
    {
        private string mOS;
        private string mSystemLanguage;
        private string mTime;
        private string[] mInstalledNetFrameworks;
        private string[] mProcessors;
        private string mMemory;
        private string mPAVersion;
        /// <summary>
        /// Starts as an empty list so ToString can loop over it without a prior set; a null
        /// assigned through the setter would make that loop throw.
        /// </summary>
        private List<DLL> mMSXmlDLLs = new List<DLL>();
	
        public string OS
        {
            get { return mOS; }
            set { mOS = value; }
        }

        public string SystemLanguage
        {
            get { return mSystemLanguage; }
            set { mSystemLanguage = value; }
        }

        public string Time
        {
            get { return mTime; }
            set { mTime = value; }
        }

        public string[] InstalledNetFrameworks
        {
            get { return mInstalledNetFrameworks; }
            set { mInstalledNetFrameworks = value; }
        }

        public string[] Processors
        {
            get { return mProcessors; }
            set { mProcessors = value; }
        }

        public string Memory
        {
            get { return mMemory; }
            set { mMemory = value; }
        }

        public List<DLL> MSXmlDLLs
        {
            get { return mMSXmlDLLs; }
            set { mMSXmlDLLs = value; }
        }

        public string PAVersion
        {
            get { return mPAVersion; }
            set { mPAVersion = value; }
        }

        

        /// <summary>
        /// Return a String
        /// </summary>
        /// <returns></returns>
        public override string ToString()
	    {
            StringBuilder retVal = new StringBuilder();

            retVal.AppendLine("OS: " + mOS);
            retVal.AppendLine("SystemLanguage: " + mSystemLanguage);
            retVal.AppendLine("Time: " + mTime);

            string networks = string.Empty;
            // Throws if InstalledNetFrameworks was never set, since the array field starts null.
            // Each entry is followed by one space, so {"2.0","4.0"} gives "2.0 4.0 " with a
            // trailing blank.
            foreach (string net in mInstalledNetFrameworks)
            {
                networks = networks + net + " ";
            }

            retVal.AppendLine(".Net Frameworks: " + networks);

            string procs = string.Empty;
            foreach(string proc in mProcessors)
            {
                procs = procs + proc + " ";
            }
            retVal.AppendLine("Processor(s): " + procs);
            retVal.AppendLine("Memory: " + mMemory);

            // add the msxml dlls
            string msxmls = string.Empty;
            foreach (DLL msxml in mMSXmlDLLs)
            {
                // Unlike the arrays, each DLL goes on its own line, so a non-empty list ends with
                // a newline and AppendLine then adds a blank line; an empty list leaves just
                // "MSXML: ".
                msxmls = msxmls + "Name: " + msxml.Name + " Version: " + msxml.Version + System.Environment.NewLine;
            }

            retVal.AppendLine("MSXML: " + msxmls);

            retVal.AppendLine("PA Version: " + mPAVersion);

            return retVal.ToString();
	    }
    }
}
