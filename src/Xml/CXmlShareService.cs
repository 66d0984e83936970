/*
 * Groups the Windows, Apple and FTP sharing settings under <shareservice>. Clone copies each one
 * through its own Clone.
 */
using System;

namespace RestoreLib.Xml
{

    /// <summary>
    /// Share services.
    /// </summary>
    [System.Xml.Serialization.XmlRoot("shareservice")]
    public class CXmlShareService
    {
        [System.Xml.Serialization.XmlElement("msshare", IsNullable = true)]
        public CXmlShareServMs MsShare = new CXmlShareServMs();
        [System.Xml.Serialization.XmlElement("appleshare", IsNullable = true)]
        public CXmlEnabler AppleShare = new CXmlEnabler();
        [System.Xml.Serialization.XmlElement("ftp", IsNullable = true)]
        public CXmlEnabler FTPShare = new CXmlEnabler();
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlShareService Clone()
		{
			CXmlShareService ret = null;
			
			try {
				ret = new CXmlShareService();
				
				// Cloned in order. A null entry stops the copy there, and the later services keep
				// the new instance's defaults.
				ret.MsShare = this.MsShare.Clone();
				ret.AppleShare = this.AppleShare.Clone();
				ret.FTPShare = this.FTPShare.Clone();
			} catch (Exception ex) {
			}
			return ret;
		}
    }
}
