using BPCore.Data;

namespace BPCore.Logic
{
	public class ItemInfoData
	{
		// The item can be used from this stage on.
		public int UnlockStageNum { get; set; }

		public static ItemInfoData LoadFromPlist(PList plist)
		{
			ItemInfoData data = new ItemInfoData();
			data.UnlockStageNum = (int)plist["UnlockStageNum"];
			return data;
		}
	}
}
