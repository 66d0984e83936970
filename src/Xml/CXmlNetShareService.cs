/*
 * Groups the on/off settings for the share services: one CXmlNetShareMs object and four
 * CXmlEnabler switches, each starting as a fresh object. Clone copies each one through its own
 * Clone.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETEC本体の共有サービスを管理します。
    /// </summary>
    [XmlRoot("shareservice")]
    public class CXmlNetShareService
    {
        /// <summary>
        /// Microsoft社製ネットワークの共有設定を管理します。
        /// </summary>
        [XmlElement("msshare", IsNullable = true)]
        public CXmlNetShareMs MsShare = new CXmlNetShareMs();

        /// <summary>
        /// Apple社製ネットワークの共有設定を管理します。
        /// </summary>
        [XmlElement("appleshare", IsNullable = true)]
        public CXmlEnabler AppleShare = new CXmlEnabler();

        /// <summary>
        /// FTPの共有設定を管理します。
        /// </summary>
        [XmlElement("ftp", IsNullable = true)]
        public CXmlEnabler FtpShare = new CXmlEnabler();

        /// <summary>
        /// 転送の共有設定を管理します。
        /// </summary>
        [XmlElement("backup", IsNullable = true)]
        public CXmlEnabler Backup = new CXmlEnabler();

        /// <summary>
        /// 容量制限の共有設定を管理します。
        /// </summary>
        [XmlElement("quota", IsNullable = true)]
        public CXmlEnabler Quota = new CXmlEnabler();

        /// <summary>
        /// Only Backup and Quota are checked for null, and a null one stays null in the copy. A
        /// null MsShare, AppleShare or FtpShare throws, and the catch returns the copy with that
        /// member and every later one still at its fresh default. For example, a null AppleShare
        /// gives a cloned MsShare plus default AppleShare, FtpShare, Backup and Quota.
        /// </summary>
        public CXmlNetShareService Clone()
        {
            CXmlNetShareService copy = null;
            try
            {
                copy = new CXmlNetShareService();
                copy.MsShare = this.MsShare.Clone();
                copy.AppleShare = this.AppleShare.Clone();
                copy.FtpShare = this.FtpShare.Clone();
                copy.Backup = this.Backup == null ? null : this.Backup.Clone();
                copy.Quota = this.Quota == null ? null : this.Quota.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
