/*
 * Reads one reward from a plist dict with three required integer keys; RewardType is cast to the
 * enum without a range check.
 */
using BPCore.Data;

namespace BPCore.Logic
{
	public class RewardData
	{
		public BPProtocol.RewardType RewardType { get; set; }
		// Item or character id for item and character rewards.
		public int RewardId { get; set; }
		public int RewardAmount { get; set; }

		public static RewardData LoadFromPlist(PList plist)
		{
			RewardData data = new RewardData();
			data.RewardType = (BPProtocol.RewardType)(int)plist["RewardType"];
			data.RewardId = (int)plist["RewardId"];
			data.RewardAmount = (int)plist["RewardAmount"];
			return data;
		}
	}
}
