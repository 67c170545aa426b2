/*
 * Login result that bundles identity (Platform, UID, SessionKey), stage progress, life and share
 * data, items, currencies, characters, profile, daily rewards, attendance, missions, achievements,
 * ad request info and the gift box into one object. MessageType is kUserLoginResultMessage,
 * written as 74, and Encode serializes the instance.
 */
using System;
using System.Collections.Generic;

namespace BPProtocol
{
	public class UserLoginResultMessage : IEncodable, IMessage
	{
		/// <summary>
		/// Platform is a PlatformType, which the serializer accepts only as Guest (0) or that
		/// type's one other member (1).
		/// </summary>
		public PlatformType Platform { get; set; }
		public string UID { get; set; }
		public string SessionKey { get; set; }
		/// <summary>
		/// None of the List properties has an initializer, so on a new instance each is null until
		/// it is set.
		/// </summary>
		public List<StageClearInfo> StageClearInfos { get; set; }
		public int LastClearStage { get; set; }
		public LifeSendInfo LifeSendInfo { get; set; }
		public List<DecoInfo> DecoList { get; set; }
		/// <summary>
		/// The DateTime fields are value types; one that is never set holds DateTime.MinValue,
		/// never null.
		/// </summary>
		public DateTime UnlimitedLife { get; set; }
		public DateTime ShareLastCheck { get; set; }
		public int ShareCount { get; set; }
		public DateTime JoinDate { get; set; }
		public DateTime ServerTime { get; set; }
		public RefreshableInfo LifeInfo { get; set; }
		public FriendsCacheInfo FriendsCacheInfo { get; set; }
		public VersionCacheInfo StarScore { get; set; }
		public List<ItemInfo> ItemInfos { get; set; }
		public DateTime LastDailyRewardClaimTime { get; set; }
		public int Cash { get; set; }
		public int Gold { get; set; }
		public List<IAPCountInfo> IAPCountInfo { get; set; }
		public List<CharacterInfo> CharacterInfos { get; set; }
		public string CurrentCharacter { get; set; }
		public CharacterCollectionInfo CharacterCollectionInfo { get; set; }
		public string Nickname { get; set; }
		public int NicknameChnageCount { get; set; }
		public bool ProfilePrivate { get; set; }
		public DateTime DailyRewardExpireTime { get; set; }
		public List<RewardInfo> DailyRewardList { get; set; }
		public DateTime MissionExpireTime { get; set; }
		public List<AttendanceInfo> AttendanceList { get; set; }
		public List<MissionInfo> MissionList { get; set; }
		public List<AchievementInfo> AchievementList { get; set; }
		public List<ADRequestInfo> ADRequestInfoList { get; set; }
		public int CashChest { get; set; }
		public GiftBoxInfo GiftBox { get; set; }

		public MessageType MessageType { get { return MessageType.kUserLoginResultMessage; } }

		public byte[] Encode()
		{
			return Utility.ProtobufUtility.Serialize(this);
		}
	}
}
