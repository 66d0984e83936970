/*
 * Describes one shared folder: name, description, permission, default share location and service
 * settings. Clone copies the strings and passes Permission and ShareService to their own Clone
 * methods.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    [XmlRoot("sharefolder")]
    public class CXmlShareFolder
    {
        //module_shareget.cppのshareService2XML()関数参照。

        /// <summary>
        /// 共有フォルダ名。
        /// module_shareget.cppのfield_init_label[]配列参照。
        /// </summary>
        [XmlElement("name", IsNullable = true)]
        public string FolderName;

        /// <summary>
        /// フォルダ説明。
        /// </summary>
        [XmlElement("desc")]
        public string FolderDescription;

        /// <summary>
        /// アクセス許可。
        /// </summary>
        [XmlElement("permission", IsNullable = true)]
        public CXmlSharePermission Permission = new CXmlSharePermission();

        /// <summary>
        /// 既定共有位置。
        /// USB/Backup/USB/Trash/USB/NetDisk-1/USB/NetDisk-2/USB/eSATASTD/USB/eSATARAID
        /// </summary>
        [XmlElement("sharetarget", IsNullable = true)]
        public string ShareTarget;

        /// <summary>
        /// 共有サービス設定。
        /// </summary>
        [XmlElement("shareservice", IsNullable = true)]
        public CXmlShareService ShareService = new CXmlShareService();

        /// <summary>
        /// Needed by XmlSerializer. FolderDescription has no IsNullable setting, so a null value is
        /// left out entirely, while a null name or sharetarget becomes a nil element.
        /// </summary>
        public CXmlShareFolder()
        {
        }

        /// <summary>
        /// Permission is cloned before ShareService. A null Permission throws, and the copy keeps a
        /// default ShareService, although the three strings are already set.
        /// </summary>
        public CXmlShareFolder Clone()
        {
            CXmlShareFolder copy = null;
            try
            {
                copy = new CXmlShareFolder();
                copy.FolderName = this.FolderName;
                copy.FolderDescription = this.FolderDescription;
                copy.ShareTarget = this.ShareTarget;
                copy.Permission = this.Permission.Clone();
                copy.ShareService = this.ShareService.Clone();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
