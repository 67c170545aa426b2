/*
 * A message without data fields; MessageType reports kIAPValidationResult (wire number 30) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class IAPValidationResult : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kIAPValidationResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
