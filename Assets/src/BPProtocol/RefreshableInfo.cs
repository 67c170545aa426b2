using System;

namespace BPProtocol
{
	/// <summary>
	/// A value that refills over time, e.g. lives: Refresh adds amount for every full interval since
	/// LastRefreshTime, up to max.
	/// </summary>
	public class RefreshableInfo
	{
		public int Value { get; set; }
		public DateTime LastRefreshTime { get; set; }

		/// <summary>
		/// Adds amount for each whole intervalSec since LastRefreshTime, up to max, and moves
		/// LastRefreshTime on by the intervals used, so a part interval keeps counting. At or above
		/// max nothing is added and the time is set to now: the next interval starts when the value
		/// drops. Example: value 2, max 5, interval 600 s, 1300 s passed gives 4, with 100 s counted.
		/// </summary>
		public void Refresh(int amount, int intervalSec, int max, DateTime now)
		{
			if (Value >= max || intervalSec <= 0)
			{
				LastRefreshTime = now;
				return;
			}

			long intervals = (long)((now - LastRefreshTime).TotalSeconds / intervalSec);
			if (intervals <= 0)
			{
				return;
			}

			long value = Value + intervals * amount;
			if (value >= max)
			{
				Value = max;
				LastRefreshTime = now;
			}
			else
			{
				Value = (int)value;
				LastRefreshTime = LastRefreshTime.AddSeconds(intervals * intervalSec);
			}
		}
	}
}
