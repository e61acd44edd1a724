/*
 * Reads and rewrites the extract attributes of Identity elements in an IMC XML file.
 * GetReferencedFilePaths turns each non-empty extract into an absolute path and keeps only files
 * that exist. TrimPaths cuts each extract down to its bare file name and saves the file in place.
 * Both match Identity elements by local name, so any namespace or prefix is accepted.
 */
namespace DVProjectAssistant.Misc
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml;

    public class HelperImc
    {
       public static string[] GetReferencedFilePaths(string imcFile)
       {
           List<string> filePathsList = new List<string>();

           // A null, empty or missing path yields an empty array instead of an exception.
           if (!String.IsNullOrEmpty(imcFile) && File.Exists(imcFile))
           {
               var doc = new XmlDocument();
               // With no resolver, Load does not fetch external resources that the document
               // references, such as a DTD.
               doc.XmlResolver = null;
               doc.Load(imcFile);

               var imcNodes = doc.SelectNodes("//*[local-name()='Identity']");
               if (imcNodes != null)
               {
                   foreach (XmlNode node in imcNodes)
                   {
                       if (node.Attributes != null && node.Attributes["extract"] != null)
                       {
                           var attributeValue = node.Attributes["extract"].Value;
                           if (!String.IsNullOrEmpty(attributeValue))
                           {
                               if (!Path.IsPathRooted(attributeValue))
                               {
                                   // A relative value like "a.dbc" is resolved against the IMC
                                   // file's own folder.
                                   attributeValue = Path.Combine(Path.GetDirectoryName(imcFile), attributeValue);
                               }
                               
                               // Entries whose file does not exist are dropped without notice.
                               if (File.Exists(attributeValue))
                               {
                                   filePathsList.Add(attributeValue);
                               }
                           }
                       }
                   }    
               }
           }
            
           return filePathsList.ToArray();
       }

       public static void TrimPaths(string imcFile)
       {
           if (!String.IsNullOrEmpty(imcFile) && File.Exists(imcFile))
           {
               var doc = new XmlDocument();
               doc.XmlResolver = null;
               doc.Load(imcFile);

               var imcNodes = doc.SelectNodes("//*[local-name()='Identity']");
               if (imcNodes != null)
               {
                   foreach (XmlNode node in imcNodes)
                   {
                       if (node.Attributes != null && node.Attributes["extract"] != null)
                       {
                           var attributeValue = node.Attributes["extract"].Value;
                           if (!String.IsNullOrEmpty(attributeValue))
                           {
                               // For example "C:\data\a.dbc" becomes "a.dbc", which
                               // GetReferencedFilePaths later resolves against the IMC file's
                               // folder.
                               node.Attributes["extract"].Value = Path.GetFileName(attributeValue);
                           }
                       }
                   }
               }

               // Overwrites the source file.
               doc.Save(imcFile);
           }
       }

    }
}
