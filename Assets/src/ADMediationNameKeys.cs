/// <summary>
/// The placements a rewarded video is shown for (reported to the ad mediation by name).
/// </summary>
public enum ADMediationNameKeys
{
	TreasureBox,
}
