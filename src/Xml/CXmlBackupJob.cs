/*
 * Describes a backup job for XmlSerializer: a profile attribute, then name, repeat count,
 * schedule, trash and shutdown switches, source shares and destination elements. The enabled flag
 * is inherited from CXmlEnabler. Clone builds a copy by calling the Clone of each nested object.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    [XmlRoot("job")]
    public class CXmlBackupJob : CXmlEnabler
    {
        /// <summary>
        /// プロファイル名。
        /// 転送先の共有フォルダ名を文字列で指定。
        /// </summary>
        [XmlAttribute("profile")]
        public string Profile;

        /// <summary>
        /// ジョブ名を指定。
        /// </summary>
        [XmlElement("name", IsNullable = true)]
        public string JobName;

        /// <summary>
        /// 繰り返し回数を指定。
        /// </summary>
        [XmlElement("times")]
        public UInt32 BackupTimes;

        /// <summary>
        /// スケジュールを指定。
        /// </summary>
        [XmlElement("schedule", IsNullable = true)]
        public CXmlBackupSchedule Schedule = new CXmlBackupSchedule();

        /// <summary>
        /// ゴミ箱の設定を指定。
        /// 
        /// trueで有効。
        /// </summary>
        [XmlElement("trash", IsNullable = true)]
        public CXmlEnabler Trash = new CXmlEnabler();

        /// <summary>
        /// 転送終了後にシャットダウンを指定。
        /// 
        /// trueで有効。
        /// </summary>
        [XmlElement("shutdown", IsNullable = true)]
        public CXmlEnabler Shutdown = new CXmlEnabler();

        /// <summary>
        /// 転送元の共有フォルダ情報。
        /// </summary>
        [XmlElement("sourcelist", IsNullable = true)]
        public CXmlBackupSourceList SourceList = new CXmlBackupSourceList();

        /// <summary>
        /// 転送先の設定。
        /// </summary>
        [XmlElement("destination", IsNullable = true)]
        public string Destination;

        /// <summary>
        /// Scalar fields are assigned directly, and nested objects are copied through their own
        /// Clone methods, so editing the copy's schedule or source list leaves this job unchanged.
        /// </summary>
        public CXmlBackupJob Clone()
        {
            CXmlBackupJob copy = null;
            // A null Schedule, Trash, Shutdown or SourceList makes its Clone call throw, and the
            // catch returns the partly filled copy. For example, a null Trash leaves the copy's
            // Shutdown and SourceList as fresh defaults and its Destination null.
            try
            {
                copy = new CXmlBackupJob();
                copy.Enabled = this.Enabled;
                copy.Profile = this.Profile;
                copy.JobName = this.JobName;
                copy.BackupTimes = this.BackupTimes;
                copy.Schedule = this.Schedule.Clone();
                copy.Trash = this.Trash.Clone();
                copy.Shutdown = this.Shutdown.Clone();
                copy.SourceList = this.SourceList.Clone();
                copy.Destination = this.Destination;
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
