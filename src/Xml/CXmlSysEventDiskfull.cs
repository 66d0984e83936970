/*
 * Low disk space notification settings: the inherited enabled flag, a repeat attribute for the
 * buzzer, and destination addresses written as repeated mailto elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 本体のディスク容量不足の通知設定を管理します。
    /// </summary>
    [XmlRoot("diskfullreport")]
    public class CXmlSysEventDiskfull : CXmlEnabler
    {
        /// <summary>
        /// ブザーを繰り返し鳴らすか。
        /// </summary>
        [XmlAttribute("repeat")]
        public bool Repeat;

        /// <summary>
        /// 通知先のメールアドレス。
        /// </summary>
        [XmlElement("mailto", IsNullable = true)]
        public List<string> MailTo = new List<string>();

        public CXmlSysEventDiskfull()
        {
        }

        /// <summary>
        /// Clone gives the copy its own list holding the same address strings. Example: removing
        /// one of two addresses from the copy leaves both in the source.
        /// </summary>
        public CXmlSysEventDiskfull Clone()
        {
            CXmlSysEventDiskfull copy = null;
            try
            {
                copy = new CXmlSysEventDiskfull();
                copy.Enabled = this.Enabled;
                copy.Repeat = this.Repeat;
                copy.MailTo.Clear();
                foreach (string item in this.MailTo)
                {
                    copy.MailTo.Add(item);
                }
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
