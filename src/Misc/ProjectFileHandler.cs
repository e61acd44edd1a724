using System;
using System.IO;


namespace DVProjectAssistant.Misc
{
    /// <summary>
    /// Holds at most one exclusive lock at a time through a single static stream; a second LockFile
    /// call replaces the stream without closing the earlier one.
    /// </summary>
    public static class ProjectFileHandler
    {
        private static FileStream fsPrjFile = null;
        private static String errorMessage;

        public static String ErrorMessage
        {
            get { return errorMessage; }
        }

        /// <summary>
        /// Locks the given project file exclusively for this process.
        /// </summary>
        /// <returns>True if locking has been successful</returns>
        public static bool LockFile(string path)
        {
            // Try to lock file exclusively
            try
            {
                // Append mode opens for writing and creates the file if it does not exist; the
                // default share mode refuses writers and, for writing, readers in other processes.
                fsPrjFile = new FileStream(path, FileMode.Append);
                // Length is 0 for an empty or newly created file, so the byte-range lock then
                // covers nothing.
                fsPrjFile.Lock(0, fsPrjFile.Length);
            }
            catch (Exception ex)
            {
                // The reason is kept for the locking error dialog; it is overwritten on each
                // failure and never cleared.
                errorMessage = ex.Message;
                if (fsPrjFile != null)
                {
                    fsPrjFile.Close();
                }
                fsPrjFile = null;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Unlocks the currently locked project file and releases it.
        /// </summary>
        public static void UnLockFile()
        {
            // Release the lock
            if (fsPrjFile != null)
            {
                // The unlock range must match the one given to Lock, which holds as long as
                // nothing has been written through this stream.
                fsPrjFile.Unlock(0, fsPrjFile.Length);

                // Free resources
                fsPrjFile.Close();
                fsPrjFile = null;
            }
        }
    }
}
