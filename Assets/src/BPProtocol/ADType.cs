namespace BPProtocol
{
	/// <summary>
	/// The ad placements; the number is the key into the ad policy table.
	/// </summary>
	public enum ADType
	{
		kDailyReward = 1,
		kDailyAdReward = kDailyReward,
		CharGacha = 2,
		kGachaNormal = CharGacha,
		kUIReward = 3,
		POP_AD = 4
	}
}
