/*
 * Holds one source share as a host, share name and password, with a Clone that copies those three
 * strings. The backupsourcelist root name applies only when an instance is the document root;
 * inside CXmlBackupSourceList each entry is written as a source element.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 転送元の情報を管理します。
    /// </summary>
    [XmlRoot("backupsourcelist")]
    public class CXmlBackupSource
    {
        /// <summary>
        /// 転送元の共有フォルダがあるホスト名。
        /// ZALNETECのホスト名・IPアドレス、もしくはPCのIPアドレス。
        /// </summary>
        [XmlElement("hostname", IsNullable = true)]
        public string HostName;

        /// <summary>
        /// 転送元の共有フォルダ名。
        /// </summary>
        [XmlElement("sharename", IsNullable = true)]
        public string ShareName;

        /// <summary>
        /// 転送元の共有フォルダにアクセスする際のパスワード。
        /// </summary>
        [XmlElement("passwd", IsNullable = true)]
        public string passwd;

        /// <summary>
        /// Strings are immutable, so sharing their references still leaves the copy unaffected by
        /// later assignments to this object.
        /// </summary>
        public CXmlBackupSource Clone()
        {
            CXmlBackupSource copy = null;
            try
            {
                copy = new CXmlBackupSource();
                copy.HostName = this.HostName;
                copy.ShareName = this.ShareName;
                copy.passwd = this.passwd;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
