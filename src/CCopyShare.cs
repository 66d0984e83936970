/*
 * Describes a network share by host, share name and user, as a share element for XmlSerializer.
 */
using System.Xml.Serialization;

namespace RestoreLib
{
    [XmlRoot("share")]
    public class CCopyShare
    {
        public CCopyShare()
        {
        }

        [XmlElement("hostname")]
        public string HostName;

        [XmlElement("sharename")]
        public string ShareName;

        [XmlElement("username")]
        public string UserName;

        [XmlElement("password")]
        public string userPassword;

        const string DESKEY = "DES_KEY_PLACEHOLDER" ;
        /// <summary>
        /// This property is kept out of the XML. Reading it returns CDESTools.DecryptString of
        /// userPassword with DESKEY, and assigning it stores CDESTools.EncryptString of the value,
        /// so only the userPassword element is serialized.
        /// </summary>
        [XmlIgnore]
        public string UserPassword
        {
            get {
                return CDESTools.DecryptString(userPassword, DESKEY) ;
}
            set {
                userPassword = CDESTools.EncryptString(value, DESKEY) ;
}
        }
    }
}
