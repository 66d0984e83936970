/*
 * Holds the link settings: a place, a user name, and two on/off switches for status and mail
 * monitoring. Clone copies both switches through their own Clone methods before copying the two
 * strings.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETECのISS連携設定を管理します。
    /// </summary>
    [XmlRoot("isssetting")]
    public class CXmlSysISSSetting
    {
        /// <summary>
        /// 監視設置場所。
        /// </summary>
        [XmlElement("place", IsNullable = true)]
        public string Place;

        /// <summary>
        /// ISSのユーザー名。
        /// </summary>
        [XmlElement("issid", IsNullable = true)]
        public string ISSId;

        /// <summary>
        /// 装置状態変化を監視する設定かどうか。
        /// trueの場合は監視する、falseの場合は監視しない。
        /// </summary>
        [XmlElement("statuswatch", IsNullable = true)]
        public CXmlEnabler StatusWatch = new CXmlEnabler();

        /// <summary>
        /// メール状態変化を監視する設定かどうか。
        /// trueの場合は監視する、falseの場合は監視しない。
        /// </summary>
        [XmlElement("mailwatch", IsNullable = true)]
        public CXmlEnabler MailWatch = new CXmlEnabler();

        public CXmlSysISSSetting()
        {
        }

        /// <summary>
        /// The switches are cloned first, so a null StatusWatch throws before anything is set, and
        /// the catch returns a copy with default switches and null Place and ISSId. A null
        /// MailWatch keeps the cloned StatusWatch but still leaves both strings null.
        /// </summary>
        public CXmlSysISSSetting Clone()
        {
            CXmlSysISSSetting copy = null;
            try
            {
                copy = new CXmlSysISSSetting();
                copy.StatusWatch = this.StatusWatch.Clone();
                copy.MailWatch = this.MailWatch.Clone();
                copy.Place = this.Place;
                copy.ISSId = this.ISSId;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
