/*
 * Result carrying a RewardResultInfo; MessageType is kStoreStockBuyResultMessage (wire number 70)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class StoreStockBuyResultMessage : IEncodable, IMessage
	{
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kStoreStockBuyResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
