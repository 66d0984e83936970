/*
 * Maps a quota report: the enabled flag from CXmlEnabler, a repeat attribute, a warning value and
 * any number of mailto elements. Clone copies the flags and the value into a new object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("quotareport")]
	public class CXmlSysEventQuota : CXmlEnabler
	{
		[XmlAttribute("repeat")]
		public bool Repeat;

		[XmlElement("warningvalue")]
		public int WarningValue;

		public CXmlSysEventQuota Clone()
		{
			CXmlSysEventQuota report = null;
			try
			{
				report = new CXmlSysEventQuota();
				report.Enabled = Enabled;
				report.Repeat = Repeat;
				report.MailTo.Clear();
				// The strings are shared but the list is new, so adding to one copy's list leaves
				// the other unchanged.
				foreach (string mailto in MailTo)
				{
					report.MailTo.Add(mailto);
				}
				report.WarningValue = WarningValue;
			}
			catch (Exception)
			{
			}
			return report;
		}

		[XmlElement("mailto", IsNullable = true)]
		public List<string> MailTo = new List<string>();

		public CXmlSysEventQuota()
		{
		}
	}
}
