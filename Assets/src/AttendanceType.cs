/// <summary>
/// The attendance kinds, in the order of the main screen's attendance buttons.
/// </summary>
public enum AttendanceType
{
	kNewUser = 0,
	kNormal = 1,
	kEvent = 2,
}
