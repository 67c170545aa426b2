/*
 * A message without data fields; MessageType reports kIAPValidationRequest (wire number 29) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class IAPValidationRequest : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kIAPValidationRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
