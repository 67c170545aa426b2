/*
 * A result carrying a RewardResultInfo, typed kAttendanceRewardResult; Encode serializes it via
 * Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class AttendanceRewardResult : IEncodable, IMessage
	{
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kAttendanceRewardResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
