/*
 * Returns Start menu folder paths: the all-users folder comes from the shell32
 * SHGetSpecialFolderPath call, and the current user's folder comes from Environment.GetFolderPath.
 */
using System;
using System.Text;

namespace DVProjectAssistant.Misc
{
    class StartmenuEntryHelper
    {
        public static String GetAllUsersStartmenuPath()
        {
            // A capacity of 260 (MAX_PATH) gives the native call room to write a full path.
            StringBuilder sb = new StringBuilder(260);
            // Passing false for fCreate means the folder is not created if it is missing.
            NativeMethods.SHGetSpecialFolderPath(IntPtr.Zero, sb, NativeMethods.CSIDL_COMMON_STARTMENU, false);
            return sb.ToString();
        }

        public static String GetCurrentUsersStartmenuPath()
        {
            // SpecialFolder.Programs is the Programs folder inside the current user's Start menu.
            return Environment.GetFolderPath(Environment.SpecialFolder.Programs);
        }

        /// <summary>
        /// Native methods that are used to retrieve informations
        /// </summary>
        internal static class NativeMethods
        {
            /// <summary>
            /// DLLImport of native function SHGetSpecialFolderPath.
            /// </summary>
            [System.Runtime.InteropServices.
            DllImport("shell32.dll")]
            public static extern bool SHGetSpecialFolderPath(
                IntPtr hwndOwner,
                [System.Runtime.InteropServices.Out] StringBuilder lpszPath,
                int nFolder,
                bool fCreate);

            /// <summary>
            /// The shell folder id passed as nFolder by GetAllUsersStartmenuPath.
            /// </summary>
            public const int CSIDL_COMMON_STARTMENU = 0x0017;

        }
    }
}
