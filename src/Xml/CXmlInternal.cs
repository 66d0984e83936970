/*
 * Holds the model name as the model element of internal. A null name is written as an xsi:nil
 * element.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 内部情報を管理します。
    /// </summary>
    [XmlRoot("internal")]
    public class CXmlInternal
    {
        /// <summary>
        /// モデル名。
        /// </summary>
        [XmlElement("model", IsNullable = true)]
        public string ModelName;

        public CXmlInternal()
        {
        }
    }
}
