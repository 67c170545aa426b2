/*
 * A message without data fields; MessageType reports kItemBuyResultMessage (wire number 50) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class ItemBuyResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kItemBuyResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
