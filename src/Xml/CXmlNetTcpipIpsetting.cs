/*
 * Holds one address setting: an acquisition type attribute, plus IP address and subnet mask
 * elements, all stored as strings. Clone copies the three strings.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定の個別の設定を管理します。
    /// </summary>
    [XmlRoot("ipsetting")]
    public class CXmlNetTcpipIpsetting
    {
        /// <summary>
        /// 個別の設定のIP取得方式。
        /// dhcp/fixedが指定可能です。
        /// </summary>
        [XmlAttribute("type")]
        public string Type;

        /// <summary>
        /// IPアドレス。
        /// </summary>
        [XmlElement("ip", IsNullable = true)]
        public string IpAddress;

        /// <summary>
        /// サブネットマスク。
        /// </summary>
        [XmlElement("subnet", IsNullable = true)]
        public string SubnetMask;

        /// <summary>
        /// Needed by XmlSerializer. All fields start null; a null Type attribute is left out of the
        /// XML, while a null address or mask is written as a nil element.
        /// </summary>
        public CXmlNetTcpipIpsetting()
        {
        }

        /// <summary>
        /// Nothing validates Type or the address format; the values are copied and serialized
        /// exactly as stored.
        /// </summary>
        public CXmlNetTcpipIpsetting Clone()
        {
            CXmlNetTcpipIpsetting copy = null;
            try
            {
                copy = new CXmlNetTcpipIpsetting();
                copy.Type = this.Type;
                copy.IpAddress = this.IpAddress;
                copy.SubnetMask = this.SubnetMask;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
