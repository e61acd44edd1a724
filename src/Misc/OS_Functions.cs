/*
 * Reports whether the operating system is 64-bit, through Environment.Is64BitOperatingSystem.
 */
using System;

namespace DVProjectAssistant.Misc
{
    public static class OS_Functions
    {
        public static bool Is64BitOperatingSystem()
        {
            return Environment.Is64BitOperatingSystem;
        }
    }
}
