/*
 * Declares a class with no members, so an instance carries no data.
 */
namespace BPProtocol
{
	public class PlatformRewardInfo
	{
	}
}
