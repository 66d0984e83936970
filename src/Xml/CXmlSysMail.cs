/*
 * Holds the mail notification settings on top of the inherited enable flag. With no XmlRoot, the
 * element name comes from the field that holds this object.
 */
using System;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Mail notification configuration.
    /// </summary>
    public class CXmlSysMail : CXmlEnabler
    {
        [System.Xml.Serialization.XmlElement("smtp", IsNullable = true)]
        public CXmlSysMailSMTP SMTPServer = new CXmlSysMailSMTP();
        [System.Xml.Serialization.XmlElement("mailfrom", IsNullable = true)]
        public string MailFrom;
        [System.Xml.Serialization.XmlElement("mailauth", IsNullable = true)]
        public CXmlSysMailAuth MailAuth = new CXmlSysMailAuth();
        /// <summary>
        /// XmlSerializer keeps this initializer value when the encode element is missing from the
        /// XML.
        /// </summary>
        [System.Xml.Serialization.XmlElement("encode", IsNullable = true)]
        public string Encoding = "ISO-2022-JP";
        /// <summary>
        /// Not marked nullable, unlike the other elements here, so a null list is left out of the
        /// output rather than written as nil.
        /// </summary>
        [System.Xml.Serialization.XmlElement("mailtolist")]
        public CXmlSysMailTolist MailtoList = new CXmlSysMailTolist();
        
        /// <summary>
        /// Clone
        /// </summary>
        /// <returns></returns>
        public CXmlSysMail Clone()
		{
			CXmlSysMail ret = null;
			
			try {
				ret = new CXmlSysMail();
				
				// Strings and the flag are copied directly, while the SMTP, auth and recipient
				// objects are cloned. If any of those Clones throws, the fields after it keep
				// their defaults.
				ret.Enabled = this.Enabled;
				ret.SMTPServer = this.SMTPServer.Clone();
				ret.MailFrom = this.MailFrom;
				ret.MailAuth = this.MailAuth.Clone();
				ret.Encoding = this.Encoding;
				ret.MailtoList = this.MailtoList.Clone();
			} catch (Exception ex) {
			}
			return ret;
		}
    }

}
