/*
 * A message without data fields; MessageType reports kPostDataRequestMessage (wire number 51) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class PostDataRequestMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kPostDataRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
