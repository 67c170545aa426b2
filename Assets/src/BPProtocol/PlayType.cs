namespace BPProtocol
{
	/// <summary>
	/// The stage mode. Files name one mode in several ways; each spelling is an alias of one value:
	/// main stage, bonus stage (Hard), event stage (GrandOpen), weekly ranking stage (Ranking) and weekend stage.
	/// The serializer maps every value to a wire number; a value with no member throws when written.
	/// </summary>
	public enum PlayType
	{
		Normal = 0,
		NORMAL = Normal,
		kNormal = Normal,
		kMain = Normal,
		kStage = Normal,
		kStory = Normal,
		kAdventure = Normal,
		DuelStart = 1,
		Hard = 2,
		NORMALHELI = Hard,
		kBonus = Hard,
		kBonusOpen = Hard,
		GrandOpen = 3,
		EVENT = GrandOpen,
		Event = GrandOpen,
		kEvent = GrandOpen,
		Ranking = 4,
		EVENTWEEKLY = Ranking,
		kWeeklyRank = Ranking,
		kNewStageSystem = Ranking,
		Weekend = 5,
		WEEKEND = Weekend,
		kWeekend = Weekend,
		kWeeklyEvent = Weekend,
		TrippleStart = 10,
		LeagueStart = 100,
		GiftClear = 101,
		DailyStart = 200
	}
}
