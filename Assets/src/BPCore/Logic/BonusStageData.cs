/*
 * Reads one bonus stage record from a plist dict: three required integers, plus a rewardDatas dict
 * whose decimal keys become reward tiers.
 */
using System.Collections.Generic;

using BPCore.Data;

namespace BPCore.Logic
{
	//! A bonus stage: unlocked by the stars earned on stages startStage..endStage.
	public class BonusStageData
	{
		public int startStage { get; set; }
		public int endStage { get; set; }
		public int needStar { get; set; }
		// Star tier (1 to 3) -> reward.
		public Dictionary<int, RewardData> rewardDatas { get; set; }

		public static BonusStageData LoadFromPlist(PList plist)
		{
			BonusStageData data = new BonusStageData();
			// A missing key throws KeyNotFoundException, and a non-integer value fails the
			// unboxing cast.
			data.startStage = (int)plist["startStage"];
			data.endStage = (int)plist["endStage"];
			data.needStar = (int)plist["needStar"];
			data.rewardDatas = new Dictionary<int, RewardData>();
			foreach (KeyValuePair<string, object> keyValue in (PList)plist["rewardDatas"]) {
				// A tier written twice in the dict throws in Add.
				data.rewardDatas.Add(int.Parse(keyValue.Key), RewardData.LoadFromPlist((PList)keyValue.Value));
			}
			return data;
		}
	}
}
