/*
 * Maps a joblist root element holding one job element per entry. Clone makes a copy whose entries
 * are cloned one by one, not shared.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("joblist")]
	public class CXmlBackupJoblist
	{
		/// <summary>
		/// A null entry throws; the catch then returns the list holding only the entries cloned
		/// before it.
		/// </summary>
		public CXmlBackupJoblist Clone()
		{
			CXmlBackupJoblist joblist = null;
			try
			{
				joblist = new CXmlBackupJoblist();
				joblist.Job.Clear();
				foreach (CXmlBackupJob job in Job)
				{
					joblist.Job.Add(job.Clone());
				}
			}
			catch (Exception)
			{
			}
			return joblist;
		}

		[XmlElement("job", IsNullable = true)]
		public List<CXmlBackupJob> Job = new List<CXmlBackupJob>();

		public CXmlBackupJoblist()
		{
		}
	}
}
