/*
 * Describes a tool for a support request as a tree node: its name, version and path, its child
 * tools, and the DLLs and dependent files it uses. ToString renders the whole subtree as text by
 * recursing into each child tool and then listing the DLLs and dependent files.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace DVProjectAssistant.SupportRequest.RequestModel
{
    internal class Tool
    {
        private string mName;
        private string mVersion;
        private string mPath;
        private List<Tool> mTools;
        private List<DLL> mDLLs;
        private List<DependendFile> mDependendFiles;
        /// <summary>
        /// A new tool counts as existing until a caller sets Exists to false.
        /// </summary>
        private bool mExists = true;

        /// <summary>
        /// The name can only be set here. All three collections start empty, so they are never
        /// null.
        /// </summary>
        public Tool(string name)
        {
            mName = name;
            mTools = new List<Tool>();
            mDLLs = new List<DLL>();
            mDependendFiles = new List<DependendFile>();
        }

        public string Name { get { return mName; } }
        public string Version { get { return mVersion; } set { mVersion = value; } }

        /// <summary>
        /// The getters hand out the lists themselves, so callers can add or remove entries directly
        /// without going through the Add methods.
        /// </summary>
        public List<Tool> Tools { get { return mTools; } }
        public List<DLL> DLLs { get { return mDLLs; } }
        public List<DependendFile> DependendFiles { get { return mDependendFiles; } }

        public string Path { get { return mPath; } set { mPath = value; } }
        public bool Exists { get { return mExists; } set { mExists = value; } }

        public void AddTool(Tool newTool)
        {
            mTools.Add(newTool);
        }
        public void AddToolRange(IEnumerable<Tool> newTools)
        {
            mTools.AddRange(newTools);
        }

        public void AddDLL(DLL newDLL)
        {
            mDLLs.Add(newDLL);
        }

        public void AddDependendFile(DependendFile newDependendFile)
        {
            mDependendFiles.Add(newDependendFile);
        }
        public void AddDependendFileRange(List<DependendFile> newDependendFiles)
        {
            mDependendFiles.AddRange(newDependendFiles);
        }

        /// <summary>
        /// Writes this tool's header line, then each child tool's full text, then each DLL and then
        /// each dependent file. A child's text already ends with a newline and AppendLine adds
        /// another, so each nested tool is followed by a blank line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("Name: " + mName + " Version: " + mVersion + " Path: " + mPath);
            foreach (var tool in mTools)
            {
                sb.AppendLine(tool.ToString());
            }
            foreach (var dll in mDLLs)
            {
                sb.AppendLine(dll.ToString());
            }
            foreach (var dependendFile in mDependendFiles)
            {
                sb.AppendLine(dependendFile.ToString());
            }
            return sb.ToString();
        }
    }
}
