/*
 * Pairs a string UID with an int SendCount; it only stores them.
 */
namespace BPProtocol
{
	public class LifeSendFriendInfo
	{
		public string UID { get; set; }
		public int SendCount { get; set; }
	}
}
