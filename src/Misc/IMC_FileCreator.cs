/*
 * Builds IMC XML files from a template held in the application resources. ProjectToImc adds one
 * identity element per ECUEX entry, with the entry as its text. CreateFromIdentities adds one
 * identity element per Imc_Identity with name and extract attributes, puts a cluster comment
 * before each one, and closes with an indented comment block. Both create the target folder if
 * needed and overwrite the file.
 */
using DVProjectAssistant.DataModel;
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace DVProjectAssistant.Misc
{
	public class IMC_FileCreator
	{

		#region From Project


		public static void ProjectToImc(IDataModel prj, string file)
		{

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Properties.Resources.TemplIMC);
			// Finds the identities container by local name, ignoring prefixes, so the new elements
			// can reuse its namespace URI.
			XmlNode identitysNode = doc.SelectSingleNode("//*[local-name() ='" +
					Properties.Resources.XPATH_IMC_ROOT_IDENTITYCONFIG + "']" +
					"//*[local-name() ='" + Properties.Resources.XPATH_IMC_IDENTITIES + "']");

			foreach (string i in prj.Input.ECUEXs)
			{
				XmlNode identity = doc.CreateElement(Properties.Resources.IMC_IDENTITY_NAME, identitysNode.NamespaceURI);
				identity.InnerText = i;
				identitysNode.AppendChild(identity);
			}

			FileInfo fileinfo = new FileInfo(file);
			// The folder is created first because XmlDocument.Save fails when the directory does
			// not exist.
			if (!Directory.Exists(fileinfo.DirectoryName))
			{
				Directory.CreateDirectory(fileinfo.DirectoryName);
			}
			doc.Save(file);

		}

		#endregion


		#region From Identities

		public static void CreateFromIdentities(Imc_Identity[] identities, string file)
		{
			//load the tempalte
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(Properties.Resources.TemplIMC);

			//get the (correct) namespace ... via an example node
			XmlNode identitysNode = doc.SelectSingleNode("//*[local-name() ='" +
				Properties.Resources.XPATH_IMC_ROOT_IDENTITYCONFIG + "']" +
				"//*[local-name() ='" + Properties.Resources.XPATH_IMC_IDENTITIES + "']");

			//generate all nodes based on their template
			foreach (Imc_Identity i in identities)
			{
				XmlNode identity = doc.CreateElement(Properties.Resources.IMC_IDENTITY_NAME, identitysNode.NamespaceURI);

				XmlAttribute attr1 = doc.CreateAttribute(Properties.Resources.IMC_IDENTITY_ATTR_NAME);
				attr1.Value = i.ID;
				identity.Attributes.Append(attr1);

				XmlAttribute attr2 = doc.CreateAttribute(Properties.Resources.IMC_IDENTITY_ATTR_EXTRACT);
				// Legacy identities use LegacyExtract, which stays empty unless the caller sets
				// it; the others use the first entry of Files.
				if (i.IsLegacy)
				{
					attr2.Value = i.LegacyExtract;
				}
				else
				{
					attr2.Value = i.Files[0];
				}
				identity.Attributes.Append(attr2);

				// Clusters {"A","B"} give "...clusters: A B " with a trailing space.
				string comment = "This extract contains the following clusters: ";
				foreach (string c in i.Clusters)
				{
					comment += c + " ";
				}
				XmlComment comment2 = doc.CreateComment(comment);
				identitysNode.AppendChild(comment2);

				identitysNode.AppendChild(identity);
			}

			//add begin/end information with comments
			//unfortunatly we have to manually format and indent everything...
			string i1 = "  ";
			// XmlDocument writes comment text verbatim, so the lines are indented by hand with
			// two, four and six spaces.
			string i2 = "    ";
			string i3 = "      ";
			{
				XmlComment startComment = doc.CreateComment(i1 + Resources.IMC_Template_P1 + Environment.NewLine +
					i2 + Resources.IMC_Template_P2 + Environment.NewLine +
					i3 + Resources.IMC_Template_P3 + Environment.NewLine +
					i3 + Resources.IMC_Template_P4 + Environment.NewLine +
					i2 + Resources.IMC_Template_P5 + Environment.NewLine);
				// Appended after all identities, so the block becomes the last child of the root.
				doc.DocumentElement.AppendChild(startComment);

				//save
				FileInfo fileinfo = new FileInfo(file);
				if (!Directory.Exists(fileinfo.DirectoryName))
				{
					Directory.CreateDirectory(fileinfo.DirectoryName);
				}
				doc.Save(file);
			}
		}


		public class Imc_Identity
		{
			string mID;
			string[] mFiles;
			bool mLegacyFile;
			string mLegacyExtract;
			string[] mClusters;

			public Imc_Identity(string id, string[] files)
			{
				mID = id;
				mFiles = files;
				// Legacy status is fixed here from the first file: a .dbc or .ldf extension in any
				// letter case, or a file that Helper.IsFibexFile accepts.
				mLegacyFile = IsLegacyFile(files);
				mLegacyExtract = string.Empty;
				mClusters = new string[] { };
			}

			public string ID { get { return mID; } }
			public string[] Files { get { return mFiles; } }
			public bool IsLegacy { get { return mLegacyFile; } }
			public string LegacyExtract { get { return mLegacyExtract; } set { mLegacyExtract = value; } }
			public string[] Clusters { get { return mClusters; } set { mClusters = value; } }

			private bool IsLegacyFile(string[] files)
			{
				// files must hold at least one path, because an empty array throws here.
				string ext = Path.GetExtension(files[0]).ToLower();

				if (ext.Equals(".dbc") ||
					ext.Equals(".ldf") ||
					Helper.IsFibexFile(files[0]))
				{
					return true;
				}
				return false;
			}
		}

		#endregion

	}
}
