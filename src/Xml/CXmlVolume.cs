/*
 * Holds the volume settings: the active repair setting plus lists of eSATA and USB volumes. Clone
 * copies every part and keeps null entries as null.
 */
using System;
using System.Collections.Generic;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Volume setiing.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("volume")]
    public class CXmlVolume
    {
        [System.Xml.Serialization.XmlElement("activerepair", IsNullable = true)]
        public CXmlVolAcriveRepair ActiveRepair = new CXmlVolAcriveRepair();
        /// <summary>
        /// Repeated &lt;esata&gt; elements. With IsNullable set, a null entry is written as nil.
        /// </summary>
        [System.Xml.Serialization.XmlElement("esata", IsNullable = true)]
        public List<CXmlVolESATA> VolESATA = new List<CXmlVolESATA>();
        [System.Xml.Serialization.XmlElement("usb", IsNullable = true)]
        public List<CXmlVolUSB> VolUSB = new List<CXmlVolUSB>();
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlVolume Clone()
		{
			CXmlVolume ret = null;
			
			try {
				ret = new CXmlVolume();
				
                // A null ActiveRepair stays null instead of stopping the Clone.
                ret.ActiveRepair = this.ActiveRepair == null ? null : this.ActiveRepair.Clone();

				ret.VolESATA.Clear();
				
				foreach(CXmlVolESATA one in this.VolESATA) {
					// Null entries are kept as null, so the copy has the same count and order as
					// the original.
					ret.VolESATA.Add(one == null ? null : one.Clone());
				}
				
				ret.VolUSB.Clear();
				
				foreach(CXmlVolUSB one in this.VolUSB) {
					// Handled the same way as the eSATA list.
					ret.VolUSB.Add(one == null ? null : one.Clone());
				}
			} catch (Exception ex) {
			}
			return ret;
		}
    }
    
}
