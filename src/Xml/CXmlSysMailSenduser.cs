/*
 * Holds the mail sender's user name and password as plain strings. Each is written as a nil
 * element when null.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETECのメール送信者情報を管理します。
    /// </summary>
    [XmlRoot("senduser")]
    public class CXmlSysMailSenduser
    {
        /// <summary>
        /// 送信者アドレスユーザー名。
        /// xxxxxx@から@を除いた部分。
        /// </summary>
        [XmlElement("name", IsNullable = true)]
        public string UserName;

        /// <summary>
        /// パスワード。
        /// </summary>
        [XmlElement("passwd", IsNullable = true)]
        public string Password;

        public CXmlSysMailSenduser()
        {

        }

        /// <summary>
        /// Copies both strings exactly as stored; this class applies no transformation to Password.
        /// </summary>
        public CXmlSysMailSenduser Clone()
        {
            CXmlSysMailSenduser copy = null;
            try
            {
                copy = new CXmlSysMailSenduser();
                copy.UserName = this.UserName;
                copy.Password = this.Password;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
