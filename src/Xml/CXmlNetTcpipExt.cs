/*
 * One network configuration: the inherited enabled flag, a dhcp attribute written as true or
 * false, per-address settings, frame settings and a MAC address. Clone copies the flags and the
 * string, and passes IpSetting and Frame to their own Clone methods.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定の拡張設定を管理します。
    /// </summary>
    [XmlRoot("ext")]
    public class CXmlNetTcpipExt : CXmlEnabler
    {
        /// <summary>
        /// DHCP有効可否。
        /// 有効の場合はtrue、無効はfalseを設定します。
        /// </summary>
        [XmlAttribute("dhcp")]
        public bool UseDHCP;

        /// <summary>
        /// 個別の設定を管理します。
        /// </summary>
        [XmlElement("ipsetting", IsNullable = true)]
        public CXmlNetTcpipIpsetting IpSetting = new CXmlNetTcpipIpsetting();

        /// <summary>
        /// フレームを管理します。
        /// </summary>
        [XmlElement("frame", IsNullable = true)]
        public CXmlNetTcpipFrame Frame = new CXmlNetTcpipFrame();

        /// <summary>
        /// MACアドレス。
        /// </summary>
        [XmlElement("mac", IsNullable = true)]
        public string MACAddress;

        public CXmlNetTcpipExt()
        {
        }

        /// <summary>
        /// UseDHCP and IpSetting.Type are stored separately, and nothing here keeps them
        /// consistent. A null IpSetting throws before Frame and MACAddress are copied, which leaves
        /// the copy with a default Frame and a null MACAddress.
        /// </summary>
        public CXmlNetTcpipExt Clone()
        {
            CXmlNetTcpipExt copy = null;
            try
            {
                copy = new CXmlNetTcpipExt();
                copy.Enabled = this.Enabled;
                copy.UseDHCP = this.UseDHCP;
                copy.IpSetting = this.IpSetting.Clone();
                copy.Frame = this.Frame.Clone();
                copy.MACAddress = this.MACAddress;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
