/*
 * Root of the network settings, serialized as network with one child element per area: host,
 * tcpip, msnetwork, shareservice, applenetwork, replication and ftpservice. Every child starts as
 * a new instance. A freshly built object therefore writes all seven elements, and callers can fill
 * in sub-settings without null checks. When reading, elements missing from the input keep these
 * defaults, while elements marked nil become null.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETEC本体のネットワーク設定を管理します。
    /// </summary>
    [XmlRoot("network")]
    public class CXmlNetwork
    {
        /// <summary>
        /// ホスト情報を管理します。
        /// </summary>
        [XmlElement("host", IsNullable = true)]
        public CXmlNetHost HostInfo = new CXmlNetHost();

        /// <summary>
        /// ネットワーク接続設定を管理します。
        /// </summary>
        [XmlElement("tcpip", IsNullable = true)]
        public CXmlNetTcpip TcpipInfo = new CXmlNetTcpip();

        /// <summary>
        /// Microsoftネットワーク設定を管理します。
        /// </summary>
        [XmlElement("msnetwork", IsNullable = true)]
        public CXmlNetMsNetwork MsNetwork = new CXmlNetMsNetwork();

        /// <summary>
        /// 共有サービスを管理します。
        /// </summary>
        [XmlElement("shareservice", IsNullable = true)]
        public CXmlNetShareService ShareService = new CXmlNetShareService();

        /// <summary>
        /// Appleネットワーク設定を管理します。
        /// </summary>
        [XmlElement("applenetwork", IsNullable = true)]
        public CXmlNetApple AppleNetwork = new CXmlNetApple();

        /// <summary>
        /// レプリケーション設定を管理します。
        /// </summary>
        [XmlElement("replication", IsNullable = true)]
        public CXmlNetReplication Replication = new CXmlNetReplication();

        /// <summary>
        /// FTPサービス設定を管理します。
        /// </summary>
        [XmlElement("ftpservice", IsNullable = true)]
        public CXmlNetFTPService FTPService = new CXmlNetFTPService();

        /// <summary>
        /// The field initializers run before this empty constructor. It is also the parameterless
        /// constructor that XmlSerializer requires.
        /// </summary>
        public CXmlNetwork()
        {
        }
    }
}
