/*
 * Reads processor and memory details from WMI and returns them as display strings.
 */
using System.Collections.Generic;
using System.Management; // Needs WMI access to installed Windows operation system

namespace DVProjectAssistant.SupportRequest
{
    class Hardware
    {
        public List<string> GetProcessor()
        {

           List<string> processors = new List<string>();
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
            ManagementObjectCollection objCollection = searcher.Get();

            foreach (ManagementObject managementObj in objCollection)
            {
                // One entry per processor, formatted as name, core count followed by x, then
                // MaxClockSpeed, e.g. CPU 4x 3000.
                processors.Add(managementObj["Name"].ToString() + " " + managementObj["NumberOfCores"].ToString() + "x " + managementObj["MaxClockSpeed"].ToString());
            }

            return processors;
        }

        public string GetMemory()
        {
            string memory = string.Empty;

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
            ManagementObjectCollection objCollection = searcher.Get();

            // Each pass overwrites memory, so only the Capacity of the last module enumerated is
            // returned, and an empty string when none are found.
            foreach (ManagementObject managementObj in objCollection)
            {
                memory = managementObj["Capacity"].ToString();
            }

            return memory;
        }
    }
}
