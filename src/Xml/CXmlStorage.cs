/*
 * Holds the RAID mode as the raidtype element of storage. A null value is written as an xsi:nil
 * element.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ディスク設定を管理します。
    /// </summary>
    [XmlRoot("storage")]
    public class CXmlStorage
    {
        /// <summary>
        /// RAIDモード。
        /// </summary>
        [XmlElement("raidtype", IsNullable = true)]
        public string RaidType;

        public CXmlStorage()
        {
        }
    }
}
