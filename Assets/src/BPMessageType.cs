/// <summary>
/// The buttons of a message popup: OK only, or OK and Cancel.
/// </summary>
public enum BPMessageType
{
	kOk,
	kOkAndCancel,
}
