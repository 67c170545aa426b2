/*
 * Result of a stage clear: a long Ranking, a list of StageClearRewardInfo, ReceivedRewardTier,
 * CashChest, a GiftBoxInfo and a GiftBoxReward. MessageType is kStageClearResultMessage (wire
 * number 66).
 */
using System.Collections.Generic;

namespace BPProtocol
{
	public class StageClearResultMessage : IEncodable, IMessage
	{
		public long Ranking { get; set; }
		public List<StageClearRewardInfo> RewardInfos { get; set; }
		public int ReceivedRewardTier { get; set; }
		public int CashChest { get; set; }
		public GiftBoxInfo GiftBox { get; set; }
		public RewardResultInfo GiftBoxReward { get; set; }

		public MessageType MessageType { get { return MessageType.kStageClearResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
