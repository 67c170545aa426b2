extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using BPProtocol;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;
using static TestHost;

/// <summary>
/// The main scene as the login enters it: UIMainState's screen and StageMapManager's world map,
/// against the stand-in server; a user's progress is set in the server's state.
/// </summary>
public class MainScreenTests : IDisposable
{
	private readonly string m_stateFile = Path.Combine(NewSaveFolder(), "server.json");
	private readonly string m_saveFolder = NewSaveFolder();
	private GameServer m_server;

	public MainScreenTests()
	{
		m_server = StartServer(m_stateFile);
	}

	public void Dispose()
	{
		m_server.Stop();
		// The client data outlives a run: the ad setting is the ad chest test's own.
		ClientDataManager.Instance.adEnable = null;
	}

	/// <summary>
	/// Joins a user, gives it the progress on the server (and friends, as the friend list request
	/// leaves them), logs it into the main scene and takes the first visit's attendance popups.
	/// </summary>
	private void enterMain(int lastClearStage, Action<JsonNode> change = null, List<FriendInfo> friends = null)
	{
		BootAndLogin(m_saveFolder);
		m_server.Stop();
		JsonNode state = JsonNode.Parse(File.ReadAllText(m_stateFile));
		JsonNode user = state["Users"][0];
		user["LastClearStage"] = lastClearStage;
		change?.Invoke(user);
		File.WriteAllText(m_stateFile, state.ToJsonString());
		m_server = StartServer(m_stateFile);

		BootAndLogin(m_saveFolder);
		if (friends != null)
		{
			ClientDataManager.Instance.SetFreindsInfo(friends);
		}
		Live<UILogin>().OnClickLogin();
		TakeAttendanceRewards();
		EngineHost.RunSeconds(1f);
	}

	private static JsonNode clear(int stage, int stars)
	{
		StageSpec spec = StageManager.Instance.GetStageSpec(stage);
		return new JsonObject { ["PlayType"] = 0, ["Stage"] = stage, ["Score"] = new[] { 0, spec.Star1Score, spec.Star2Score, spec.Star3Score }[stars] };
	}

	private static string stageIcon(int stage)
	{
		return ScreenText().Split('\n').Single(x => x.StartsWith("  Stage" + stage + " at"));
	}

	[Fact]
	public void TheScreenShowsTheIconsThatTheProgressAllowsTheCashChestAndTheGiftBoxTimer()
	{
		enterMain(8, user =>
		{
			user["CashChest"] = 100;
			user["GiftBox"] = new JsonObject { ["GiftBoxStage"] = 8, ["KeyStage"] = 11, ["ExpiredTime"] = DateTime.UtcNow.AddHours(2).ToString("o") };
		});

		// The next stage is 9: the event icon shows from 9, the weekly rank from 10.
		string screen = ScreenText();
		Assert.Contains("AttendanceButtons[0]: on\n  AttendanceButtons[1]: on\n  AttendanceButtons[2]: off", screen);
		Assert.Contains("m_eventMapIcon: on", screen);
		Assert.False(Live<UIMainState>().transform.Find("m_LeftButtonsTransform/WeeklyRankButton").gameObject.activeSelf);
		Assert.Contains("m_weekendStageIcon: off", screen);
		// Past the cash chest's first stage, the first visit introduces it.
		Assert.True(UserManager.Instance.IsShowCashChest());
		Assert.Contains("m_textCachChestValue: on \"100/100\"", screen);
		Assert.Contains("m_openCashChestGo: on", screen);
		Assert.Contains("m_giftBoxGo: on", screen);
		Assert.Matches("m_textGiftBoxRmainTime: on \"01:5\\d:\\d\\d\"", screen);
		// The two attendance rewards taken.
		Assert.Contains("m_textGold: on \"1200\"", screen);
	}

	[Fact]
	public void TheMapShowsTheStagesWithTheirStarsAndTheUserAndATappedStageOpensItsPopup()
	{
		enterMain(3, user => user["StageClears"] = new JsonArray(clear(1, 1), clear(2, 3), clear(3, 2)));

		Assert.Contains("m_stars [on, on, on], m_lockGo off", stageIcon(2));
		Assert.Contains("m_stars [on, on, off], m_lockGo off", stageIcon(3));
		Assert.Contains("m_stars [off, off, off], m_lockGo off", stageIcon(4));
		Assert.Contains("m_lockGo on", stageIcon(5));
		Assert.Contains("map: at y 1200, me at (220.0, 1200.0, -1.0)", ScreenText());

		// Dragged away, the map comes back to the user's stage.
		Live<MainSceneInput>().OnDrag(-1500f);
		Assert.Contains("map: at y 2700,", ScreenText());
		Live<UIMainState>().OnClickMe();
		EngineHost.RunSeconds(1f);
		Assert.Contains("map: at y 1200,", ScreenText());

		// A locked stage does nothing; an open one opens its popup.
		EngineHost.LiveBehaviours.OfType<StageIcon>().Single(x => x.name == "Stage5").OnClick();
		Assert.Null(Live<UIStagePopUp>());
		EngineHost.LiveBehaviours.OfType<StageIcon>().Single(x => x.name == "Stage2").OnClick();
		Assert.NotNull(Live<UIStagePopUp>());
		Assert.Equal(2, StageManager.Instance.CurrentStageNum);
		Assert.Equal(2, ClientDataManager.Instance.CurrentPlayingStage);
	}

	[Fact]
	public void AtStageTwoATutorialPointsAtTheStageOnceAndItsTapOpensTheStagePopupWithTheNextTutorial()
	{
		enterMain(1);
		Assert.True(TutorialMananger.Instance.IsShowingTutorial);
		TutorialMananger.Instance.OnClickTutorial();
		EngineHost.RunSeconds(1f);
		Assert.NotNull(Live<UIStagePopUp>());
		Assert.Equal(2, StageManager.Instance.CurrentStageNum);
		// The popup's own tutorial points at Play; each shows once.
		Assert.True(TutorialMananger.Instance.IsShowingTutorial);
		Assert.False(TutorialMananger.Instance.CheckTutorial(2, Tutorial.CheckType.kBeforeStagePopup));
	}

	[Fact]
	public void AfterAClearTheUserWalksOnAndTheNewBonusStagePresentKeyAndCashChestFollow()
	{
		enterMain(4, user => user["StageClears"] = new JsonArray(clear(1, 3), clear(2, 3), clear(3, 3), clear(4, 0)));

		// Stage 5 played as the result popup reports it: three more stars open bonus stage 1.
		EngineHost.LiveBehaviours.OfType<StageIcon>().Single(x => x.name == "Stage5").OnClick();
		int score = StageManager.Instance.GetStageSpec(5).Star3Score;
		bool cleared = false;
		BPNetworkManager.Instance.SendStageEnter(5, PlayType.Normal, new List<ItemInfo>(), () =>
		{
			ClientDataManager.Instance.SetStageClearInfo(PlayType.kNormal, 5, score, 3);
			BPNetworkManager.Instance.SendStageClear(5, score, 20, 5, 0, true, new List<ItemInfo>(), PlayType.Normal, () => cleared = true);
		});
		Assert.True(EngineHost.RunUntil(() => cleared, 10f));
		ClientDataManager.Instance.MaxPlayAbleStage = 6;
		ClientDataManager.Instance.LastClearedStage = 5;
		SceneManager.Instance.ChangeScene(SceneType.kMain);

		Assert.True(EngineHost.RunUntil(() => UserManager.Instance.IsShowCashChest(), 10f));
		// The user walked from stage 5 to stage 6, the first of the next map, whose cloud opened.
		Assert.Contains("me at (180.0, 2348.0, 0.0)", ScreenText());
		StageMap nextMap = EngineHost.LiveBehaviours.OfType<StageMap>().Single(x => x.StageMapIndex == 1);
		Assert.True(nextMap.transform.Find("m_cloudAnimator").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"));
		StageMap bonusMap = EngineHost.LiveBehaviours.OfType<StageMap>().Single(x => x.StageMapIndex == 0);
		Assert.True(bonusMap.BonusStageIcon.transform.Find("m_animator").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Open"));
		// The gift box appeared on stage 5: its key waits further on.
		Assert.Equal(8, ClientDataManager.Instance.GiftBox.KeyStage);
		Assert.Contains(Live<MainSceneInput>().transform.Cast<Transform>(), x => x.name == "PresentKey(Clone)");
		Assert.Contains("m_cashChestGo: on", ScreenText());
	}

	[Fact]
	public void ABonusIconOpensItsStageOnlyOnceTheMapsStagesHoldTheStarsItNeeds()
	{
		enterMain(5, user => user["StageClears"] = new JsonArray(clear(1, 3), clear(2, 3), clear(3, 3), clear(4, 0), clear(5, 0)));
		BonusStageIcon bonus = EngineHost.LiveBehaviours.OfType<BonusStageIcon>().Single(x => x.name == "Bonus1");
		Assert.Contains("Bonus1 at (0.0, 1800.0, 0.0): closed", ScreenText());
		bonus.OnClick();
		Assert.Null(Live<UIStagePopUp>());

		// A tenth star: the icon opens the bonus stage's popup.
		ClientDataManager.Instance.SetStageClearInfo(PlayType.kNormal, 4, StageManager.Instance.GetStageSpec(4).Star1Score, 1);
		bonus.OnClick();
		Assert.NotNull(Live<UIStagePopUp>());
		Assert.Equal(PlayType.kBonus, StageManager.Instance.CurrentStageType);
		Assert.Equal(1, StageManager.Instance.CurrentStageNum);
	}

	/// <summary>
	/// Enters and clears the stage at the score, as the game scene reports it.
	/// </summary>
	private static void clearStage(PlayType playType, int stage, int score, int stars)
	{
		bool cleared = false;
		BPNetworkManager.Instance.SendStageEnter(stage, playType, new List<ItemInfo>(), () =>
		{
			ClientDataManager.Instance.SetStageClearInfo(playType, stage, score, stars);
			BPNetworkManager.Instance.SendStageClear(stage, score, 15, 5, 0, true, new List<ItemInfo>(), playType, () => cleared = true);
		});
		Assert.True(EngineHost.RunUntil(() => cleared, 10f));
	}

	[Fact]
	public void TheServerRatesClearsFromTheStageFilesAndABonusStageGivesEachNewTiersReward()
	{
		enterMain(5, user => user["StageClears"] = new JsonArray(clear(1, 3), clear(2, 2), clear(3, 3), clear(4, 1), clear(5, 3)));
		ClientDataManager data = ClientDataManager.Instance;
		Assert.Equal(12, data.StarScore.Value);
		int gold = data.Gold, cash = data.Cash;

		// Bonus stage 1's tiers (BonusStageData): 100 gold, 5 cash, a missile booster.
		StageSpec bonus = BonusStageManager.Instance.GetStageSpec(1);
		clearStage(PlayType.kBonus, 1, bonus.Star1Score, 1);
		Assert.Equal(new[] { gold + 100, cash, 0 }, new[] { data.Gold, data.Cash, data.GetItemCount(IngameItemType.kBoosterItem3StampMissile) });
		clearStage(PlayType.kBonus, 1, bonus.Star3Score, 3);
		Assert.Equal(new[] { gold + 100, cash + 5, 1 }, new[] { data.Gold, data.Cash, data.GetItemCount(IngameItemType.kBoosterItem3StampMissile) });
		Assert.Equal(3, data.StageClearInfos.Single(x => x.PlayType == PlayType.kBonus).ReceivedRewardTier);
		// A lower score earns nothing again.
		clearStage(PlayType.kBonus, 1, bonus.Star2Score, 2);
		Assert.Equal(gold + 100, data.Gold);

		BootAndLogin(m_saveFolder);
		Assert.Equal(15, ClientDataManager.Instance.StarScore.Value);
	}

	[Fact]
	public void TheSidePanelTakesTheMailAndTheRewardsRanksFriendsByStarsAndClosesOnASecondTap()
	{
		enterMain(1, user =>
		{
			user["Missions"] = new JsonArray(new JsonObject { ["MissionID"] = 1, ["Count"] = 3, ["IsClear"] = false });
			user["MissionExpireTime"] = DateTime.UtcNow.AddDays(1).ToString("o");
			user["Achievements"][0]["Count"] = 10;
		}, new List<FriendInfo> { new FriendInfo { UID = "f1", CurrentCharacter = "Joon", StarScore = 4 }, new FriendInfo { UID = "f2", CurrentCharacter = "Sora", StarScore = 9 } });
		UIMainState main = Live<UIMainState>();

		// Mail: the server's welcome post, taken with receive-all.
		main.OnChangeMail();
		Assert.True(EngineHost.RunUntil(() => ScreenText().Contains("row: kCash x10"), 10f));
		main.OnClickReceiveAllMailItem();
		Assert.True(EngineHost.RunUntil(() => Live<UIMessagePopUp>() != null, 10f));
		Assert.DoesNotContain("row: kCash", ScreenText());
		Assert.Contains("m_mailAlarm: off", ScreenText());
		Live<UIMessagePopUp>().OnClickOk();

		// Daily missions: asked for again once expired; a finished one's reward taken.
		ClientDataManager.Instance.MissionExpireTime = DateTime.UtcNow.AddMinutes(-1);
		main.OnChangeDailyMission();
		Assert.True(EngineHost.RunUntil(() => ClientDataManager.Instance.MissionExpireTime > DateTime.UtcNow, 10f));
		main.GetComponentInChildren<UIDailyMissionPanel>().OnClickReward(0);
		Assert.True(EngineHost.RunUntil(() => ScreenText().Contains("row: Play 3 stages 3/3 (taken)"), 10f));

		// Achievements: a finished one's reward taken, the next one listed.
		main.OnChangeAchievement();
		main.GetComponentInChildren<UIAchievementPanel>().OnClickReward(0);
		Assert.True(EngineHost.RunUntil(() => ScreenText().Contains("row: Clear 30 stages 10/30"), 10f));

		main.OnChangeMedalRank();
		Assert.Contains("row: 1. Sora 9\n  row: 2. Joon 4\n  row: 3. Me 0", ScreenText());
		main.OnChangeMedalRank();
		EngineHost.RunSeconds(1f);
		Assert.DoesNotContain("row:", ScreenText());
		// Gold: two attendance rewards and the mission's; cash: the mail's and the achievement's.
		Assert.Contains("m_textGold: on \"1300\"", ScreenText());
		Assert.Contains("m_textCash: on \"35\"", ScreenText());
	}

	[Fact]
	public void EqualScoresStayInTheirListedOrderInTheMedalRankAndTheStageRanking()
	{
		enterMain(1, null, new List<FriendInfo> { new FriendInfo { UID = "f1", CurrentCharacter = "Joon", StarScore = 4 }, new FriendInfo { UID = "f2", CurrentCharacter = "Sora", StarScore = 4 } });
		Live<UIMainState>().OnChangeMedalRank();
		Assert.Contains("row: 1. Joon 4\n  row: 2. Sora 4\n  row: 3. Me 0", ScreenText());

		// Stage 1's ranking without Facebook: the map's NPCs Mina and Bori, both at its one-star score.
		ClientDataManager.Instance.SetStageScoreList(1, false);
		Assert.Equal(new[] { "Mina", "Bori" }, ClientDataManager.Instance.GetStageScoreList(1).Select(x => x.UID));
	}

	[Fact]
	public void TheMusicSwitchedOffStaysOffAtTheNextStart()
	{
		enterMain(1);
		Live<UIMainState>().OnChangeBgm(true);
		BootAndLogin(m_saveFolder);
		Assert.False(SoundManager.Instance.IsBGMOn());
	}

	[Fact]
	public void TheShortcutsReachTheirScreensTheAdChestPaysAndResetWipesTheUser()
	{
		enterMain(10);
		UIMainState main = Live<UIMainState>();
		main.OnClickDailyReward();
		Assert.True(EngineHost.RunUntil(() => Live<UIDailyReward>() != null, 10f));
		main.OnClickAttendance((int)AttendanceType.kNormal);
		Assert.Contains(Text("attendance.already"), ScreenText());
		main.OnChangeBgm(true);
		Assert.False(SoundManager.Instance.IsBGMOn());

		// The ad chest: the stand-in ad plays, the server pays.
		ClientDataManager.Instance.adEnable = ApplicationMain.CountryCode;
		Assert.True(EngineHost.RunUntil(() => ClientDataManager.Instance.IsAdEnable(), 10f));
		main.OnClickADTreasureBox();
		Assert.True(EngineHost.RunUntil(() => ClientDataManager.Instance.Gold == 1300, 10f));
		EngineHost.RunSeconds(1f);
		Assert.Contains("m_textGold: on \"1300\"", ScreenText());
		Assert.Contains("m_treasureChestGo: off", ScreenText());

		main.OnClickEventStageScene();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kEventStage, 10f));
		SceneManager.Instance.ChangeScene(SceneType.kMain);
		Assert.True(EngineHost.RunUntil(() => Live<UIMainState>() != null, 10f));
		Live<UIMainState>().OnClickWeeklyRank();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kWeelkyRank, 10f));
		SceneManager.Instance.ChangeScene(SceneType.kMain);
		Assert.True(EngineHost.RunUntil(() => Live<UIMainState>() != null, 10f));
		Live<UIMainState>().OnClickReset();
		Assert.True(EngineHost.RunUntil(() => Live<ApplicationMain>() != null, 10f));
		Assert.Equal(string.Empty, UserManager.Instance.UserProperty.userID);
	}

	[Fact]
	public void AStageLiesOnTheMapWhereTheMapsStageCountsReachItAndPastTheLastMapOnItsLastPlace()
	{
		EngineHost.Reset(DataPath, NewSaveFolder());
		PelbeLor.Library.TMonoSingleton<LogicDataManager>.Create();
		StageMapManager map = new GameObject().AddComponent<StageMapManager>();

		// Two maps of five stages: {map index, place on the map from 1}.
		Assert.Equal(new[] { 0, 1 }, map.GetStageMapIndex(1));
		Assert.Equal(new[] { 0, 5 }, map.GetStageMapIndex(5));
		Assert.Equal(new[] { 1, 1 }, map.GetStageMapIndex(6));
		Assert.Equal(new[] { 1, 5 }, map.GetStageMapIndex(11));
		Assert.Equal(10, map.GetMapMaxStageNum(1));
	}
}
