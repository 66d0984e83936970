/*
 * Forms the root object of the configuration document that XmlSerializer reads and writes. It
 * holds two plain strings, the fetch time and the crawler version, and then one child object per
 * settings area: internal and device information, network, storage, system, shares, groups, users,
 * volumes and transfers. Serializing this type alone gives the whole tree, with each child written
 * under its field's XmlElement name. Child fields start as new instances, so a document that lacks
 * a section still yields non-null objects. The two strings start null and are written as nil
 * elements until they are set.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// ZALNETEC本体の設定情報を管理します。
    /// </summary>
    [XmlRoot("zalnetec")]
    public class CXmlZalnetec
    {
        /// <summary>
        /// 取得日時。
        /// </summary>
        [XmlElement("updatetime", IsNullable = true)]
        public string UpdateTime;

        /// <summary>
        /// クローラーのバージョン。
        /// </summary>
        [XmlElement("version", IsNullable = true)]
        public string versionInfo;

        /// <summary>
        /// 内部情報を管理します。
        /// </summary>
        [XmlElement("internal", IsNullable = true)]
        public CXmlInternal InternalInfo = new CXmlInternal();

        /// <summary>
        /// 製品情報を管理します。
        /// </summary>
        [XmlElement("device", IsNullable = true)]
        public CXmlDevice DeviceInfo = new CXmlDevice();

        /// <summary>
        /// ネットワーク設定を管理します。
        /// </summary>
        [XmlElement("network", IsNullable = true)]
        public CXmlNetwork NetworkInfo = new CXmlNetwork();

        /// <summary>
        /// ディスク設定を管理します。
        /// </summary>
        [XmlElement("storage", IsNullable = true)]
        public CXmlStorage StorageInfo = new CXmlStorage();

        /// <summary>
        /// システム設定を管理します。
        /// </summary>
        [XmlElement("system", IsNullable = true)]
        public CXmlSystem SystemInfo = new CXmlSystem();

        /// <summary>
        /// 共有フォルダ設定を管理します。
        /// </summary>
        [XmlElement("share", IsNullable = true)]
        public CXmlShare ShareInfo = new CXmlShare();

        /// <summary>
        /// グループ一覧を管理します。
        /// </summary>
        [XmlElement("grouplist", IsNullable = true)]
        public CXmlGroupList GroupList = new CXmlGroupList();

        /// <summary>
        /// ユーザー一覧を管理します。
        /// </summary>
        [XmlElement("userlist", IsNullable = true)]
        public CXmlUserList UserList = new CXmlUserList();

        /// <summary>
        /// ボリューム設定を管理します。
        /// </summary>
        [XmlElement("volume", IsNullable = true)]
        public CXmlVolume VolumeInfo = new CXmlVolume();

        /// <summary>
        /// 転送設定を管理します。
        /// </summary>
        [XmlElement("backup", IsNullable = true)]
        public CXmlBackup Backup = new CXmlBackup();

        /// <summary>
        /// XmlSerializer requires this parameterless constructor; the field initializers run first,
        /// so every child section exists before the XML values are filled in.
        /// </summary>
        public CXmlZalnetec()
        {
        }
    }
}
