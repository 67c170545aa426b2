namespace BPCore.Logic
{
	//! Kind of an event popup (EventPopupData.type). Any other value is a plain notice banner.
	public enum EventPopupType
	{
		// Shown once per weekend season.
		Weekend = 1,
		// Shown only to new users.
		Attendance = 2,
	}
}
