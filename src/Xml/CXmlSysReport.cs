/*
 * Holds the XML-serializable report settings, which are the disk-use report settings. The field
 * starts as a new instance, so an absent element still leaves a usable object.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 定期レポート設定を管理します。
    /// </summary>
    [XmlRoot("report")]
    public class CXmlSysReport
    {
        /// <summary>
        /// ディスク使用量レポートを管理します。
        /// </summary>
        [XmlElement("diskuse", IsNullable = true)]
        public CXmlSysReportDiskUse DiskUse = new CXmlSysReportDiskUse();

        public CXmlSysReport()
        {
        }
    }
}
