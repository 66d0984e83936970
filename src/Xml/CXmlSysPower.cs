/*
 * Holds two power settings types: the UPS shutdown delay in minutes and the power options
 * (auto-resume and schedule). Each has a field-by-field Clone.
 */
using System;

namespace RestoreLib.Xml
{
    /// <summary>
    /// UPS shutdown time.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("upsshutdown")]
    public class CXmlSysUPSTime
    {
        /// <summary>
        /// An unsigned count of minutes. Nothing here limits its range.
        /// </summary>
        [System.Xml.Serialization.XmlElement("minute")]
        public uint Minutes;

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlSysUPSTime Clone()
		{
			CXmlSysUPSTime ret = null;
			
			try {
				ret = new CXmlSysUPSTime();
				
				// A value copy, so the clone does not depend on this instance.
				ret.Minutes = this.Minutes;
			} catch (Exception ex) {
			}
			return ret;
		}
    }

    /// <summary>
    /// Power settings.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("powersetting")]
    public class CXmlSysPowerSetting
    {
        /// <summary>
        /// The auto-resume switch, written as a nil element when it is null.
        /// </summary>
        [System.Xml.Serialization.XmlElement("autoresume", IsNullable = true)]
        public CXmlEnabler AutoResume = new CXmlEnabler();
        [System.Xml.Serialization.XmlElement("powerschedule", IsNullable = true)]
        public CXmlSysPowerSchedule PowerSchedule = new CXmlSysPowerSchedule();
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlSysPowerSetting Clone()
		{
			CXmlSysPowerSetting ret = null;
			
			try {
				ret = new CXmlSysPowerSetting();
				
				// Both parts are cloned without a null check. If one is null, the copy keeps the
				// new instance's default object for it and for anything after it.
				ret.AutoResume = this.AutoResume.Clone();
				ret.PowerSchedule = this.PowerSchedule.Clone();
			} catch (Exception ex) {
			}
			return ret;
		}
    }

}
