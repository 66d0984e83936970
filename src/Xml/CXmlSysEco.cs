/*
 * Holds the automatic power-off settings: a default time, one built-in disk setting, and lists for
 * e-SATA and USB disks. Each list is written as repeated esata or usb elements with no wrapper.
 * Because there is no XmlRoot, a document rooted at this class uses the class name as its element
 * name. Clone copies every member.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 自動電源オフ設定を管理します。
    /// </summary>
    public class CXmlSysEco
    {
        /// <summary>
        /// デフォルトの電源オフ設定を管理します。
        /// </summary>
        [XmlElement("defaulttime", IsNullable = true)]
        public CXmlSysEcoTime DefaultTime = new CXmlSysEcoTime();

        /// <summary>
        /// 内蔵データ転送ディスクの電源オフ設定を管理します。
        /// </summary>
        [XmlElement("internal", IsNullable = true)]
        public CXmlSysEcoTargetBuiltin BuiltinDisk = new CXmlSysEcoTargetBuiltin();

        /// <summary>
        /// e-SATAディスクの電源オフ設定を管理します。
        /// </summary>
        [XmlElement("esata", IsNullable = true)]
        public List<CXmlSysEcoTargetExtra> ESATADisk = new List<CXmlSysEcoTargetExtra>();

        /// <summary>
        /// USBディスクの電源オフ設定を管理します。
        /// </summary>
        [XmlElement("usb", IsNullable = true)]
        public List<CXmlSysEcoTargetExtra> USBDisk = new List<CXmlSysEcoTargetExtra>();

        public CXmlSysEco()
        {
        }

        /// <summary>
        /// DefaultTime and BuiltinDisk must not be null. A null one throws, and the catch returns
        /// the copy with empty disk lists.
        /// </summary>
        public CXmlSysEco Clone()
        {
            CXmlSysEco copy = null;
            try
            {
                copy = new CXmlSysEco();
                copy.DefaultTime = this.DefaultTime.Clone();
                copy.BuiltinDisk = this.BuiltinDisk.Clone();
                // The new list is already empty, so Clear removes nothing here. Items are cloned
                // one by one, so the copy shares no entry with this object. A null entry stops the
                // copy at that point; for example, a null entry in ESATADisk also leaves USBDisk
                // empty.
                copy.ESATADisk.Clear();
                foreach (CXmlSysEcoTargetExtra item in this.ESATADisk)
                {
                    copy.ESATADisk.Add(item.Clone());
                }
                copy.USBDisk.Clear();
                foreach (CXmlSysEcoTargetExtra item in this.USBDisk)
                {
                    copy.USBDisk.Add(item.Clone());
                }
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
