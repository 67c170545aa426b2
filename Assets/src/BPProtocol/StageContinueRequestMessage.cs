/*
 * Request carrying PlayType, Stage and EventID; MessageType is kStageContinueRequestMessage (wire
 * number 67) and Encode serializes the instance.
 */
namespace BPProtocol
{
	public class StageContinueRequestMessage : IEncodable, IMessage
	{
		public PlayType PlayType { get; set; }
		public int Stage { get; set; }
		public int EventID { get; set; }

		public MessageType MessageType { get { return MessageType.kStageContinueRequestMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
