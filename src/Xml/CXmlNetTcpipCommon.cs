/*
 * Holds the shared TCP/IP settings: the addressing mode as the type attribute, and the default
 * gateway and DNS server as nullable elements. A null Type is left out of the output, because the
 * serializer omits null attributes.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定の共通設定を管理します。
    /// </summary>
    [XmlRoot("common")]
    public class CXmlNetTcpipCommon
    {
        /// <summary>
        /// IP取得方式。LAN/CUSTOMが指定可能です。
        /// </summary>
        [XmlAttribute("type")]
        public string Type;

        /// <summary>
        /// デフォルトゲートウェイ。
        /// </summary>
        [XmlElement("gateway", IsNullable = true)]
        public string Gateway;

        /// <summary>
        /// DNSサーバー。
        /// </summary>
        [XmlElement("dns", IsNullable = true)]
        public string DNSServer;

        public CXmlNetTcpipCommon()
        {
        }

        /// <summary>
        /// Clone copies the three strings. They are immutable, so the copy and the source can be
        /// edited independently.
        /// </summary>
        public CXmlNetTcpipCommon Clone()
        {
            CXmlNetTcpipCommon copy = null;
            try
            {
                copy = new CXmlNetTcpipCommon();
                copy.Type = this.Type;
                copy.Gateway = this.Gateway;
                copy.DNSServer = this.DNSServer;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
