/*
 * Holds user names as repeated user elements directly under userlist.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 共有フォルダやグループに登録するユーザー一覧を管理します。
    /// </summary>
    [XmlRoot("userlist")]
    public class CXmlShareUserList
    {
        /// <summary>
        /// ユーザー名の一覧。
        /// </summary>
        [XmlElement("user", IsNullable = true)]
        public List<CXmlNameElement> UserList = new List<CXmlNameElement>();

        public CXmlShareUserList()
        {
        }

        /// <summary>
        /// Clone builds a new list and clones each CXmlNameElement, so adding, removing or editing
        /// entries in the copy leaves this list alone. A null entry throws inside the loop, and the
        /// copy keeps only the entries before it.
        /// </summary>
        public CXmlShareUserList Clone()
        {
            CXmlShareUserList copy = null;
            try
            {
                copy = new CXmlShareUserList();
                copy.UserList.Clear();
                foreach (CXmlNameElement item in this.UserList)
                {
                    copy.UserList.Add(item.Clone());
                }
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
