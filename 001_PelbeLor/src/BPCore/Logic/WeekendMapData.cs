using System;
using System.Collections.Generic;

namespace BPCore.Logic
{
	//! The running weekend stage: its season, stage, end time (UTC) and star-tier rewards.
	public class WeekendMapData
	{
		public int SeasonID { get; set; }
		public int StageNum { get; set; }
		public DateTime endTime { get; set; }
		// Star tier (1 to 3) -> reward.
		public Dictionary<int, RewardData> rewardDatas { get; set; }
	}
}
