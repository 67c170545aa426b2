/*
 * Seven members, None through Normal, explicitly numbered 0 to 6.
 */
namespace BPProtocol
{
	public enum PlatformMessageType
	{
		None = 0,
		Confirm = 1,
		Cancel = 2,
		OK = 3,
		Invoker = 4,
		Invitee = 5,
		Normal = 6
	}
}
