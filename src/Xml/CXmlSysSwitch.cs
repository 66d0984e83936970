/*
 * Holds the enable flags for the reset and function buttons as two XML child elements. Clone
 * clones both. A null ResetButton leaves both as new defaults, and a null FuncButton affects only
 * that one.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	public class CXmlSysSwitch
	{
		public CXmlSysSwitch Clone()
		{
			CXmlSysSwitch sysswitch = null;
			try
			{
				sysswitch = new CXmlSysSwitch();
				sysswitch.ResetButton = ResetButton.Clone();
				sysswitch.FuncButton = FuncButton.Clone();
			}
			catch (Exception)
			{
			}
			return sysswitch;
		}

		[XmlElement("resetbutton", IsNullable = true)]
		public CXmlEnabler ResetButton = new CXmlEnabler();

		[XmlElement("funcbutton", IsNullable = true)]
		public CXmlEnabler FuncButton = new CXmlEnabler();

		public CXmlSysSwitch()
		{
		}
	}
}
