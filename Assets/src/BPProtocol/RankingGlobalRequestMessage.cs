/*
 * Request carrying one int Stage; MessageType is kRankingGlobalRequestMessage (wire number 55) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class RankingGlobalRequestMessage : IEncodable, IMessage
	{
		public int Stage { get; set; }

		public MessageType MessageType { get { return MessageType.kRankingGlobalRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
