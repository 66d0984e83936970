/*
 * Describes the Windows file sharing service: the inherited enable flag plus trash, hidden and
 * quota sub-settings. Clone copies each part.
 */
using System;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Windows file sharing service.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("msshare")]
    public class CXmlShareServMs : CXmlEnabler
    {
        [System.Xml.Serialization.XmlElement("trash")]
        public CXmlEnabler Trash = new CXmlEnabler();
        [System.Xml.Serialization.XmlElement("hidden")]
        public CXmlEnabler Hidden = new CXmlEnabler();
        [System.Xml.Serialization.XmlElement("quota", IsNullable = true)]
        public CXmlShareServeMsQuota Quota = new CXmlShareServeMsQuota();

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlShareServMs Clone()
        {
            CXmlShareServMs ret = null;

            try
            {
                ret = new CXmlShareServMs();

                // Enabled comes from CXmlEnabler and has to be copied explicitly, because the new
                // instance starts with its default.
                ret.Enabled = this.Enabled;
                ret.Trash = this.Trash.Clone();
                ret.Hidden = this.Hidden.Clone();
                // Each sub-setting is cloned in order. If one is null, Clone stops at that step
                // and the remaining fields keep the new instance's defaults.
                ret.Quota = this.Quota.Clone();
            }
            catch (Exception)
            {
            }
            return ret;
        }
    }
}
