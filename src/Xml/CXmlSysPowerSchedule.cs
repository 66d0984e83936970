/*
 * Maps a powerscheduleday element holding dayschedule entries in document order. Clone builds a
 * new list of cloned days; a null day ends the copy early because the exception is swallowed.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace RestoreLib.Xml
{
	[XmlRoot("powerscheduleday")]
	public class CXmlSysPowerSchedule
	{
		[XmlElement("dayschedule", IsNullable = true)]
		public List<CXmlSysPowerDayschedule> DaySchedule = new List<CXmlSysPowerDayschedule>();

		public CXmlSysPowerSchedule()
		{
		}

		public CXmlSysPowerSchedule Clone()
		{
			CXmlSysPowerSchedule schedule = null;
			try
			{
				schedule = new CXmlSysPowerSchedule();
				schedule.DaySchedule.Clear();
				foreach (CXmlSysPowerDayschedule day in DaySchedule)
				{
					schedule.DaySchedule.Add(day.Clone());
				}
			}
			catch (Exception)
			{
			}
			return schedule;
		}
	}
}
