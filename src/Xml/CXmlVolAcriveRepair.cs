/*
 * Holds the serializable schedule for the volume integrity check: an inherited on/off flag, the
 * weekdays to run on and a time of day. Clone copies all three into a new object.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 整合性チェックのスケジュールを管理します。
    /// </summary>
    [XmlRoot("activerepair")]
    public class CXmlVolAcriveRepair : CXmlEnabler
    {
        /// <summary>
        /// 実行する曜日。Sun-Sat
        /// </summary>
        [XmlElement("weekday", IsNullable = true)]
        public List<string> ScheduleWeekday = new List<string>();

        /// <summary>
        /// 実行する時刻。
        /// </summary>
        [XmlElement("time", IsNullable = true)]
        public CXmlTime ScheduleTime = new CXmlTime();

        public CXmlVolAcriveRepair()
        {
        }

        /// <summary>
        /// Adds each weekday string to the new object's own list, so editing the copy's days leaves
        /// this schedule's list unchanged. The time is copied through CXmlTime.Clone, and the
        /// Enabled flag is assigned directly.
        /// </summary>
        public CXmlVolAcriveRepair Clone()
        {
            CXmlVolAcriveRepair copy = null;
            try
            {
                copy = new CXmlVolAcriveRepair();
                copy.Enabled = this.Enabled;
                copy.ScheduleWeekday.Clear();
                foreach (string item in this.ScheduleWeekday)
                {
                    copy.ScheduleWeekday.Add(item);
                }
                copy.ScheduleTime = this.ScheduleTime.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
