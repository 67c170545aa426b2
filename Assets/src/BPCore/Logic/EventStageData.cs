using BPCore.Data;

namespace BPCore.Logic
{
	//! One stage of an event map and the reward for clearing it.
	public class EventStageData
	{
		public int eventStage { get; set; }
		public RewardData reward { get; set; }

		public static EventStageData LoadFromPlist(PList plist)
		{
			EventStageData data = new EventStageData();
			data.eventStage = (int)plist["eventStage"];
			data.reward = RewardData.LoadFromPlist((PList)plist["reward"]);
			return data;
		}
	}
}
