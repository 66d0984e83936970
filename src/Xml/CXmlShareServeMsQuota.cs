using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace RestoreLib.Xml
{
    [XmlRoot("quota")]
    public class CXmlShareServeMsQuota : CXmlEnabler
    {
        [XmlElement("limit")]
        public string Limit;

        public CXmlShareServeMsQuota Clone()
        {
            CXmlShareServeMsQuota clone = null;

            try
            {
                clone = new CXmlShareServeMsQuota();

                clone.Enabled = Enabled;
                // If Limit is null the exception is swallowed, so the returned copy keeps Enabled
                // but has a null Limit.
                clone.Limit   = (string)Limit.Clone();
            }
            catch (Exception) { }

            return clone;
        }
    }
}
