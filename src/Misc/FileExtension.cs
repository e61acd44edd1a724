/*
 * Associates the .dpa file extension with this executable through the Windows registry under
 * HKEY_CLASSES_ROOT. The extension key names a program identifier, whose open command and default
 * icon both point at the running executable. Each Correct method compares a key's default value
 * with the expected string, and the matching Register method writes that string.
 */
using Microsoft.Win32;
using System;

namespace DVProjectAssistant.Misc
{
    class FileExtension
    {
        internal static string APPL = @"HKEY_CLASSES_ROOT\Fabrikam.DVPA\shell\open\command";
        /// <summary>
        /// The shell replaces %1 with the opened file's path, so the file reaches the application
        /// through the -p argument.
        /// </summary>
        internal static string APPL_VALUE = "\"" + System.Windows.Forms.Application.ExecutablePath + "\" -a -p \"%1\"";
        internal static string ICON = @"HKEY_CLASSES_ROOT\Fabrikam.DVPA\DefaultIcon";
        /// <summary>
        /// The ",0" suffix selects the first icon resource inside the executable.
        /// </summary>
        internal static string ICON_VALUE = System.Windows.Forms.Application.ExecutablePath + ",0";
        internal static string APPL_EXTENSION = @"HKEY_CLASSES_ROOT\.dpa";
        internal static string APPL_EXTENSION_VALUE = "Fabrikam.DVPA";

        internal bool ApplCorrect()
        {
            // Registry.GetValue returns null when the key is missing, so the null check makes a
            // missing key count as incorrect.
            return Registry.GetValue(APPL, null, null) != null && Registry.GetValue(APPL, null, null).Equals(APPL_VALUE);
        }
        internal void RegisterAppl()
        {
            Registry.SetValue(APPL, null, APPL_VALUE);
        }
        internal bool IconCorrect()
        {
            return Registry.GetValue(ICON, null, null) != null && Registry.GetValue(ICON, null, null).Equals(ICON_VALUE);
        }
        internal void RegisterIcon()
        {
            Registry.SetValue(ICON, null, ICON_VALUE);
        }
        internal bool ApplForExtensionCorrect()
        {
            return Registry.GetValue(APPL_EXTENSION, null, null) != null && Registry.GetValue(APPL_EXTENSION, null, null).Equals(APPL_EXTENSION_VALUE);
        }
        internal void RegisterApplForExtension()
        {
            Registry.SetValue(APPL_EXTENSION, null, APPL_EXTENSION_VALUE);
        }
    }
}
