/*
 * Holds the enabled flag from CXmlEnabler and the power-on notification addresses, which
 * XmlSerializer writes as repeated mailto elements.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETECの電源オンの際に通知するメール設定を管理します。
    /// </summary>
    [XmlRoot("power")]
    public class CXmlSysEventPower : CXmlEnabler
    {
        /// <summary>
        /// 送信先アドレス。
        /// 複数指定可能です。
        /// </summary>
        [XmlElement("mailto", IsNullable = true)]
        public List<string> MailTo = new List<string>();

        public CXmlSysEventPower()
        {
        }

        /// <summary>
        /// Copies the addresses into the copy's own list, so the two objects can change their lists
        /// separately; the strings are shared but immutable. Two addresses in this list produce two
        /// mailto elements in either object.
        /// </summary>
        public CXmlSysEventPower Clone()
        {
            CXmlSysEventPower copy = null;
            try
            {
                copy = new CXmlSysEventPower();
                copy.Enabled = this.Enabled;
                copy.MailTo.Clear();
                foreach (string mailto in this.MailTo)
                {
                    copy.MailTo.Add(mailto);
                }
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
