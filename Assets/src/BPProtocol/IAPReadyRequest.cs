/*
 * A request with no fields, typed kIAPReadyRequest; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class IAPReadyRequest : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kIAPReadyRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
