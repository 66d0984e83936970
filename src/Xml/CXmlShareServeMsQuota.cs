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
                // Limit is copied as raw text, with no parsing or range check.
                clone.Limit   = Limit;
            }
            catch (Exception) { }

            return clone;
        }
    }
}
