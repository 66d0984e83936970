/*
 * One mail destination, made up of address and encoding elements under mailtoinfo. Both are
 * nullable, so a null value is written as xsi:nil.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// メールの送信先を管理します。
    /// </summary>
    [XmlRoot("mailtoinfo")]
    public class CXmlMailto
    {
        /// <summary>
        /// 送信先アドレス。
        /// </summary>
        [XmlElement("address", IsNullable = true)]
        public string ToAddress;

        /// <summary>
        /// メールのエンコーディング。
        /// </summary>
        [XmlElement("encode", IsNullable = true)]
        public string Encoding;

        public CXmlMailto()
        {
        }

        /// <summary>
        /// Clone shares both string references. Strings are immutable, so the copy can be changed
        /// without affecting the source.
        /// </summary>
        public CXmlMailto Clone()
        {
            CXmlMailto copy = null;
            try
            {
                copy = new CXmlMailto();
                copy.ToAddress = this.ToAddress;
                copy.Encoding = this.Encoding;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
