/*
 * Mail authentication settings: the method in the type attribute, an optional POP server element,
 * and the sending user as a nested senduser element.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// メール送信の認証方式を管理します。
    /// </summary>
    [XmlRoot("mailauth")]
    public class CXmlSysMailAuth
    {
        /// <summary>
        /// 認証方式。NO/POP/PLAIN/LOGIN/CRAMMD5が指定可能です。
        /// </summary>
        [XmlAttribute("type")]
        public string Type;

        /// <summary>
        /// POPサーバー名。
        /// </summary>
        [XmlElement("popserver", IsNullable = true)]
        public string POPServer;

        /// <summary>
        /// 認証するユーザー。
        /// </summary>
        [XmlElement("senduser", IsNullable = true)]
        public CXmlSysMailSenduser SendUser = new CXmlSysMailSenduser();

        public CXmlSysMailAuth()
        {
        }

        /// <summary>
        /// Clone copies the two strings and hands SendUser to its own Clone. If SendUser is null,
        /// the exception is caught and the copy keeps its new default SendUser.
        /// </summary>
        public CXmlSysMailAuth Clone()
        {
            CXmlSysMailAuth copy = null;
            try
            {
                copy = new CXmlSysMailAuth();
                copy.Type = this.Type;
                copy.POPServer = this.POPServer;
                copy.SendUser = this.SendUser.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
