/// <summary>
/// The server's attendance ids (AttendanceInfo.AttendanceID).
/// </summary>
public enum ATTENDANCE_TYPE
{
	AT_NEW_USER_WELFARE = 1,
	AT_NORMAL = 2,
	AT_EVENT = 3,
}
