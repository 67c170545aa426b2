/*
 * A request with two flags, isCash and isAD, typed kDailyRewardClaimRequest; Encode serializes it
 * via Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class DailyRewardClaimRequest : IEncodable, IMessage
	{
		public bool isCash { get; set; }
		public bool isAD { get; set; }

		public MessageType MessageType { get { return MessageType.kDailyRewardClaimRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
