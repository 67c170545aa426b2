/*
 * A result with the next AchievementInfo and a RewardResultInfo, typed kAchievementRewardResult;
 * Encode serializes it via Utility.ProtobufUtility.
 */
namespace BPProtocol
{
	public class AchievementRewardResult : IEncodable, IMessage
	{
		public AchievementInfo NextAchievement { get; set; }
		public RewardResultInfo RewardResult { get; set; }

		public MessageType MessageType { get { return MessageType.kAchievementRewardResult; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
