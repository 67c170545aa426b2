/*
 * A message without data fields; MessageType reports kStageEnterResultMessage (wire number 64) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class StageEnterResultMessage : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kStageEnterResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
