/*
 * A message with no data fields: MessageType is kIAPReadyResult, written as 28, and Encode returns
 * the instance's serialized bytes.
 */
namespace BPProtocol
{
	public class IAPReadyResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kIAPReadyResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
