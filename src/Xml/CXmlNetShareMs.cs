/*
 * Maps the msshare element: the enabled flag from CXmlEnabler plus an access-log enabler. Clone
 * keeps a null AccessLog null instead of failing.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("msshare")]
	public class CXmlNetShareMs : CXmlEnabler
	{
		public CXmlNetShareMs Clone()
		{
			CXmlNetShareMs share = null;
			try
			{
				share = new CXmlNetShareMs();
				share.Enabled = Enabled;
				share.AccessLog = AccessLog == null ? null : AccessLog.Clone();
			}
			catch (Exception)
			{
			}
			return share;
		}

		[XmlElement("accesslog", IsNullable = true)]
		public CXmlEnabler AccessLog = new CXmlEnabler();

		public CXmlNetShareMs()
		{
		}
	}
}
