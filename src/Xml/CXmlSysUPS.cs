/*
 * Holds the serializable UPS settings node, which pairs the shutdown-delay settings with an on/off
 * flag for UPS warnings. Both fields start as fresh instances, so an element absent from the XML
 * keeps its default object.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// UPS設定を管理します。
    /// </summary>
    [XmlRoot("ups")]
    public class CXmlSysUPS
    {
        /// <summary>
        /// シャットダウンまでの時間を管理します。
        /// </summary>
        [XmlElement("upsshutdown", IsNullable = true)]
        public CXmlSysUPSTime UPSTime = new CXmlSysUPSTime();

        /// <summary>
        /// UPS警告の有効・無効を管理します。
        /// </summary>
        [XmlElement("warning", IsNullable = true)]
        public CXmlEnabler Warning = new CXmlEnabler();

        public CXmlSysUPS()
        {
        }
    }
}
