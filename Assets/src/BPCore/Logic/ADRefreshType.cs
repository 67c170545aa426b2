namespace BPCore.Logic
{
	//! When the view count of an ad type (ADPolicyData.refreshType) starts again.
	public enum ADRefreshType
	{
		NONE = 0,
		DAILY = 1,
	}
}
