/*
 * Holds the serializable user list, where each user is a repeated user element directly inside the
 * list element. The list starts empty, so XML with no users still gives a non-null collection.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETEC本体に登録するユーザー一覧を管理します。
    /// </summary>
    [XmlRoot("userlist")]
    public class CXmlUserList
    {
        /// <summary>
        /// ユーザー一覧。
        /// </summary>
        [XmlElement("user", IsNullable = true)]
        public List<CXmlUser> UserList = new List<CXmlUser>();

        public CXmlUserList()
        {
        }
    }
}
