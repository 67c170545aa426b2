using System;
using UnityEngine;

namespace BPCore.Data
{
	/// <summary>
	/// Time as the server counts it: the server's UTC time at login plus the time the game has run
	/// since, and the daily and weekly reset boundaries.
	/// </summary>
	public static class TimeUtility
	{
		private static readonly DateTime m_kUnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		private static DateTime m_serverBaseTime = DateTime.UtcNow;
		private static float m_serverBaseRealTime = 0f;

		/// <summary>
		/// The server's UTC now; before the first login it is the device's.
		/// </summary>
		public static DateTime ServerBaseUtcNow
		{
			get { return m_serverBaseTime.AddSeconds(Time.unscaledTime - m_serverBaseRealTime); }
		}

		public static void SetServerBaseTime(DateTime serverUtcTime)
		{
			m_serverBaseTime = DateTime.SpecifyKind(serverUtcTime, DateTimeKind.Utc);
			m_serverBaseRealTime = Time.unscaledTime;
		}

		/// <summary>
		/// The latest time of day at resetHour o'clock at or before time.
		/// </summary>
		public static DateTime CalculateLastHourResetTime(DateTime time, int resetHour)
		{
			DateTime reset = time.Date.AddHours(resetHour);
			return reset > time ? reset.AddDays(-1) : reset;
		}

		/// <summary>
		/// The latest resetDay at resetHour o'clock at or before time.
		/// </summary>
		public static DateTime CalculateLastWeeklyResetTime(DateTime time, DayOfWeek resetDay, int resetHour)
		{
			DateTime reset = CalculateLastHourResetTime(time, resetHour);
			return reset.AddDays(-(((int)reset.DayOfWeek - (int)resetDay + 7) % 7));
		}

		public static long GetUnixTimestamp(DateTime utcTime)
		{
			return (long)(utcTime - m_kUnixEpoch).TotalSeconds;
		}

		public static DateTime GetTimeFromTimestamp(long timestamp)
		{
			return m_kUnixEpoch.AddSeconds(timestamp);
		}
	}
}
