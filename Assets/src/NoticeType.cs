/// <summary>
/// What a notice banner tells of.
/// </summary>
public enum NoticeType
{
	Achievement,
}
