/*
 * Describes a group by name, ID, quota and member list for XmlSerializer. IsNullable makes a null
 * name, ID or nested object appear as an element marked xsi:nil instead of being left out. Clone
 * copies the strings and passes the quota and user list to their own Clone methods.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETEC本体に登録するグループ情報を管理します。
    /// </summary>
    [XmlRoot("gourp")]
    public class CXmlGroup
    {
        /// <summary>
        /// グループ名。
        /// 
        /// 管理者グループ... managers 
        /// ゲストグループ... guests 
        /// の場合は<id>は不要。
        /// 
        /// 省略した場合は追加時に自動生成されます。
        /// </summary>
        [XmlElement("name", IsNullable = true)]
        public string GroupName;

        /// <summary>
        /// グループIDを指定をする。
        /// 
        /// 管理者グループ... 0 
        /// ゲストグループ... 512
        /// の場合は<name>は不要。
        /// 省略した場合は追加時に自動生成されます。
        /// </summary>
        [XmlElement("id", IsNullable = true)]
        public string GroupId;

        /// <summary>
        /// グループの容量制限を管理します。
        /// </summary>
        [XmlElement("quota", IsNullable = true)]
        public CXmlQuota Quota = new CXmlQuota();

        /// <summary>
        /// グループに登録するユーザー一覧を管理します。
        /// </summary>
        [XmlElement("userlist", IsNullable = true)]
        public CXmlShareUserList UserList = new CXmlShareUserList();

        public CXmlGroup()
        {
        }

        /// <summary>
        /// This constructor leaves GroupId null, so the group serializes with a nil id element.
        /// </summary>
        public CXmlGroup(string groupname)
        {
            this.GroupName = groupname;
        }

        /// <summary>
        /// A null Quota throws before UserList is copied, and the catch returns the copy with its
        /// default user list. A null UserList leaves only that member at its default.
        /// </summary>
        public CXmlGroup Clone()
        {
            CXmlGroup copy = null;
            try
            {
                copy = new CXmlGroup();
                copy.GroupName = this.GroupName;
                copy.GroupId = this.GroupId;
                copy.Quota = this.Quota.Clone();
                copy.UserList = this.UserList.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
