/*
 * Holds the enabled flag from CXmlEnabler and the addresses notified on a temperature error.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    [XmlRoot("temperror")]
    public class CXmlSysEventTemp : CXmlEnabler
    {
        [XmlElement("mailto", IsNullable = true)]
        public List<string> MailTo = new List<string>();

        public CXmlSysEventTemp()
        {
        }

        /// <summary>
        /// Builds an independent address list for the copy. When this MailTo is empty, the copy's
        /// list stays empty and no mailto element is written.
        /// </summary>
        public CXmlSysEventTemp Clone()
        {
            CXmlSysEventTemp copy = null;
            try
            {
                copy = new CXmlSysEventTemp();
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
