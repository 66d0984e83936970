/*
 * Maps a backup XML root holding one job list; Clone builds a new instance and clones the list
 * into it.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace RestoreLib.Xml
{
    [XmlRoot("backup")]
    public class CXmlBackup
    {
        [XmlElement("joblist", IsNullable = true)]
        public CXmlBackupJoblist JobList = new CXmlBackupJoblist();

        public CXmlBackup Clone()
        {
            CXmlBackup clone = null;

            try
            {
                clone = new CXmlBackup();

                // A null JobList throws here, so the clone keeps the fresh list its field
                // initializer made.
                clone.JobList = JobList.Clone();
            }
            catch (Exception) { }

            return clone;
        }
    }
}
