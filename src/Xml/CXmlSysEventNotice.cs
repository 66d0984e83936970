/*
 * Collects the mail notification settings for eight events, each in its own settings object that
 * starts as a fresh default. Clone calls each object's Clone in declaration order, so the copy
 * shares no nested object or address list with this one.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETEC本体のメール通知設定を管理します。
    /// </summary>
    [XmlRoot("eventnotice")]
    public class CXmlSysEventNotice
    {
        /// <summary>
        /// 転送ログに関する通知設定を管理します。
        /// </summary>
        [XmlElement("backup", IsNullable = true)]
        public CXmlSysEventBackup Backup = new CXmlSysEventBackup();

        /// <summary>
        /// システムログに関する通知設定を管理します。
        /// </summary>
        [XmlElement("syslog", IsNullable = true)]
        public CXmlSysEventSyslog Syslog = new CXmlSysEventSyslog();

        /// <summary>
        /// 本体の電源オンに関する通知設定を管理します。
        /// </summary>
        [XmlElement("poweron", IsNullable = true)]
        public CXmlSysEventPower PowerOn = new CXmlSysEventPower();

        /// <summary>
        /// 本体の温度異常に関する通知設定を管理します。
        /// </summary>
        [XmlElement("temparature", IsNullable = true)]
        public CXmlSysEventTemp Temparature = new CXmlSysEventTemp();

        /// <summary>
        /// 本体のディスク異常に関する通知設定を管理します。
        /// </summary>
        [XmlElement("diskerror", IsNullable = true)]
        public CXmlSysEventDiskerr DiskError = new CXmlSysEventDiskerr();

        /// <summary>
        /// 本体のディスク容量不足に関する通知設定を管理します。
        /// </summary>
        [XmlElement("diskfull", IsNullable = true)]
        public CXmlSysEventDiskfull DiskFull = new CXmlSysEventDiskfull();

        /// <summary>
        /// 本体のユーザー制限に関する通知設定を管理します。
        /// </summary>
        [XmlElement("quota", IsNullable = true)]
        public CXmlSysEventQuota Quota = new CXmlSysEventQuota();

        /// <summary>
        /// 本体のUPS接続に関する通知設定を管理します。
        /// </summary>
        [XmlElement("ups", IsNullable = true)]
        public CXmlSysEventUPS UPS = new CXmlSysEventUPS();

        /// <summary>
        /// Needed by XmlSerializer. The field initializers supply the eight default objects, so a
        /// new instance serializes with every event element present.
        /// </summary>
        public CXmlSysEventNotice()
        {
        }

        /// <summary>
        /// No member is checked for null. The first null one throws, and the catch returns the copy
        /// with clones up to that member and defaults from it onward. For example, a null
        /// Temparature keeps cloned Backup, Syslog and PowerOn but leaves default Temparature,
        /// DiskError, DiskFull, Quota and UPS.
        /// </summary>
        public CXmlSysEventNotice Clone()
        {
            CXmlSysEventNotice copy = null;
            try
            {
                copy = new CXmlSysEventNotice();
                copy.Backup = this.Backup.Clone();
                copy.Syslog = this.Syslog.Clone();
                copy.PowerOn = this.PowerOn.Clone();
                copy.Temparature = this.Temparature.Clone();
                copy.DiskError = this.DiskError.Clone();
                copy.DiskFull = this.DiskFull.Clone();
                copy.Quota = this.Quota.Clone();
                copy.UPS = this.UPS.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
