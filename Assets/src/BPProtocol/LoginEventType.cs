/*
 * Declares an enum with no named members; its default value is zero.
 */
namespace BPProtocol
{
	public enum LoginEventType
	{
	}
}
