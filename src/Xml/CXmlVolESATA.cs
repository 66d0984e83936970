/*
 * Describes one e-SATA volume by its port and mode, both written as attributes on an esata
 * element, with a Clone that copies both.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    [XmlRoot("esata")]
    public class CXmlVolESATA
    {
        //ポート番号
        //1-基本ボックスのポート
        //2-拡張ボックスのポート
        [XmlAttribute("port")]
        public int Port;

        //モード
        //"raid" ... RAID 0
        //"std" ... 通常モード
        [XmlAttribute("mode")]
        public string Mode;

        /// <summary>
        /// Mode is copied and serialized as any string, so a value other than the two listed is
        /// kept unchanged.
        /// </summary>
        public CXmlVolESATA Clone()
        {
            CXmlVolESATA copy = null;
            try
            {
                copy = new CXmlVolESATA();
                copy.Port = this.Port;
                copy.Mode = this.Mode;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
