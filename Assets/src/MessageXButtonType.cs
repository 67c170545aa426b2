/// <summary>
/// What a message popup's X button does: the same as OK, or the same as Cancel.
/// </summary>
public enum MessageXButtonType
{
	kOk,
	kCancel,
}
