// Stand-in for the game's server (not the real server): what the stand-in keeps of one user. It is
// written to the state file as JSON, so a restarted server still knows its users.
using System;
using System.Collections.Generic;
using BPProtocol;

namespace PelbeLor.GameServer
{
	public class UserState
	{
		// Account
		public string UID { get; set; }
		public string Id { get; set; }
		public string Password { get; set; }
		public string DeviceID { get; set; }
		public string Region { get; set; }
		public string TrackingLink { get; set; }
		public DateTime JoinDate { get; set; }
		/// <summary>The Facebook id linked to the account, or null for a guest.</summary>
		public string FacebookId { get; set; }
		public string Nickname { get; set; }
		public int NicknameChangeCount { get; set; }
		public bool ProfilePrivate { get; set; }
		public string ProfileImage { get; set; }

		// Currencies, lives, items, characters, decorations
		public int Gold { get; set; }
		public int Cash { get; set; }
		public RefreshableInfo LifeInfo { get; set; }
		public DateTime UnlimitedLife { get; set; }
		public List<ItemInfo> Items { get; set; } = new List<ItemInfo>();
		public List<CharacterInfo> Characters { get; set; } = new List<CharacterInfo>();
		public string CurrentCharacter { get; set; }
		public List<DecoInfo> Decos { get; set; } = new List<DecoInfo>();

		// Stages
		public List<StageClearInfo> StageClears { get; set; } = new List<StageClearInfo>();
		public int LastClearStage { get; set; }
		/// <summary>The stage entered and not yet reported (Score unused), or null.</summary>
		public StageClearInfo PendingEnter { get; set; }
		public int CashChest { get; set; }
		public GiftBoxInfo GiftBox { get; set; }

		// Mail, daily reward wheel, missions, achievements, attendance, ads, share, hearts
		public List<PostInfo> Posts { get; set; } = new List<PostInfo>();
		public List<RewardInfo> DailyRewardList { get; set; } = new List<RewardInfo>();
		public DateTime DailyRewardExpireTime { get; set; }
		public DateTime LastDailyRewardClaimTime { get; set; }
		public List<MissionInfo> Missions { get; set; } = new List<MissionInfo>();
		public DateTime MissionExpireTime { get; set; }
		public List<AchievementInfo> Achievements { get; set; } = new List<AchievementInfo>();
		public List<AttendanceInfo> Attendance { get; set; } = new List<AttendanceInfo>();
		public List<ADRequestInfo> Ads { get; set; } = new List<ADRequestInfo>();
		public DateTime ShareLastCheck { get; set; }
		public int ShareCount { get; set; }
		public LifeSendInfo LifeSendInfo { get; set; } = new LifeSendInfo();
	}
}
