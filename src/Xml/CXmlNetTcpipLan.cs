/*
 * Holds IPv4 settings for one LAN interface: the DHCP flag as an attribute, then IP, frame,
 * wake-on-LAN and MAC elements. Clone copies the nested objects through their own Clone methods.
 */
using System;

namespace RestoreLib.Xml
{
    /// <summary>
    /// IPv4 - TCP/IP settings.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("lan")]
    public class CXmlNetTcpipLan
    {
        /// <summary>
        /// Serialized as the dhcp attribute of &lt;lan&gt;, not as a child element.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("dhcp")]
        public bool UseDHCP;
        [System.Xml.Serialization.XmlElement("ipsetting", IsNullable = true)]
        public CXmlNetTcpipIpsetting IpSetting = new CXmlNetTcpipIpsetting();
        [System.Xml.Serialization.XmlElement("frame", IsNullable = true)]
        public CXmlNetTcpipFrame Frame = new CXmlNetTcpipFrame();
        [System.Xml.Serialization.XmlElement("wol", IsNullable = true)]
        public CXmlEnabler WakeupOnLan = new CXmlEnabler();
        [System.Xml.Serialization.XmlElement("mac", IsNullable = true)]
        public string MACAddress;
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlNetTcpipLan Clone()
		{
			CXmlNetTcpipLan ret = null;
			
			try {
				ret = new CXmlNetTcpipLan();
				
				ret.UseDHCP = this.UseDHCP;
				// IpSetting and Frame are cloned without a null check. If either is null, the copy
				// is returned with the new instance's default object in its place and no later
				// fields copied.
				ret.IpSetting = this.IpSetting.Clone();
				ret.Frame = this.Frame.Clone();
                // A null WakeupOnLan stays null in the copy instead of stopping the Clone.
                ret.WakeupOnLan = this.WakeupOnLan == null ? null : this.WakeupOnLan.Clone();
				ret.MACAddress = this.MACAddress;
			} catch (Exception ex) {
			}
			return ret;
		}
    }
}
