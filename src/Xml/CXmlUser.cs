/*
 * Maps a user account: name, full name, description, user and group ids, and password, all as
 * strings, plus a quota child. The second constructor sets only the name. Clone copies the strings
 * and clones Quota. Because Quota is assigned last, a null Quota still leaves every string copied,
 * with a new default quota.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("user")]
	public class CXmlUser
	{
		[XmlElement("name", IsNullable = true)]
		public string UserName;

		[XmlElement("fullname", IsNullable = true)]
		public string FullName;

		[XmlElement("desc", IsNullable = true)]
		public string UserDesc;

		[XmlElement("uid", IsNullable = true)]
		public string UserId;

		[XmlElement("gid", IsNullable = true)]
		public string GroupId;

		[XmlElement("passwd", IsNullable = true)]
		public string Password;

		[XmlElement("quota", IsNullable = true)]
		public CXmlQuota Quota = new CXmlQuota();

		public CXmlUser()
		{
		}

		public CXmlUser(string username)
		{
			UserName = username;
		}

		public CXmlUser Clone()
		{
			CXmlUser user = null;
			try
			{
				user = new CXmlUser();
				user.UserName = UserName;
				user.FullName = FullName;
				user.UserDesc = UserDesc;
				user.UserId = UserId;
				user.GroupId = GroupId;
				user.Password = Password;
				user.Quota = Quota.Clone();
			}
			catch (Exception)
			{
			}
			return user;
		}
	}
}
