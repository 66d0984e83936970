using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace RestoreLib.Xml
{
    [XmlRoot("nameelement")]
    public class CXmlNameElement
    {
        [XmlElement("name", IsNullable=true)]
        public string Name;

        public CXmlNameElement()
        {
        }

        public CXmlNameElement(string name)
        {
            Name = name;
        }

        public CXmlNameElement Clone()
        {
            CXmlNameElement clone = null;

            try
            {
                clone = new CXmlNameElement();

                // Strings are immutable, so sharing the reference is a full copy.
                clone.Name = Name;
            }
            catch (Exception) { }

            return clone;
        }
    }
}
