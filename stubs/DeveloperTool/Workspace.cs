// Stand-in for the Developer tool (DaVinciDEV and the RTE configurator): a plain tool that
// writes, opens, updates and saves workspace files where the calls say. A workspace here is a
// small XML file that records its format, the project file it belongs to and each update.
using System;
using System.IO;
using System.Xml;

namespace Stubs.DeveloperTool
{
    internal class Workspace
    {
        private string mOpenWorkspace;

        /// <summary>
        /// Creates the workspace that the project file names under References/DVWorkspace.
        /// </summary>
        public void New(string projectFile)
        {
            string ws = WorkspaceOf(projectFile);
            Write(ws, Path.GetExtension(ws).Equals(".dcf", StringComparison.OrdinalIgnoreCase) ? "DCF" : "DEV", projectFile);
            mOpenWorkspace = ws;
        }

        public void Open(string workspaceFile)
        {
            if (!File.Exists(workspaceFile))
                throw new FileNotFoundException("Workspace not found", workspaceFile);
            mOpenWorkspace = workspaceFile;
        }

        /// <summary>
        /// Records an update from the project file in the open workspace, or in the project's own
        /// workspace when none is open.
        /// </summary>
        public void Update(string projectFile)
        {
            if (!File.Exists(projectFile))
                throw new FileNotFoundException("Project file not found", projectFile);
            string ws = mOpenWorkspace ?? WorkspaceOf(projectFile);
            Open(ws);
            XmlDocument doc = new XmlDocument();
            doc.Load(ws);
            XmlElement update = doc.CreateElement("Update");
            update.SetAttribute("project", Path.GetFullPath(projectFile));
            doc.DocumentElement.AppendChild(update);
            doc.Save(ws);
        }

        public void SaveAs(string workspaceToOpen, string workspaceToSave, string format)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(workspaceToOpen);
            doc.DocumentElement.SetAttribute("format", format);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(workspaceToSave)));
            doc.Save(workspaceToSave);
            mOpenWorkspace = workspaceToSave;
        }

        public void Close()
        {
            mOpenWorkspace = null;
        }

        private static string WorkspaceOf(string projectFile)
        {
            XmlDocument dpa = new XmlDocument();
            dpa.Load(projectFile);
            XmlNode node = dpa.SelectSingleNode("/ProjectAssistant/References/DVWorkspace");
            if (node == null || string.IsNullOrEmpty(node.InnerText.Trim()))
                throw new InvalidOperationException("The project file names no workspace: " + projectFile);
            string ws = node.InnerText.Trim().Replace('\\', Path.DirectorySeparatorChar);
            return Path.IsPathRooted(ws) ? ws : Path.GetFullPath(Path.Combine(Path.GetDirectoryName(Path.GetFullPath(projectFile)), ws));
        }

        private static void Write(string ws, string format, string projectFile)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(ws));
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Workspace");
            root.SetAttribute("format", format);
            root.SetAttribute("project", Path.GetFullPath(projectFile));
            doc.AppendChild(root);
            doc.Save(ws);
        }
    }
}
