/*
 * Serializes as a schedule element with no fields. Clone therefore returns a fresh empty instance,
 * or null if construction throws.
 */
using System;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
    /// <summary>
    /// 転送のスケジュールを管理します。
    /// </summary>
    [XmlRoot("schedule")]
    public class CXmlBackupSchedule
    {
        public CXmlBackupSchedule()
        {
        }

        public CXmlBackupSchedule Clone()
        {
            CXmlBackupSchedule copy = null;
            try
            {
                copy = new CXmlBackupSchedule();
            }
            catch (System.Exception e)
            {

            }
            return copy;
        }
    }
}
