/*
 * A message without data fields; MessageType reports kUserSetProfileResultMessage (wire number 78)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class UserSetProfileResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kUserSetProfileResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
