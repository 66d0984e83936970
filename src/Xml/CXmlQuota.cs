/*
 * Holds a per-user share quota whose limit is kept as text, with a copying Clone.
 */
using System;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Share service quota setting for each user.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("quota")]
    public class CXmlQuota
    {
        /// <summary>
        /// Stored and copied as a string; nothing here parses it or checks its range.
        /// </summary>
        [System.Xml.Serialization.XmlElement("limit", IsNullable = true)]
        public string Limit;

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlQuota Clone()
        {
            CXmlQuota ret = null;

            try
            {
                ret = new CXmlQuota();
                ret.Limit = this.Limit;
            }
            catch (Exception)
            {
            }
            return ret;
        }
    }
}
