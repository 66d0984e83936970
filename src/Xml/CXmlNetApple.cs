/*
 * Groups the timemachine settings under applenetwork. The field starts as a new instance, so it
 * stays non-null unless it is set to null or read from an xsi:nil element.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// Appleネットワーク設定を管理します。
    /// </summary>
    [XmlRoot("applenetwork")]
    public class CXmlNetApple
    {
        /// <summary>
        /// TimeMachine設定を管理します。
        /// </summary>
        [XmlElement("timemachine", IsNullable = true)]
        public CXmlNetTimeMachine TimeMachine = new CXmlNetTimeMachine();

        public CXmlNetApple()
        {
        }
    }
}
