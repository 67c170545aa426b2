/*
 * Request carrying one MissionID; MessageType is kMissionRewardRequest (wire number 33) and Encode
 * serializes the instance.
 */
namespace BPProtocol
{
	public class MissionRewardRequest : IEncodable, IMessage
	{
		public int MissionID { get; set; }

		public MessageType MessageType { get { return MessageType.kMissionRewardRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
