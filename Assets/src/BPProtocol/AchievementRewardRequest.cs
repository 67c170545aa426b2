/*
 * A request naming one achievement by id, typed kAchievementRewardRequest; Encode serializes it
 * through Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class AchievementRewardRequest : IEncodable, IMessage
	{
		public int AchievementID { get; set; }

		public MessageType MessageType { get { return MessageType.kAchievementRewardRequest; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
