namespace BPCore.Logic
{
	//! Period over which an IAP product's purchase count is limited.
	public enum IAPBuyType
	{
		kNone = 0,
		kDaily = 1,
		kWeekly = 2,
		kMonthly = 3,
	}
}
