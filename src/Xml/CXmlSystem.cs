/*
 * Gathers the device-wide settings groups under one serializable system element, each group a
 * class of its own held in one field. When this type is a member of another, the field's
 * XmlElement name sets the tag written, not the group class's XmlRoot. Every group field starts as
 * a new instance, so XML that omits a group still deserializes to a non-null object. Only LedType
 * starts null. Because IsNullable is set, a null LedType is written as an element marked xsi:nil
 * rather than being left out.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETEC本体のシステム設定を管理します。
    /// </summary>
    [XmlRoot("system")]
    public class CXmlSystem
    {
        /// <summary>
        /// LED輝度。high/medium/low
        /// </summary>
        [XmlElement("led", IsNullable = true)]
        public string LedType;

        /// <summary>
        /// メール通知設定を管理します。
        /// </summary>
        [XmlElement("eventnotice", IsNullable = true)]
        public CXmlSysEventNotice EventNotice = new CXmlSysEventNotice();

        /// <summary>
        /// メール送信設定を管理します。
        /// </summary>
        [XmlElement("mail", IsNullable = true)]
        public CXmlSysMail MailInfo = new CXmlSysMail();

        /// <summary>
        /// UPS設定を管理します。
        /// </summary>
        [XmlElement("ups", IsNullable = true)]
        public CXmlSysUPS UPSInfo = new CXmlSysUPS();

        /// <summary>
        /// 電源管理設定を管理します。
        /// </summary>
        [XmlElement("powersetting", IsNullable = true)]
        public CXmlSysPowerSetting PowerSetting = new CXmlSysPowerSetting();

        /// <summary>
        /// 自動電源オフ設定を管理します。
        /// </summary>
        [XmlElement("eco", IsNullable = true)]
        public CXmlSysEco EcoInfo = new CXmlSysEco();

        /// <summary>
        /// 本体ボタン設定を管理します。
        /// </summary>
        [XmlElement("switch", IsNullable = true)]
        public CXmlSysSwitch SwitchInfo = new CXmlSysSwitch();

        /// <summary>
        /// 定期レポート設定を管理します。
        /// </summary>
        [XmlElement("report", IsNullable = true)]
        public CXmlSysReport Report = new CXmlSysReport();

        /// <summary>
        /// ISSサービス設定を管理します。
        /// </summary>
        [XmlElement("issservice", IsNullable = true)]
        public CXmlSysISSService ISSService = new CXmlSysISSService();

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the object, and the
        /// field initializers run before any values from the XML are assigned.
        /// </summary>
        public CXmlSystem()
        {
        }
    }
}
