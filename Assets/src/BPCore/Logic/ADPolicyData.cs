using BPCore.Data;

namespace BPCore.Logic
{
	//! How often one ad type may be watched.
	public class ADPolicyData
	{
		// ADRefreshType value: when the view count resets.
		public int refreshType { get; set; }
		public int count { get; set; }

		public static ADPolicyData LoadFromPlist(PList plist)
		{
			ADPolicyData data = new ADPolicyData();
			data.refreshType = (int)plist["refreshType"];
			data.count = (int)plist["count"];
			return data;
		}
	}
}
