/*
 * A message without data fields; MessageType reports kItemBuyRequestMessage (wire number 49) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class ItemBuyRequestMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kItemBuyRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
