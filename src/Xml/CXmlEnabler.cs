/*
 * Base for settings that can be switched on or off, carrying an enabled attribute. This Clone
 * builds only a CXmlEnabler, so derived classes copy Enabled themselves in their own Clone
 * methods.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 有効・無効の設定を管理します。
    /// </summary>
    public class CXmlEnabler
    {
        /// <summary>
        /// 有効の場合はtrue、無効はfalseを設定します。
        /// </summary>
        [XmlAttribute("enabled")]
        public bool Enabled;

        public CXmlEnabler()
        {
        }

        public CXmlEnabler Clone()
        {
            CXmlEnabler copy = null;
            try
            {
                copy = new CXmlEnabler();
                copy.Enabled = this.Enabled;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
