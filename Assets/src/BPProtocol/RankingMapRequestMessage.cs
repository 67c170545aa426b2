/*
 * A message without data fields; MessageType reports kRankingMapRequestMessage (wire number 59)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class RankingMapRequestMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kRankingMapRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
