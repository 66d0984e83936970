/*
 * Adds the transfer password, the passwd element, to the inherited enabled flag under backup.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 共有フォルダの転送許可を管理します。
    /// </summary>
    [XmlRoot("backup")]
    public class CXmlSharePermBackup : CXmlEnabler
    {
        /// <summary>
        /// 転送用パスワード。
        /// </summary>
        [XmlElement("passwd", IsNullable = true)]
        public string Pasword;

        public CXmlSharePermBackup()
        {
        }

        /// <summary>
        /// Clone copies Enabled and the Pasword string. Both are immutable, so the copy is
        /// independent.
        /// </summary>
        public CXmlSharePermBackup Clone()
        {
            CXmlSharePermBackup copy = null;
            try
            {
                copy = new CXmlSharePermBackup();
                copy.Enabled = this.Enabled;
                copy.Pasword = this.Pasword;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
