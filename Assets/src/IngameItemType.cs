/// <summary>
/// The user's items by ItemID: the boosters a stage starts with, then (from LIFE on) the items that
/// are not boosters.
/// </summary>
public enum IngameItemType
{
	kBoosterItem3StampMissile = 1,
	kBoosterItem5StampBomb = 2,
	kBoosterItemColorCube = 3,
	LIFE = 100,
	FREE_GOLD_GACHA_COUPON = 101,
	FREE_ALL_GACHA_COUPON = 102,
}
