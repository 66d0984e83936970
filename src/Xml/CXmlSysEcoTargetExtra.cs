/*
 * Holds the power-off setting for one USB or e-SATA disk: port, raid and enabled attributes, plus
 * a minute count. CXmlSysEco keeps lists of these, and Clone copies all four values.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// USB/e-SATAディスクドライブの自動電源オフ設定を管理します。
    /// </summary>
    public class CXmlSysEcoTargetExtra
    {
        /// <summary>
        /// ディスクドライブのポート番号。
        /// 基本装置は1、拡張装置は2、拡張装置2は3。
        /// </summary>
        [XmlAttribute("port")]
        public Int32 Port;
   
        /// <summary>
        /// RAIDかどうか。
        /// 
        /// USBの場合は無視。
        /// ESATAで、RAIDの場合はtrue、通常モードの場合はfalse。
        /// </summary>
        [XmlAttribute("raid")]
        public Boolean IsRaid;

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

        public CXmlSysEcoTargetExtra()
        {
        }

        /// <summary>
        /// All four fields are value types, so the copy is fully independent. Values are copied as
        /// stored: a USB entry keeps whatever IsRaid holds, and a Port outside 1 to 3 is not
        /// rejected.
        /// </summary>
        public CXmlSysEcoTargetExtra Clone()
        {
            CXmlSysEcoTargetExtra copy = null;
            try
            {
                copy = new CXmlSysEcoTargetExtra();
                copy.Port = this.Port;
                copy.IsRaid = this.IsRaid;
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
