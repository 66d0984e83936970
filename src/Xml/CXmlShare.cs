/*
 * Lists shared folders as repeated sharefolder elements directly under share, with no wrapping
 * list element. The list starts empty, so folders can be added straight away.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 共有フォルダ設定を管理します。
    /// </summary>
    [XmlRoot("share")]
    public class CXmlShare
    {
        /// <summary>
        /// 共有フォルダ一覧。
        /// </summary>
        [XmlElement("sharefolder", IsNullable = true)]
        public List<CXmlShareFolder> FolderList = new List<CXmlShareFolder>();

        public CXmlShare()
        {
        }
    }
}
