/*
 * Maps a list of mailtoinfo entries. Clone returns a list of entries cloned one by one and stops
 * at the first null entry, keeping what it has copied.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("mailtolist")]
	public class CXmlSysMailTolist
	{
		public CXmlSysMailTolist Clone()
		{
			CXmlSysMailTolist list = null;
			try
			{
				list = new CXmlSysMailTolist();
				list.MailtoList.Clear();
				foreach (CXmlMailto mailto in MailtoList)
				{
					list.MailtoList.Add(mailto.Clone());
				}
			}
			catch (Exception)
			{
			}
			return list;
		}

		[XmlElement("mailtoinfo", IsNullable = true)]
		public List<CXmlMailto> MailtoList = new List<CXmlMailto>();

		public CXmlSysMailTolist()
		{
		}
	}
}
