/*
 * Tests that drive the client's notice banners, event map, bonus, weekend and weekly rank stages,
 * and stage data bundle download against a GameServer that each test instance starts and stops.
 * xUnit builds a new instance per test, so each test gets its own server state file and save
 * folder. The banner helper reads which popup image is showing. The playToClear helper rewrites
 * the live stage's goal so that one tap wins it, then leaves the result popup. Between UI calls,
 * EngineHost.RunSeconds advances the engine so that coroutines and server replies finish before
 * the asserts read state.
 */
extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BPCore.Data;
using BPProtocol;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestHost;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;

/// <summary>
/// The events against the stand-in server: notice banners, the event stage, the bonus, weekend
/// and weekly rank stages, and the stage data bundle.
/// </summary>
public class EventTests : IDisposable
{
	/// <summary>
	/// The state file sits in a fresh folder, so a test never sees another test's server state.
	/// </summary>
	private readonly GameServer m_server = StartServer(Path.Combine(NewSaveFolder(), "server.json"));

	public void Dispose()
	{
		// Stops this test's server so that the next test instance can start its own.
		m_server.Stop();
	}

	/// <summary>
	/// The banner image showing after a second; null when none shows.
	/// </summary>
	private static string banner()
	{
		// The notice popups come up through a coroutine, so the engine must run before Live can
		// find one.
		EngineHost.RunSeconds(1f);
		UIEventPopup popup = Live<UIEventPopup>();
		// The content image's texture name tells which banner is up.
		return popup == null ? null : popup.GetComponentInChildren<RawImage>().texture.name;
	}

	/// <summary>
	/// Plays the stage of the open stage popup to a clear in one move (its goal becomes the
	/// largest match on the board) and leaves the result; returns the popup's title.
	/// </summary>
	private static string playToClear()
	{
		EngineHost.RunSeconds(1f);
		// The title is read before Play, while the stage popup is still live.
		string title = Live<UIStagePopUp>().transform.Find("m_textStageLevel").GetComponent<TMPro.TextMeshProUGUI>().text;
		Live<UIStagePopUp>().OnClickPlay();
		EngineHost.RunSeconds(3f);
		GameManager game = GameManager.Instance;
		// Scans every board tile and keeps the largest matched group.
		List<Tile> match = game.m_tileBoard.m_tiles.Cast<Tile>().Select(t => game.GetMatchedTiles(t.m_row, t.m_column)).OrderByDescending(m => m.Count).First();
		Dictionary<int, int> goals = game.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary;
		// Clearing first drops every other goal, so only the chosen colour counts. A group of four
		// red tiles, for example, gives the single goal "4 normal red tiles", which the one tap
		// meets.
		goals.Clear();
		goals[ClearCondition.GetKey((int)TileKind.normal, (int)match[0].m_colorInfo)] = match.Count;
		// With one move left, the tap ends the stage and the clear check runs at once.
		game.m_clearConditionChecker.RemainMoves = 1;
		// TouchTile takes the tile as a "row,column" string.
		game.TouchTile(match[0].m_row + "," + match[0].m_column);
		EngineHost.RunSeconds(3f);
		Assert.True(game.m_clearConditionChecker.IsCleared());
		Live<UIResultPopUp>().OnClickNext();
		EngineHost.RunSeconds(5f);
		return title;
	}

	[Fact]
	public void TheMainSceneShowsTheServersBannersByPriorityAndABannerLeadsWhereItSays()
	{
		EnterMainScene(false, 8);
		// Cancel moves to the next banner, so the banners show in the order eventstage, weekend,
		// then dailyreward.
		Assert.Equal("eventstage", banner());
		Live<UIEventPopup>().OnClickCancel();
		Assert.Equal("weekend", banner());
		Live<UIEventPopup>().OnClickCancel();
		Assert.Equal("dailyreward", banner());
		// Tapping the image ends the banner run and opens the screen that the banner names.
		Live<UIEventPopup>().OnClickContentImage();
		Assert.Null(banner());
		Assert.NotNull(Live<UIDailyReward>());
	}

	[Fact]
	public void ABannerShowsFromItsStageOnANotWantedTodayOneWaitsForTheNextServerDayAndTheWeekendOneShowsOncePerSeason()
	{
		EnterMainScene(false, 8);
		Assert.Equal("eventstage", banner());
		// Ticking the popup's toggle before Cancel hides this banner until the next server day.
		Live<UIEventPopup>().GetComponentInChildren<Toggle>().isOn = true;
		Live<UIEventPopup>().OnClickCancel();
		// The weekend banner is not expected again after this point, because it has already shown
		// once this season.
		TakeAttendanceRewards();

		EventPopupManager popups = EventPopupManager.Instance;
		popups.StartCoroutine(popups.displayNoticePopups());
		Assert.Equal("dailyreward", banner());
		Live<UIEventPopup>().OnClickCancel();
		// Moves the server clock one day on. The event banner is due again, but with the last
		// cleared stage at 7 it stays hidden until stage 8 is reached.
		TimeUtility.SetServerBaseTime(TimeUtility.ServerBaseUtcNow.AddDays(1));
		ClientDataManager.Instance.LastClearedStage = 7;
		popups.StartCoroutine(popups.displayNoticePopups());
		Assert.Equal("dailyreward", banner());
		Live<UIEventPopup>().OnClickCancel();
		ClientDataManager.Instance.LastClearedStage = 8;
		popups.StartCoroutine(popups.displayNoticePopups());
		Assert.Equal("eventstage", banner());
	}

	[Fact]
	public void TheEventBannerOpensTheEventMapWhoseStagesArePlayedInTurnAndTheLastGivesTheRewardCharacter()
	{
		EnterMainScene(false, 8);
		Assert.Equal("eventstage", banner());
		Live<UIEventPopup>().OnClickContentImage();
		EngineHost.RunSeconds(3f);
		int secondsLeft = (int)(EventStageManager.Instance.CurrentEventMapData.endTime - TimeUtility.ServerBaseUtcNow).TotalSeconds;
		// Remaining whole days after taking off 60 seconds, using integer division. For example,
		// 200000 seconds left gives 199940 / 86400 = 2, shown as "2D:".
		Assert.Contains("m_textRemainTime: on \"" + (secondsLeft - 60) / 86400 + "D:", ScreenText());

		Live<UIEventStage>().OnStageEnter(0);
		// The array elements run in order, and each clear leads into the next event stage's popup.
		Assert.Equal(new[] { "Event Level 1", "Event Level 2", "Event Level 3" }, new[] { playToClear(), playToClear(), playToClear() });
		Assert.Equal(3, ClientDataManager.Instance.LastClearedEventStage);
		Assert.Contains("m_textCharacterName: on \"" + Text("character.name.2041") + "\"", ScreenText());
	}

	[Fact]
	public void TheLastEventStagesClearWithoutARewardCharacterGivesTheMapItsTouchBack()
	{
		EnterMainScene(false, 8);
		Assert.Equal("eventstage", banner());
		Live<UIEventPopup>().OnClickContentImage();
		EngineHost.RunSeconds(3f);
		// An event whose last stage gives gold instead of a character.
		var rewards = gameserver::PelbeLor.GameServer.ServerTables.EventStageRewards;
		// Gives stage 3 the reward of entry 1 for this test only. The finally block puts the table
		// back, because the table is static and shared with the other tests.
		var character = rewards[3];
		rewards[3] = rewards[1];
		try
		{
			// Marks stage 2 as cleared so that the third stage (index 2) can be entered.
			ClientDataManager.Instance.LastClearedEventStage = 2;
			Live<UIEventStage>().OnStageEnter(2);
			playToClear();
		}
		finally
		{
			rewards[3] = character;
		}
		Assert.Equal(3, ClientDataManager.Instance.LastClearedEventStage);
		Assert.Null(Live<UIEventRewardPopup>());
		// Touch must be back on even though no reward popup was shown.
		Assert.False(UIManager.Instance.IsTouchDisabled());
	}

	[Fact]
	public void TheBonusWeekendAndWeeklyRankStagesOpenFromTheirPlacesAndPlay()
	{
		EnterMainScene();
		StageMapManager.Instance.OpenStagePopup(1, PlayType.kBonus);
		Assert.Equal("Bonus Level 1", playToClear());
		Live<UIMainState>().OnClickWeekendButton();
		Assert.Equal(Text("main.ui.weekendstage"), playToClear());
		Live<UIMainState>().OnClickWeeklyRank();
		EngineHost.RunSeconds(3f);
		Live<UIRank>().OnStageEnter(0);
		Assert.Equal("Ranking Level 1", playToClear());
		Assert.Equal(SceneType.kWeelkyRank, SceneManager.Instance.CurrentScene);

		// Each clear is kept under its mode, the weekend's and the weekly rank's under their season.
		Assert.Equal(new[] { "Hard 1 0", "Weekend 1 1", "Ranking 2 1" }, ClientDataManager.Instance.StageClearInfos.Select(x => x.PlayType + " " + x.Stage + " " + x.EventID));
	}

	[Fact]
	public void TheRunningEventIsTheOneWhoseWindowHoldsTheServerTimeAndItsStagesCountByTheirPlaceInIt()
	{
		BootAndLogin(NewSaveFolder());
		EventStageManager events = EventStageManager.Instance;
		ClientDataManager.Instance.StageClearInfos.Add(new StageClearInfo { PlayType = PlayType.Event, EventID = 1, Stage = 2 });
		// One second before the event window opens, so no event is running yet.
		TimeUtility.SetServerBaseTime(new DateTime(2019, 12, 31, 23, 59, 59));
		events.UpdateCurrentEventStageNewData();
		Assert.Null(events.CurrentEventMapData);

		TimeUtility.SetServerBaseTime(new DateTime(2020, 1, 1));
		events.UpdateCurrentEventStageNewData();
		Assert.Equal(1, events.CurrentEventMapData.eventID);
		Assert.Equal(2, ClientDataManager.Instance.LastClearedEventStage);
		// Stage 3 sits at zero-based place 2 in the event. Stage 4 is outside the event, so it
		// gives -1.
		Assert.Equal(2, events.GetEventStageIndex(3));
		Assert.Equal(-1, events.GetEventStageIndex(4));
		Assert.Equal(1, WeeklyRankManager.Instance.GetStageIndex(3));

		TimeUtility.SetServerBaseTime(new DateTime(2040, 1, 1));
		events.UpdateCurrentEventStageNewData();
		Assert.Null(events.CurrentEventMapData);
	}

	[Fact]
	public void TheLoginDownloadsTheStageDataBundleOnceAndTheStageManagersReadIt()
	{
		string saveFolder = NewSaveFolder();
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured so that the bundle download log lines can be checked.
		Console.SetOut(log);
		try
		{
			BootAndLogin(saveFolder);
			Assert.Equal(new[] { 1, 2 }, BonusStageManager.Instance.BonusStageSpecs.Select(x => x.Number));
			Assert.Equal(new[] { 1, 2, 3 }, EventStageManager.Instance.EventStageSpecs.Select(x => x.Number));
			Assert.Equal(1, WeekendStageManager.Instance.GetStageSpec(1).Number);
			// A second login with the same save folder finds the bundle up to date and downloads
			// nothing, which shows as 0/0.
			BootAndLogin(saveFolder);
		}
		finally
		{
			Console.SetOut(console);
		}
		// Trim removes any '\r' left by splitting on '\n'.
		string[] lines = log.ToString().Split('\n').Where(x => x.StartsWith("Bundles")).Select(x => x.Trim()).ToArray();
		Assert.Equal(new[] { "Bundles: new version", "Bundles: 0/1 0%", "Bundles: 0/1 100%", "Bundles: 1/1 100%",
			"Bundles: up to date", "Bundles: 0/0 0%", "Bundles: 0/0 100%", "Bundles: 0/0 100%" }, lines);
		Assert.Contains("m_textVersion: on \"v1.0.0.2\"", ScreenText());
	}

	[Fact]
	public void WithBothBundleServersDownTheVersionCheckGivesUpAfterItsTriesAndReportsNoNewVersion()
	{
		BootAndLogin(NewSaveFolder());
		// With the server stopped, every version request fails.
		m_server.Stop();
		AssetBundleDownLoader loader = AssetBundleDownLoader.Instance;
		bool? isNewVersion = null;
		loader.StartCoroutine(loader.CheckNewVersion(x => isNewVersion = x));
		// RunUntil returns false if the callback has not fired within 10 seconds.
		Assert.True(EngineHost.RunUntil(() => isNewVersion != null, 10f));
		Assert.False(isNewVersion.Value);
	}
}
