// Stand-in for the game's server (not the real server): the numbers and reward tables of the
// stand-in's plain rules. The real server reads its own tables; these are the stand-in's own
// picks, kept in one place (the values the client reads from GameConstantsData should match them).
using System.Collections.Generic;
using BPProtocol;

namespace PelbeLor.GameServer
{
	public static class ServerTables
	{
		// A new user
		public const int StartGold = 1000;
		public const int StartCash = 20;
		public const int StartCharacterDataID = 1001;
		public static readonly RewardInfo WelcomePost = Reward(RewardType.kCash, 10);

		// Lives (GameConstantsData.MaxLife, LifeRefreshMinute, LifeRefreshAmount)
		public const int MaxLife = 5;
		public const int LifeRefreshMinute = 30;
		public const int LifeRefreshAmount = 1;

		/// <summary>Hour (UTC) at which daily things start again (GameConstantsData.DailyRefreshTime).</summary>
		public const int DailyRefreshHour = 0;

		// Daily reward wheel: a paid spin costs cash (DailyRewardRefreshPrice); eight slots.
		public const int DailyRewardPrice = 5;
		public static readonly RewardInfo[] DailyRewardSlots =
		{
			Reward(RewardType.kGold, 100), Reward(RewardType.kCash, 1), Reward(RewardType.kLife, 1), Reward(RewardType.kGold, 200),
			Reward(RewardType.kGold, 300), Reward(RewardType.kCash, 2), Reward(RewardType.kLife, 2), Reward(RewardType.kGold, 500)
		};

		// Share (ShareDailyLimit, ShareRewardGold) and ads
		public const int ShareDailyLimit = 1;
		public const int ShareRewardGold = 100;
		public static readonly Dictionary<ADType, RewardInfo> AdRewards = new Dictionary<ADType, RewardInfo>
		{
			{ ADType.kUIReward, Reward(RewardType.kGold, 100) }
		};

		// Stage rewards: first clear of main stage 1, first clear of an event stage (by its stage
		// number, as the client's EventMapData lists them; the last gives the event's character).
		// Each new star tier of a bonus or weekend stage gives the client's table reward (StageFiles).
		public static readonly RewardInfo FirstStageReward = Reward(RewardType.kGold, 100);
		public static readonly Dictionary<int, RewardInfo> EventStageRewards = new Dictionary<int, RewardInfo>
		{
			{ 1, Reward(RewardType.kGold, 100) }, { 2, Reward(RewardType.kCash, 5) }, { 3, Reward(RewardType.kCharacterFull, 1, 2041) }
		};
		public const int StageContinuePrice = 9;

		// Cash chest (CashChestMinStage, CashChestStartCash, CashChestMaxCash): each new main stage
		// cleared from the minimum stage on adds cash to it, up to the maximum.
		public const int CashChestMinStage = 5;
		public const int CashChestStartCash = 10;
		public const int CashChestMaxCash = 100;
		public const int CashChestPerStage = 2;

		// Gift box: it appears when its stage is cleared and lasts GiftBoxHours; clearing its key
		// stage before then gives the reward. The next box comes GiftBoxInterval stages later.
		public const int GiftBoxFirstStage = 5;
		public const int GiftBoxKeyDistance = 3;
		public const int GiftBoxInterval = 10;
		public const int GiftBoxHours = 24;
		public static readonly RewardResultInfo GiftBoxReward = new RewardResultInfo { Gold = 300, Life = 1 };

		// Shop: characters, combine, decorations, stock items
		public static readonly int[] GachaCharacters = { 1001, 1002, 1006, 2041, 3001 };
		public const int GachaPrice = 30;
		public const int GachaDiscountPrice = 25;
		public const int GachaCouponItemID = 101;
		public const int CombineMaterialCount = 2;
		public const int CombinePriceGold = 500;
		public const int DecoPriceGold = 300;
		/// <summary>Stock id: its cash price and what it gives.</summary>
		public static readonly Dictionary<int, KeyValuePair<int, RewardInfo>> StoreStocks = new Dictionary<int, KeyValuePair<int, RewardInfo>>
		{
			{ 1, new KeyValuePair<int, RewardInfo>(10, Reward(RewardType.kGold, 1000)) },
			{ 2, new KeyValuePair<int, RewardInfo>(10, Reward(RewardType.kLife, MaxLife)) }
		};

		// Attendance: the reward of days 1 to 7
		public static readonly RewardInfo[] AttendanceRewards =
		{
			Reward(RewardType.kGold, 100), Reward(RewardType.kGold, 200), Reward(RewardType.kLife, 1), Reward(RewardType.kGold, 300),
			Reward(RewardType.kCash, 2), Reward(RewardType.kGold, 500), Reward(RewardType.kCash, 5)
		};

		/// <summary>What a mission or achievement counts.</summary>
		public enum Goal { PlayStage, ClearStage, UseSkill, WatchAd }

		public class Quest
		{
			public int ID;
			public Goal Goal;
			public int Target;
			public RewardInfo Reward;
			public int NextID;
		}

		/// <summary>The daily missions, all given again at each daily refresh.</summary>
		public static readonly Quest[] DailyMissions =
		{
			new Quest { ID = 1, Goal = Goal.PlayStage, Target = 3, Reward = Reward(RewardType.kGold, 100) },
			new Quest { ID = 2, Goal = Goal.ClearStage, Target = 3, Reward = Reward(RewardType.kGold, 200) },
			new Quest { ID = 3, Goal = Goal.UseSkill, Target = 5, Reward = Reward(RewardType.kCash, 1) },
			new Quest { ID = 4, Goal = Goal.WatchAd, Target = 1, Reward = Reward(RewardType.kLife, 1) }
		};

		/// <summary>Achievements: a new user starts with FirstAchievement; claiming one gives its NextID.</summary>
		public static readonly Quest[] Achievements =
		{
			new Quest { ID = 1, Goal = Goal.ClearStage, Target = 10, Reward = Reward(RewardType.kCash, 5), NextID = 2 },
			new Quest { ID = 2, Goal = Goal.ClearStage, Target = 30, Reward = Reward(RewardType.kCash, 10), NextID = 3 },
			new Quest { ID = 3, Goal = Goal.ClearStage, Target = 100, Reward = Reward(RewardType.kCash, 20) }
		};
		public const int FirstAchievement = 1;

		public static Quest FindQuest(Quest[] table, int id)
		{
			return System.Array.Find(table, x => x.ID == id);
		}

		public static RewardInfo Reward(RewardType type, int amount, int typeID = 0)
		{
			return new RewardInfo { RewardType = type, TypeID = typeID, Amount = amount };
		}
	}
}
