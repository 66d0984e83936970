/*
 * Maps the issservice element: the enabled flag plus one isssetting child. Clone copies the flag
 * and clones the setting; a null ISSSetting leaves the copy with a new default one.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("issservice")]
	public class CXmlSysISSService : CXmlEnabler
	{
		public CXmlSysISSService Clone()
		{
			CXmlSysISSService service = null;
			try
			{
				service = new CXmlSysISSService();
				service.Enabled = Enabled;
				service.ISSSetting = ISSSetting.Clone();
			}
			catch (Exception)
			{
			}
			return service;
		}

		[XmlElement("isssetting", IsNullable = true)]
		public CXmlSysISSSetting ISSSetting = new CXmlSysISSSetting();

		public CXmlSysISSService()
		{
		}
	}
}
