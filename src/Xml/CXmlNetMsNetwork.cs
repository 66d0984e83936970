/*
 * Maps Ms network settings: a method attribute defaulting to "WG", workgroup, NT domain and Active
 * Directory child elements, and a WINS server string. Clone copies the strings and clones each
 * child.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("msnetwork")]
	public class CXmlNetMsNetwork
	{
		[XmlElement("winssrv", IsNullable = true)]
		public string WinsSrv;

		/// <summary>
		/// If a child is null, the exception is swallowed and the copy keeps fresh defaults for
		/// that field and every later one, WinsSrv included.
		/// </summary>
		public CXmlNetMsNetwork Clone()
		{
			CXmlNetMsNetwork network = null;
			try
			{
				network = new CXmlNetMsNetwork();
				network.Method = Method;
				network.Workgroup = Workgroup.Clone();
				network.NTDomain = NTDomain.Clone();
				network.ActiveDirectory = ActiveDirectory.Clone();
				network.WinsSrv = WinsSrv;
			}
			catch (Exception)
			{
			}
			return network;
		}

		[XmlAttribute("method")]
		public string Method = "WG";

		[XmlElement("wg", IsNullable = true)]
		public CXmlNetWorkgroup Workgroup = new CXmlNetWorkgroup();

		[XmlElement("nt", IsNullable = true)]
		public CXmlNetNTDomain NTDomain = new CXmlNetNTDomain();

		[XmlElement("ad", IsNullable = true)]
		public CXmlNetActiveDirectory ActiveDirectory = new CXmlNetActiveDirectory();

		public CXmlNetMsNetwork()
		{
		}
	}
}
