/*
 * Wraps the saved settings file: plain version, password flag and save time, plus two encrypted
 * strings (the key and the settings XML) that CFileUtil writes and reads back through
 * XmlSerializer.
 */
using System;
using System.Xml.Serialization;
using System.Xml;
using System.Security.Cryptography;

namespace RestoreLib
{
    [XmlRoot("zalnetecrestore")]
    public class CDataFile
    {
        /// <summary>アプリバージョン</summary>
        [XmlElement("version")]
        public string   AppVersion;
        /// <summary>パスワードの有無</summary>
        [XmlElement("passwordexists")]
        public bool     PasswordExists;
        /// <summary>暗号化キー</summary>
        [XmlElement("key")]
        public string   EncryptedKey;
        /// <summary>保存日時</summary>
        [XmlElement("createtime")]
        public DateTime CreateTime = DateTime.Now;
        /// <summary>ZALNETECデータ(XML)</summary>
        [XmlElement("data")]
        public string   ZalnetecData;
    }
}
