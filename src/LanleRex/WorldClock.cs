/*
 * Serializable data holder for one clock reading: date-time text, UTC offset, weekday, zone and
 * service response.
 */
using System;

namespace LanleRex{
	[Serializable()]
	public class WorldClock {
		public string currentDateTime;
		public string utcOffset;
		public string dayOfTheWeek;
		public string timeZoneName;
		public long currentFileTime;
		public string ordinalDate;
		public string serviceResponse;
    }
}
