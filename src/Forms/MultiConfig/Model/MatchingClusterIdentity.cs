/*
 * Pairs a cluster name with an identity and an optional input file, and builds a display label
 * from them.
 */
using System;
using System.IO;

namespace DVProjectAssistant.Forms.MultiConfig.Model
{
public class MatchingClusterIdentity
{
	private string mClusterName;
	private Identity mIdentity;
	private InputFile mFile;

	public MatchingClusterIdentity(string clusterName, Identity identity, InputFile file)
	{
		mClusterName = clusterName;
		mIdentity = identity;
		mFile = file;
	}

	public String ClusterName
	{
		get { return mClusterName; }
	}

    /// <summary>
    /// Gets the corresponding identity.
    /// </summary>
	public Identity CorrespondingIdentity
	{
		get { return mIdentity; }
	}

	/// <summary>
	/// Gets the display name of the mapping.
	/// </summary>
	/// <returns></returns>
	public String GetDisplayName()
	{
		// The file name is appended only when a file is set, e.g. identity "A", cluster "C", path
		// "x/f.arxml" gives "A (C [f.arxml])"; with no file it gives "A (C)".
		return mIdentity.Name + " (" + mClusterName + (mFile != null ? " [" + Path.GetFileName(mFile.FilePath) + "])" : ")");
	}

	public InputFile File
	{
		get { return mFile; }
	}
}
}
