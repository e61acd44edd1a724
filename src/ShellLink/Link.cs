using System.Runtime.InteropServices.ComTypes;

namespace DVProjectAssistant.ShellLink
{
	/// <summary>
	/// An object that represents a shortcut file to an application.
	/// </summary>
	public class Link
	{
        /// <summary>
        /// All string fields start empty, and the setters ignore null, so Save never passes null to
        /// the shell link calls.
        /// </summary>
        private int mIconIndex;
        private string mExePath;
        private string mRelExePath;
        private string mArgs;
        private string mWorkingDir;

        /// <summary>
        /// Creates new empty <see cref="Link"/> object.
        /// </summary>
        public Link()
        {
            mExePath = string.Empty;
            mRelExePath = string.Empty;
            mArgs = string.Empty;
            mWorkingDir = string.Empty;
            mIconIndex = 0;
        }
        #region PUBLIC PROPERTIES
        /// <summary>
        /// Gets or sets the icon index of the .exe.
        /// </summary>
        public int IconIndex
        {
            get { return mIconIndex; }
            set { mIconIndex = value; }
        }

        /// <summary>
        /// Gets or sets the path of the .exe file.
        /// </summary>
        public string ExePath
        {
            get { return mExePath; }
            set { if (value != null) mExePath = value; }
        }

        /// <summary>
        /// Gets or sets only the filename or relative path (if present) of the .exe file.
        /// </summary>
        public string RelativeExePath
        {
            get { return mRelExePath; }
            set { if (value != null) mRelExePath = value; }
        }

        /// <summary>
        /// Gets or sets the arguments for the .exe file.
        /// </summary>
        public string Arguments
        {
            get { return mArgs; }
            set { if (value != null) mArgs = value; }
        }

        /// <summary>
        /// Gets or sets the working directory of the .exe file.
        /// </summary>
        public string WorkingDir
        {
            get { return mWorkingDir; }
            set { if (value != null) mWorkingDir = value; }
        }
        #endregion

        /// <summary>
        /// Save the current <see cref="Link"/> into passed <paramref name="file"/>.
        /// </summary>
        /// <param name="file">Name of the shortcut file (*.lnk).</param>
        public void Save(string file)
        {
            // ShellLink is a COM object; the casts query its IShellLink and IPersistFile
            // interfaces on the same instance.
            ShellLink myLink = new ShellLink();
            IShellLink link = (IShellLink)myLink;
            IPersistFile persistFile = (IPersistFile)myLink;
            // The icon is taken from the executable itself at IconIndex, so a missing exe leaves
            // the shortcut without its icon.
            link.SetIconLocation(mExePath, mIconIndex);
            link.SetPath(mExePath);
            link.SetRelativePath(mRelExePath, 0);
            link.SetArguments(mArgs);
            link.SetWorkingDirectory(mWorkingDir);
            // The second argument tells Save to make this file the object's current file; an
            // existing .lnk at that path is overwritten.
            persistFile.Save(file, true);
        }
    }
}
