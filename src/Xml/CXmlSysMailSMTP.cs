/*
 * Holds the SMTP server name and port under smtp. Port is a uint, so it is always written and
 * reads as 0 when the port element is absent.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// メール送信に使うSMTPサーバーを管理します。
    /// </summary>
    [XmlRoot("smtp")]
    public class CXmlSysMailSMTP
    {
        /// <summary>
        /// SMTPサーバー名。
        /// </summary>
        [XmlElement("server", IsNullable = true)]
        public string SMTPServer;

        /// <summary>
        /// ポート番号。
        /// </summary>
        [XmlElement("port")]
        public uint Port;

        public CXmlSysMailSMTP()
        {
        }

        /// <summary>
        /// Clone copies the name and the port value, leaving the copy independent.
        /// </summary>
        public CXmlSysMailSMTP Clone()
        {
            CXmlSysMailSMTP copy = null;
            try
            {
                copy = new CXmlSysMailSMTP();
                copy.SMTPServer = this.SMTPServer;
                copy.Port = this.Port;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
