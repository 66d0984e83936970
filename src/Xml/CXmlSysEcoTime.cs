/*
 * Holds the default power-off time in minutes, with a Clone that copies that one value.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// デフォルトの電源オフ時間を管理します。
    /// </summary>
    [XmlRoot("ecotime")]
    public class CXmlSysEcoTime
    {
        /// <summary>
        /// 電源オフまでの時間。
        /// 1-9999分の間で指定可能です。
        /// 0の場合は無効、自動電源オフを行わないように設定します。
        /// </summary>
        [XmlElement("minute")]
        public UInt32 Minutes; 

        /// <summary>
        /// Needed by XmlSerializer. Minutes starts at 0, so a fresh instance describes the disabled
        /// setting until Minutes is assigned.
        /// </summary>
        public CXmlSysEcoTime()
        {
        }

        public CXmlSysEcoTime Clone()
        {
            CXmlSysEcoTime copy = null;
            try
            {
                copy = new CXmlSysEcoTime();
                copy.Minutes = this.Minutes;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
