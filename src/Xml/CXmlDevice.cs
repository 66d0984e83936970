/*
 * Holds the product name and firmware version as product and firmware elements under device.
 * Because IsNullable is set, a null value is written as an element marked xsi:nil rather than
 * omitted.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 製品情報を管理します。
    /// </summary>
    [XmlRoot("device")]
    public class CXmlDevice
    {
        /// <summary>
        /// 製品名。
        /// </summary>
        [XmlElement("product", IsNullable = true)]
        public string ProductName;

        /// <summary>
        /// ファームウェアのバージョン。
        /// </summary>
        [XmlElement("firmware", IsNullable = true)]
        public string FirmwareVersion;

        public CXmlDevice()
        {
        }
    }
}
