/*
 * Adds read-only and read-write member sets to the inherited enabled flag, serialized as readonly
 * and readwrite under detailpermission.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 共有フォルダの詳細なアクセス許可を管理します。
    /// </summary>
    [XmlRoot("detailpermission")]
    public class CXmlShareDetailPerm : CXmlEnabler
    {
        /// <summary>
        /// 読み取り専用のメンバー。
        /// </summary>
        [XmlElement("readonly", IsNullable = true)]
        public CXmlShareMembers ReadonlyMember = new CXmlShareMembers();

        /// <summary>
        /// 読み書き可能なメンバー。
        /// </summary>
        [XmlElement("readwrite", IsNullable = true)]
        public CXmlShareMembers ReadwriteMember = new CXmlShareMembers();

        public CXmlShareDetailPerm()
        {
        }

        /// <summary>
        /// Clone copies Enabled and asks each member set for its own clone. If either set is null,
        /// the resulting exception is caught and the partly built copy is returned. Any field not
        /// yet assigned still holds its fresh default member set.
        /// </summary>
        public CXmlShareDetailPerm Clone()
        {
            CXmlShareDetailPerm copy = null;
            try
            {
                copy = new CXmlShareDetailPerm();
                copy.Enabled = this.Enabled;
                copy.ReadonlyMember = this.ReadonlyMember.Clone();
                copy.ReadwriteMember = this.ReadwriteMember.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
