/*
 * An attendance record holding an id, a day number, and the time of the last reward check.
 */
using System;

namespace BPProtocol
{
	public class AttendanceInfo
	{
		public int AttendanceID { get; set; }
		public int Day { get; set; }
		public DateTime RewardLastcheck { get; set; }
	}
}
