/*
 * Holds an NT domain name and a domain controller name. Each is written as a nil element when
 * null, and Clone copies both strings.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定のNTドメインを管理します。
    /// </summary>
    [XmlRoot("ntdomain")]
    public class CXmlNetNTDomain
    {
        /// <summary>
        /// NTドメイン名。
        /// 半角英数文字のみ使用可能です。
        /// </summary>
        [XmlElement("domain", IsNullable = true)]
        public string DomainName;

        /// <summary>
        /// ドメインコントローラー名。
        /// </summary>
        [XmlElement("dcname", IsNullable = true)]
        public string DomainController;

        public CXmlNetNTDomain()
        {
        }

        /// <summary>
        /// Nothing here checks the character rule for DomainName; any string is copied and
        /// serialized as given.
        /// </summary>
        public CXmlNetNTDomain Clone()
        {
            CXmlNetNTDomain copy = null;
            try
            {
                copy = new CXmlNetNTDomain();
                copy.DomainName = this.DomainName;
                copy.DomainController = this.DomainController;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
