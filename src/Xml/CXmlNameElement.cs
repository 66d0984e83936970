using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace RestoreLib.Xml
{
    [XmlRoot("nameelement")]
    public class CXmlNameElement
    {
        /// <summary>
        /// IsNullable writes a null Name as an element marked xsi:nil instead of leaving it out.
        /// </summary>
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

                // A null Name throws here. The catch swallows it, so the copy comes back with Name
                // still null rather than as null.
                clone.Name = (string)Name.Clone();
            }
            catch (Exception) { }

            return clone;
        }
    }
}
