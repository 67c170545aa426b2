/*
 * A request with no fields, typed kDailyRewardRefreshRequest; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DailyRewardRefreshRequest : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kDailyRewardRefreshRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
