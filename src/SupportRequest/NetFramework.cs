/*
 * Collects installed .NET Framework versions from the registry. For each subkey under NDP, the
 * version key itself and its Client and Full subkeys are each checked, and every one whose Install
 * value is "1" contributes a version string. The same version can be added more than once, e.g.
 * when Client and Full are both installed under one version key.
 */
using System;
using System.Windows.Forms;
using System.Management;
using Microsoft.Win32;
using System.Collections.Generic;

namespace DVProjectAssistant.SupportRequest
{
  class NetFramework
  {
    public List<string> GetInstalledVersions()
    {
      List<string> versions = new List<string>();

      // Without this key nothing is read and an empty list is returned.
      RegistryKey netFwKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\NET Framework Setup\\NDP");
      if (netFwKey != null)
      {
        string[] subKeyName = netFwKey.GetSubKeyNames();
        foreach (string subVersionName in subKeyName)
        {
          // query for existance and value only in version key under v
          GetDotNetVersion(netFwKey.OpenSubKey(subVersionName), subVersionName, versions);
          // query for existance and value also in subkeys under version key v
          GetDotNetVersion(netFwKey.OpenSubKey(subVersionName).OpenSubKey("Client"), subVersionName, versions);
          GetDotNetVersion(netFwKey.OpenSubKey(subVersionName).OpenSubKey("Full"), subVersionName, versions);
        }
      }

      return versions;    
    }

    private void GetDotNetVersion(RegistryKey parentKey, string subVersionName, List<string> versions)
    {
      if (parentKey != null)
      {
        // Convert.ToString turns a missing value into an empty string, so only an Install value
        // equal to "1" counts.
        string instVal = Convert.ToString(parentKey.GetValue("Install"));
        if (instVal == "1")
        {
          string versVal = Convert.ToString(parentKey.GetValue("Version"));
          // Without a Version value the key name is used, minus a leading "v": key "v3.5" yields
          // "3.5".
          if (String.IsNullOrEmpty(versVal))
          {
            if (subVersionName.StartsWith("v"))
            {
              versVal = subVersionName.Substring(1);
            }
            else
            {
              versVal = subVersionName;
            }
          }
          versions.Add(versVal);
        }
      }    
    }
  }
}
