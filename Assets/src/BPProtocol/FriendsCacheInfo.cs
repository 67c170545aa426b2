/*
 * Declares an empty class in BPProtocol with no members.
 */
namespace BPProtocol
{
	public class FriendsCacheInfo
	{
	}
}
