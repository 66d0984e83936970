/*
 * Disk error notification settings: the inherited enabled flag, a repeat attribute for the buzzer,
 * and destination addresses written as repeated mailto elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 本体のディスク異常の通知設定を管理します。
    /// </summary>
    [XmlRoot("diskerrorreport")]
    public class CXmlSysEventDiskerr : CXmlEnabler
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

        public CXmlSysEventDiskerr()
        {
        }

        /// <summary>
        /// Clone copies both flags and copies the address strings into the copy's own list. Adding
        /// or removing an address in one list does not affect the other.
        /// </summary>
        public CXmlSysEventDiskerr Clone()
        {
            CXmlSysEventDiskerr copy = null;
            try
            {
                copy = new CXmlSysEventDiskerr();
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
