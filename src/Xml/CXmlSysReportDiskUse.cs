/*
 * Holds the serializable settings for the scheduled disk-use report: an on/off flag inherited from
 * CXmlEnabler, the recipient addresses, the weekdays and a time of day. Each list is written as
 * repeated sibling elements with no wrapper element. For example, two recipients give two mailto
 * elements directly inside diskuse.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ディスク使用量レポートの設定を管理します。
    /// </summary>
    [XmlRoot("diskuse")]
    public class CXmlSysReportDiskUse : CXmlEnabler
    {
        /// <summary>
        /// 通知先のメールアドレス。
        /// </summary>
        [XmlElement("mailto", IsNullable = true)]
        public List<string> MailTo = new List<string>();

        /// <summary>
        /// レポートする曜日。sun/mon/tue/wed/thu/fri/sat
        /// </summary>
        [XmlElement("day", IsNullable = true)]
        public List<string> Days = new List<string>();

        /// <summary>
        /// レポートする時刻。
        /// </summary>
        [XmlElement("time", IsNullable = true)]
        public CXmlTime Time = new CXmlTime();

        public CXmlSysReportDiskUse()
        {
        }
    }
}
