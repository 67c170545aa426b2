/*
 * Request carrying one int StockId; MessageType is kStoreStockBuyRequestMessage (wire number 69)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class StoreStockBuyRequestMessage : IEncodable, IMessage
	{
		public int StockId { get; set; }

		public MessageType MessageType { get { return MessageType.kStoreStockBuyRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
