/*
 * Holds a workgroup name. Inside CXmlNetTcpip this serializes as an inner workgroup element within
 * the outer one, for example a workgroup element wrapping another workgroup element that contains
 * the name.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ネットワーク接続設定のワークグループを管理します。
    /// </summary>
    [XmlRoot("workgroup")]
    public class CXmlNetWorkgroup
    {
        /// <summary>
        /// ワークグループ名。
        /// 半角英数文字のみ使用可能です。
        /// </summary>
        [XmlElement("workgroup", IsNullable = true)]
        public string WorkgroupName;

        public CXmlNetWorkgroup()
        {
        }

        /// <summary>
        /// Copies the single string; nothing checks the character rule for the name.
        /// </summary>
        public CXmlNetWorkgroup Clone()
        {
            CXmlNetWorkgroup copy = null;
            try
            {
                copy = new CXmlNetWorkgroup();
                copy.WorkgroupName = this.WorkgroupName;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
