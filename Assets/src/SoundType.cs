/// <summary>
/// Every sound the game plays; SoundManager loads each clip from Resources/Sound/ by this name.
/// </summary>
public enum SoundType
{
	BGMIngame1,
	SFXResultFail,
	SFXResultSuccess,
	UIButtonTouched,
	UICharacterCombineResult,
	UICharacterSelected,
	UIEnergyLack,
	UILevelClearPopupStar1,
	UILevelClearPopupStar2,
	UILevelClearPopupStar3,
	UILevelFailurePopup,
	UILevelStarterItemDeseleced,
	UILevelStarterItemSelected,
	UISlideClosed,
	UISlideOpened,
	UIWheelChosen,
	UIWheelSpin,
}
