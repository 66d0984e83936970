/*
 * Maps a share permission with read-only, backup and detailed-permission children, each created
 * empty by default. Clone clones all three.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("permission", IsNullable = true)]
	public class CXmlSharePermission
	{
		/// <summary>
		/// A null child throws, and the copy keeps new default objects from that field onward.
		/// </summary>
		public CXmlSharePermission Clone()
		{
			CXmlSharePermission permission = null;
			try
			{
				permission = new CXmlSharePermission();
				permission.ReadOnly = ReadOnly.Clone();
				permission.AllowBackup = AllowBackup.Clone();
				permission.DetailPermission = DetailPermission.Clone();
			}
			catch (Exception)
			{
			}
			return permission;
		}

		[XmlElement("readonly", IsNullable = true)]
		public CXmlEnabler ReadOnly = new CXmlEnabler();

		[XmlElement("backup", IsNullable = true)]
		public CXmlSharePermBackup AllowBackup = new CXmlSharePermBackup();

		[XmlElement("detailpermission", IsNullable = true)]
		public CXmlShareDetailPerm DetailPermission = new CXmlShareDetailPerm();

		public CXmlSharePermission()
		{
		}
	}
}
