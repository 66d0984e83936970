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
				user.UserName = (string)UserName.Clone();
				user.FullName = (string)FullName.Clone();
				user.UserDesc = (string)UserDesc.Clone();
				user.UserId = (string)UserId.Clone();
				user.GroupId = (string)GroupId.Clone();
				user.Password = (string)Password.Clone();
				user.Quota = Quota.Clone();
			}
			catch (Exception)
			{
			}
			return user;
		}
	}
}
