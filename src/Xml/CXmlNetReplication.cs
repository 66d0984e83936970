/*
 * Serializes as a replication element with no content.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// レプリケーション設定を管理します。
    /// </summary>
    [XmlRoot("replication")]
    public class CXmlNetReplication
    {


        public CXmlNetReplication()
        {
        }
    }
}
