/*
 * Holds the enabled flag and minute count for the built-in disk's power-off, with a Clone that
 * copies both values.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 内蔵データ転送ディスクドライブの自動電源オフ設定を管理します。
    /// </summary>
    public class CXmlSysEcoTargetBuiltin
    {
        /// <summary>
        /// 電源オフ設定の有効か無効か。
        /// 有効にする場合はtrue、無効にする場合はfalse。
        /// </summary>
        [XmlAttribute("enabled")]
        public Boolean Enabled;

        /// <summary>
        /// 電源オフまでの時間。
        /// 1-9999分の間で指定可能です。
        /// 
        /// defaulttimeより優先されます。
        /// </summary>
        [XmlElement("minute")]
        public UInt32 Minutes;

        public CXmlSysEcoTargetBuiltin()
        {
        }

        /// <summary>
        /// Both fields are value types, so assignment gives a fully independent copy. Nothing here
        /// checks Minutes against a range; UInt32 only rules out negative values.
        /// </summary>
        public CXmlSysEcoTargetBuiltin Clone()
        {
            CXmlSysEcoTargetBuiltin copy = null;
            try
            {
                copy = new CXmlSysEcoTargetBuiltin();
                copy.Enabled = this.Enabled;
                copy.Minutes = this.Minutes;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
