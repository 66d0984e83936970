/*
 * Holds the enabled flag from CXmlEnabler and the addresses that receive system-log mail.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    [XmlRoot("systemlog")]
    public class CXmlSysEventSyslog : CXmlEnabler
    {
        [XmlElement("mailto", IsNullable = true)]
        public List<string> MailTo = new List<string>();

        public CXmlSysEventSyslog()
        {
        }

        /// <summary>
        /// The copy gets a new list with the same strings. A list holding two addresses serializes
        /// as two mailto elements in both objects.
        /// </summary>
        public CXmlSysEventSyslog Clone()
        {
            CXmlSysEventSyslog copy = null;
            try
            {
                copy = new CXmlSysEventSyslog();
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
