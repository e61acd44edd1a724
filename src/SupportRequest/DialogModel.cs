namespace DVProjectAssistant.SupportRequest
{
    /// <summary>
    /// Plain data for the support-request dialog: contact fields, one flag per category to package,
    /// and the output path.
    /// </summary>
    public class DialogModel
    {
        //user info
        public string UserFirstName;
        public string UserLastName;
        public string UserEMail;

        //do we want to package any or all of these...?
        public bool HWInfo;
        public bool ToolVersionInfo;
        public bool SIPInfo;
        public bool ECUCFiles;
        public bool DvWs;
        public bool InputFiles;
        public bool GeneratedFiles;
        public bool LogFiles;

        public string TargetPath;
    }
}
