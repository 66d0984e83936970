/*
 * Wraps the list of backup sources. XmlSerializer writes each entry as a repeated source element
 * with no wrapper element, and Clone copies every entry.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 転送元リストを管理します。
    /// </summary>
    [XmlRoot("backupsourcelist")]
    public class CXmlBackupSourceList
    {
        /// <summary>
        /// 転送元情報を管理します。
        /// </summary>
        [XmlElement("source", IsNullable = true)]
        public List<CXmlBackupSource> SourceList = new List<CXmlBackupSource>();

        public CXmlBackupSourceList()
        {
        }

        /// <summary>
        /// copy.SourceList is already empty from its initializer, and each item is cloned, so the
        /// two lists share no element. A null entry throws, and the copy keeps only the items
        /// before it.
        /// </summary>
        public CXmlBackupSourceList Clone()
        {
            CXmlBackupSourceList copy = null;
            try
            {
                copy = new CXmlBackupSourceList();
                copy.SourceList.Clear();
                foreach (CXmlBackupSource item in this.SourceList)
                {
                    copy.SourceList.Add(item.Clone());
                }
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
