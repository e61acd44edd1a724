using System.Collections.Generic;
using System.IO;

namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// The workflow log of one run: the steps and the tools' output lines, shown by the progress
    /// forms' Log button and saved to the project's Logs folder. The steps log from background
    /// workers, so every access is locked.
    /// </summary>
    public class Logger
    {
        private static readonly Logger mInstance = new Logger();

        private readonly List<string> mMessages = new List<string>();

        private Logger()
        {
        }

        public static Logger Instance
        {
            get { return mInstance; }
        }

        public void LogMessage(string message)
        {
            lock (mMessages)
            {
                mMessages.Add(message);
            }
        }

        /// <summary>
        /// The output of the MECU overlay updater that ran from the Input Files panel.
        /// </summary>
        public void SetUpdateMecuMessage(List<string> messages)
        {
            LogMessage(DVProjectAssistant.LogMessages.LOG_CRT_UPDATE_MECU);
            AddMessages(messages);
        }

        /// <summary>
        /// The output of the legacy file converter that ran from the Input Files panel.
        /// </summary>
        public void SetDBCConverterMessages(List<string> messages)
        {
            LogMessage(DVProjectAssistant.LogMessages.LOG_CRT_DBC_TO_SYSDESC);
            AddMessages(messages);
        }

        public string[] GetMessages()
        {
            lock (mMessages)
            {
                return mMessages.ToArray();
            }
        }

        public void ResetMessages()
        {
            lock (mMessages)
            {
                mMessages.Clear();
            }
        }

        /// <summary>
        /// Writes the log, creating its folder; an existing file is replaced.
        /// </summary>
        public void Save(string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
            {
                Directory.CreateDirectory(dir);
            }
            File.WriteAllLines(path, GetMessages());
        }

        private void AddMessages(List<string> messages)
        {
            if (messages != null)
            {
                lock (mMessages)
                {
                    mMessages.AddRange(messages);
                }
            }
        }
    }
}
