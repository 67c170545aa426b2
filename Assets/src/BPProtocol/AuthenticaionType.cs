/*
 * An enum whose only value, SessionAuth, is 1, so the default zero matches no named value.
 */
namespace BPProtocol
{
	public enum AuthenticaionType
	{
		SessionAuth = 1
	}
}
