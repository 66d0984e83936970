/*
 * Maps a UPS report with an enabled flag, a repeat attribute and a list of mailto elements. Clone
 * copies the flags into a new object that has its own list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("upsreport")]
	public class CXmlSysEventUPS : CXmlEnabler
	{
		[XmlAttribute("repeat")]
		public bool Repeat;

		public CXmlSysEventUPS Clone()
		{
			CXmlSysEventUPS report = null;
			try
			{
				report = new CXmlSysEventUPS();
				report.Enabled = Enabled;
				report.Repeat = Repeat;
				report.MailTo.Clear();
				// A fresh list with the same strings, so later edits to either list stay separate.
				foreach (string mailto in MailTo)
				{
					report.MailTo.Add(mailto);
				}
			}
			catch (Exception)
			{
			}
			return report;
		}

		[XmlElement("mailto", IsNullable = true)]
		public List<string> MailTo = new List<string>();

		public CXmlSysEventUPS()
		{
		}
	}
}
