/*
 * A message without data fields; MessageType reports kStageContinueResultMessage (wire number 68)
 * and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class StageContinueResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kStageContinueResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
