/*
 * A message without data fields; MessageType reports kUserJoinResultMessage (wire number 72) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class UserJoinResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kUserJoinResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
