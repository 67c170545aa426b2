/// <summary>
/// Where an event banner's button leads (EventPopupData.shortcut holds the number).
/// </summary>
public enum ShortCutType
{
	kInvaild = 0,
	kCharacter,
	kDailyRewardPopup,
	kDecoScene,
	kEventMap,
	kGachaPopup,
	kShop,
	kUnitGacha,
	kWeekend,
}
