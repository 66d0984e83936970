/*
 * Holds the network settings: three address configurations (default, ext1 and ext2), an NT domain
 * switch, the workgroup, the LAN port, an extension port and the shared gateway and DNS settings.
 * Every member starts as a fresh object, so a new instance serializes with all of these elements
 * present. Clone copies the settings member by member through each member's own Clone.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定を管理します。
    /// </summary>
    [XmlRoot("tcpip")]
    public class CXmlNetTcpip
    {
        /// <summary>
        /// デフォルトIPアドレス設定を管理します。
        /// </summary>
        [XmlElement("default", IsNullable = true)]
        public CXmlNetTcpipExt DefaultNetwork = new CXmlNetTcpipExt();

        /// <summary>
        /// ネットワーク接続先1の設定を管理します。
        /// </summary>
        [XmlElement("ext1", IsNullable = true)]
        public CXmlNetTcpipExt ExtendNetwork1 = new CXmlNetTcpipExt();

        /// <summary>
        /// ネットワーク接続先2の設定を管理します。
        /// </summary>
        [XmlElement("ext2", IsNullable = true)]
        public CXmlNetTcpipExt ExtendNetwork2 = new CXmlNetTcpipExt();

        /// <summary>
        /// NT ドメインに参加するか管理します。
        /// </summary>
        [XmlElement("ntdomain", IsNullable = true)]
        public CXmlEnabler NTDomain = new CXmlEnabler();

        /// <summary>
        /// ワークグループの設定を管理します。
        /// </summary>
        [XmlElement("workgroup", IsNullable = true)]
        public CXmlNetWorkgroup WorkGroup = new CXmlNetWorkgroup(); 

        /// <summary>
        /// LANポートの設定を管理します。
        /// </summary>
        [XmlElement("lan", IsNullable = true)]
        public CXmlNetTcpipLan LanInfo = new CXmlNetTcpipLan();

        /// <summary>
        /// 拡張ポートの設定を管理します。
        /// </summary>
        [XmlElement("ext", IsNullable = true)]
        public CXmlNetTcpipExt ExtInfo = new CXmlNetTcpipExt();

        /// <summary>
        /// ゲートウェイ・DNSの共通設定を管理します。
        /// </summary>
        [XmlElement("common", IsNullable = true)]
        public CXmlNetTcpipCommon CommonInfo = new CXmlNetTcpipCommon();

        /// <summary>
        /// Members are cloned in declaration order. ExtInfo alone may be null, and in that case the
        /// copy's ExtInfo is null too.
        /// </summary>
        public CXmlNetTcpip Clone()
        {
            CXmlNetTcpip copy = null;
            // Any null member other than ExtInfo throws, and the catch returns the copy with
            // clones for the members before it and fresh defaults from it onward. For example, a
            // null WorkGroup leaves LanInfo, ExtInfo and CommonInfo at their defaults in the copy.
            try
            {
                copy = new CXmlNetTcpip();
                copy.DefaultNetwork = this.DefaultNetwork.Clone();
                copy.ExtendNetwork1 = this.ExtendNetwork1.Clone();
                copy.ExtendNetwork2 = this.ExtendNetwork2.Clone();
                copy.NTDomain = this.NTDomain.Clone();
                copy.WorkGroup = this.WorkGroup.Clone();
                copy.LanInfo = this.LanInfo.Clone();
                copy.ExtInfo = this.ExtInfo == null ? null : this.ExtInfo.Clone();
                copy.CommonInfo = this.CommonInfo.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
