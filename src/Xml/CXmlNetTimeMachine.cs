/*
 * Adds a share name and a client list to the enable flag it inherits, serialized under
 * <timemachine>.
 */
using System;
using System.Xml.Serialization;

/// TimeMachine設定
namespace RestoreLib.Xml
{
    [XmlRoot("timemachine")]
    public class CXmlNetTimeMachine : CXmlEnabler
    {
        [XmlElement("sharename", IsNullable = true)]
        public string                   ShareName;
        [XmlElement("clientlist",IsNullable = true)]
        public CXmlNetClientList ClientList = new CXmlNetClientList();

        public CXmlNetTimeMachine Clone()
        {
            CXmlNetTimeMachine ret = null;

            try
            {
                ret = new CXmlNetTimeMachine();

                // The inherited Enabled flag has to be copied by hand, because the new instance
                // starts with the default.
                ret.Enabled = this.Enabled;
                ret.ShareName = this.ShareName;
                // The client list is cloned rather than shared, so changes to the copy's clients
                // do not affect this instance.
                ret.ClientList = this.ClientList.Clone();
            }
            catch (Exception ex)
            {
                return ret;
            }
            return ret;
        }
    }

}
