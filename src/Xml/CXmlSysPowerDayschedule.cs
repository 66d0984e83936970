/*
 * One weekday's power schedule: the day attribute plus on and off times, each a CXmlSysPowerTime
 * with its own enabled flag.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 曜日ごとの電源スケジュールを管理します。
    /// </summary>
    [XmlRoot("dayschedule")]
    public class CXmlSysPowerDayschedule
    {
        /// <summary>
        /// 曜日。Sunday-Saturday
        /// </summary>
        [XmlAttribute("day")]
        public string Day;

        /// <summary>
        /// 電源オンの時刻。
        /// </summary>
        [XmlElement("on", IsNullable = true)]
        public CXmlSysPowerTime OnTime = new CXmlSysPowerTime();

        /// <summary>
        /// 電源オフの時刻。
        /// </summary>
        [XmlElement("off", IsNullable = true)]
        public CXmlSysPowerTime OffTime = new CXmlSysPowerTime();

        public CXmlSysPowerDayschedule()
        {
        }

        /// <summary>
        /// Clone copies Day and clones both times, so the copy owns separate time objects. If
        /// OnTime is null, the exception is caught and the copy keeps its fresh default OnTime and
        /// OffTime.
        /// </summary>
        public CXmlSysPowerDayschedule Clone()
        {
            CXmlSysPowerDayschedule copy = null;
            try
            {
                copy = new CXmlSysPowerDayschedule();
                copy.Day = this.Day;
                copy.OnTime = this.OnTime.Clone();
                copy.OffTime = this.OffTime.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
