using BPProtocol;

/// <summary>
/// One attendance the user can take part in: its kind and what the server keeps of it (the day
/// reached and when its reward was last taken).
/// </summary>
public class AttendanceData
{
	public AttendanceType type;
	public AttendanceInfo info;
}
