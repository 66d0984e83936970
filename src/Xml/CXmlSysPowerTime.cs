/*
 * A clock time for switching power, with hour and minute elements and the inherited enabled flag.
 * Inside CXmlSysPowerDayschedule it is written as the on or off element, so the powertime root
 * name applies only when it is serialized on its own.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 電源オン・オフの時刻を管理します。
    /// </summary>
    [XmlRoot("powertime")]
    public class CXmlSysPowerTime : CXmlEnabler
    {
        /// <summary>
        /// 時。
        /// </summary>
        [XmlElement("hour")]
        public uint Hour;

        /// <summary>
        /// 分。
        /// </summary>
        [XmlElement("minute")]
        public uint Minutes;

        public CXmlSysPowerTime()
        {
        }

        /// <summary>
        /// Clone copies Enabled, Hour and Minutes. No range is enforced, so a value such as hour 25
        /// is copied as it is.
        /// </summary>
        public CXmlSysPowerTime Clone()
        {
            CXmlSysPowerTime copy = null;
            try
            {
                copy = new CXmlSysPowerTime();
                copy.Enabled = this.Enabled;
                copy.Hour = this.Hour;
                copy.Minutes = this.Minutes;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
