/*
 * Holds a host name and description for XML serialization, with a field-by-field Clone.
 */
using System;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Host info.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("host")]
    public class CXmlNetHost
    {
        /// <summary>
        /// With IsNullable set, a null name is written as an xsi:nil element instead of being left
        /// out.
        /// </summary>
        [System.Xml.Serialization.XmlElement("name", IsNullable = true)]
        public string HostName;
        [System.Xml.Serialization.XmlElement("desc", IsNullable = true)]
        public string HostDescription;

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlNetHost Clone()
		{
			CXmlNetHost ret = null;
			
			try {
				ret = new CXmlNetHost();
				
				// Strings are immutable, so sharing the references gives an independent copy.
				ret.HostName = this.HostName;
				ret.HostDescription = this.HostDescription;
			} catch (Exception ex) {
			}
			return ret;
		}
    }
}
