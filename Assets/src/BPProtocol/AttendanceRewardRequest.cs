/*
 * A request naming an attendance entry by id, typed kAttendanceRewardRequest; Encode serializes it
 * via Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class AttendanceRewardRequest : IEncodable, IMessage
	{
		public int AttendanceID { get; set; }

		public MessageType MessageType { get { return MessageType.kAttendanceRewardRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
