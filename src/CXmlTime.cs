/*
 * Holds an hour and minute pair serialized under <time>. Clone makes a field-by-field copy.
 */
using System;

namespace RestoreLib
{
    /// <summary>
    /// NTP time setting.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("time")]
    public class CXmlTime
    {
        /// <summary>
        /// No range is enforced, so any uint value is stored and serialized as given.
        /// </summary>
        [System.Xml.Serialization.XmlElement("hour")]
        public uint TimeHour;
        [System.Xml.Serialization.XmlElement("minute")]
        public uint TimeMinites;

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlTime Clone()
        {
            // Returns a new instance with both values copied.
            CXmlTime ret = null;

            try
            {
                ret = new CXmlTime();

                ret.TimeHour = this.TimeHour;
                ret.TimeMinites = this.TimeMinites;
            }
            catch (Exception)
            {
            }
            return ret;
        }
    }
    
}
