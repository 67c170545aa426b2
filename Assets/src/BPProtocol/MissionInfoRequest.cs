/*
 * A message without data fields; MessageType reports kMissionInfoRequest (wire number 31) and
 * Encode serializes the instance.
 */
namespace BPProtocol
{
	public class MissionInfoRequest : IEncodable, IMessage
	{
		public MessageType MessageType { get { return MessageType.kMissionInfoRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
