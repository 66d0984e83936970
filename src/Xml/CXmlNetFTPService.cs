/*
 * Serializes as an ftpservice element with no content.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// FTPサービス設定を管理します。
    /// </summary>
    [XmlRoot("ftpservice")]
    public class CXmlNetFTPService
    {


        public CXmlNetFTPService()
        {
        }
    }
}
