/*
 * Numeric codes for the two kinds of HUD popup.
 */
namespace BPCore.Logic{
	public enum HudPopupType
	{
		kNotice		= 1,
		kEventNotice = 2,
	};
}
