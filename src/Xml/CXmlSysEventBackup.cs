/*
 * Holds the enabled flag inherited from CXmlEnabler and the recipient addresses for backup-log
 * mail. Each address is written as its own mailto element.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 転送ログの通知設定を管理します。
    /// </summary>
    [XmlRoot("selfbackuplog")]
    public class CXmlSysEventBackup : CXmlEnabler
    {
        /// <summary>
        /// 通知先のメールアドレス。
        /// </summary>
        [XmlElement("mailto", IsNullable = true)]
        public List<string> MailTo = new List<string>();

        public CXmlSysEventBackup()
        {
        }

        /// <summary>
        /// The copy gets its own list holding the same strings, so adding or removing addresses on
        /// either object leaves the other unchanged. An empty MailTo gives an empty list, and Clear
        /// has nothing to remove on a fresh instance.
        /// </summary>
        public CXmlSysEventBackup Clone()
        {
            CXmlSysEventBackup copy = null;
            try
            {
                copy = new CXmlSysEventBackup();
                copy.Enabled = this.Enabled;
                copy.MailTo.Clear();
                foreach (string mailto in this.MailTo)
                {
                    copy.MailTo.Add(mailto);
                }
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
