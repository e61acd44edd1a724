/*
 * Keeps a second process from opening the same project. A named mutex built from the assembly
 * name, a resource GUID and the project's full path shows whether another instance already holds
 * that project. If one does, the open windows are enumerated, and the one whose title equals the
 * expected main-window title for that project is restored and brought to the front. The mutex
 * stays in a static field until Free closes it.
 */
using System;
using System.Text;
using System.Threading;
using System.IO;
using System.Runtime.InteropServices;
using System.Reflection;

namespace DVProjectAssistant.Misc
{
    internal static class SingleInstanceCheck
    {
        public delegate bool EnumWindowsProcDel(IntPtr hWnd, int lParam);
        /// <summary>
        /// Expected window title, set by FindWindow just before enumeration and compared by the
        /// callback.
        /// </summary>
        private static string mWindowText = string.Empty;
        private static Mutex mDVPAMutex;
        /// <summary>
        /// Returns false on the first title that matches case-insensitively, which stops the
        /// enumeration; titles longer than 1024 characters are cut off and cannot match.
        /// </summary>
        private static bool EnumWindowsProc(IntPtr hWnd, int lParam)
        {
            System.Text.StringBuilder strbTitle = new StringBuilder(1024);
            NativeMethods.GetWindowText(hWnd, strbTitle, 1024);
            string strTitle = strbTitle.ToString();
            
            if (mWindowText.ToLower().Equals(strTitle.ToLower()))
            {
                int processID = 0;
                NativeMethods.GetWindowThreadProcessId(hWnd, ref processID);
                // 1 is SW_SHOWNORMAL, which restores a minimized window.
                NativeMethods.ShowWindowAsync(hWnd, 1); //show SW_NORMAL
                NativeMethods.SetForegroundWindow(hWnd);

                return false;
            }
            return true;
        }

        internal static class NativeMethods
        {
            public const int SW_SHOWNORMAL = 1;

            [DllImport("user32.dll")]
            public static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
            [DllImport("user32.dll")]
            public static extern bool SetForegroundWindow(IntPtr hWnd);
            [DllImport("user32.dll")]
            public static extern bool EnumWindows(EnumWindowsProcDel lpEnumFunc, int lParam);
            [DllImport("user32.dll")]
            public static extern int GetWindowThreadProcessId(IntPtr hWnd, ref int lpdwProcessId);
            [DllImport("user32.dll")]
            public static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);
            [DllImport("user32.dll")]
            public static extern bool EnumDesktopWindows(IntPtr hDesktop, EnumWindowsProcDel lpEnumCallbackFunction, IntPtr lParam);
        }

        /// <summary>
        /// True when no project path is given or this process created the mutex; otherwise it
        /// activates the other instance's window and returns false.
        /// </summary>
        public static bool IsOnlyProcess(ArgumentsInterpreter argsIpret)
        {  
            if (!CheckIfMutexExists(argsIpret))
                return true;

            FindWindow(argsIpret);
            return false;
        }

        private static void FindWindow(ArgumentsInterpreter argsIpret)
        {
            // The title is the resource text, " - ", and the full project path.
            mWindowText = DVProjectAssistant.Properties.Resources.WINDOW_TITLE + " - " + System.IO.Path.GetFullPath(argsIpret.PathProjectFile);

            SingleInstanceCheck.EnumWindowsProcDel lpVideoCallBack = new EnumWindowsProcDel(EnumWindowsProc);
            // instead of using the desktop or device context handles to determine if there's another instance we search for the proper window name in whole window list
            SingleInstanceCheck.NativeMethods.EnumDesktopWindows(System.IntPtr.Zero, lpVideoCallBack, System.IntPtr.Zero);

            //windows reference sources:
            //http://msdn.microsoft.com/en-us/library/ms924500.aspx
            //http://msdn.microsoft.com/en-us/library/ms684253.aspx
            //http://msdn.microsoft.com/en-us/library/ms686867.aspx
            //http://msdn.microsoft.com/en-us/library/ms644540.aspx
            //http://msdn.microsoft.com/en-us/library/ms633494.aspx
            //http://msdn.microsoft.com/en-us/library/ms644546.aspx
            //http://msdn.microsoft.com/en-us/library/ms644936.aspx
            //http://msdn.microsoft.com/en-us/library/ms633505.aspx
        }
        private static bool CheckIfMutexExists(ArgumentsInterpreter argsIpret)
        {
            //get path to current .dpa file
            if (!string.IsNullOrEmpty(argsIpret.PathProjectFile))
            {
                string fullPath = System.IO.Path.GetFullPath(argsIpret.PathProjectFile);

                //explicitly fix path to less specific remove "\\\\" and replace with "_"
                fullPath = fullPath.Replace(System.IO.Path.DirectorySeparatorChar, '_');

                string mutexName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + DVProjectAssistant.Properties.Resources.SIA_UPDATE_GUID + "_" + fullPath;

                // make name case insensitive
                mutexName = mutexName.ToUpper();

                bool createdNew;
                // createdNew is false when another process already created a mutex with this name,
                // which signals a running instance.
                mDVPAMutex = new Mutex(true, mutexName, out createdNew);
                return !createdNew;
            }
            return false;
        }

        /// <summary>
        /// Closes the handle kept since CheckIfMutexExists; errors are ignored, and nothing happens
        /// if no mutex was created.
        /// </summary>
        public static void Free()
        {
            try
            {
                if (mDVPAMutex != null)
                {
                    mDVPAMutex.Close();
                }
            }
            catch
            { }
        }
    }
}
