/*
 * Holds the domain settings serialized under ad: the NetBIOS and DNS domain names, the domain
 * controller, and the domain administrator name and password, each as a nullable element. Clone
 * copies all five strings, so edits to the copy leave this instance unchanged.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定のActive Directoryを管理します。
    /// </summary>
    [XmlRoot("ad")]
    public class CXmlNetActiveDirectory
    {
        /// <summary>
        /// NetBIOSドメイン名。
        /// </summary>
        [XmlElement("netbios", IsNullable = true)]
        public string NetbiosName;

        /// <summary>
        /// DNSドメイン名。
        /// </summary>
        [XmlElement("fulldns", IsNullable = true)]
        public string FullDns;

        /// <summary>
        /// ドメインコントローラー名。
        /// </summary>
        [XmlElement("dcname", IsNullable = true)]
        public string DomainController;

        /// <summary>
        /// ドメイン管理者名。
        /// </summary>
        [XmlElement("adminname", IsNullable = true)]
        public string AdminName;

        /// <summary>
        /// ドメイン管理者パスワード。
        /// </summary>
        [XmlElement("adminpasswd", IsNullable = true)]
        public string AdminPassword;

        public CXmlNetActiveDirectory()
        {
        }

        /// <summary>
        /// Every field must be listed here. A field added to the class without a matching line
        /// would stay null in clones.
        /// </summary>
        public CXmlNetActiveDirectory Clone()
        {
            CXmlNetActiveDirectory copy = null;
            try
            {
                copy = new CXmlNetActiveDirectory();
                copy.NetbiosName = this.NetbiosName;
                copy.FullDns = this.FullDns;
                copy.DomainController = this.DomainController;
                copy.AdminName = this.AdminName;
                copy.AdminPassword = this.AdminPassword;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
