using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    [XmlRoot("ups")]
    public class CXmlSysEventUPS : CXmlEnabler
    {
        [XmlElement("mailto", IsNullable = true)]
        public List<string> MailTo = new List<string>();

        public CXmlSysEventUPS()
        {
        }

        public CXmlSysEventUPS Clone()
        {
            CXmlSysEventUPS copy = null;
            try
            {
                copy = new CXmlSysEventUPS();
                copy.Enabled = this.Enabled;
                copy.MailTo.Clear();
                foreach (string mailto in this.MailTo)
                {
                    copy.MailTo.Add((String)mailto.Clone());
                }
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
