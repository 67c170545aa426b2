/*
 * Drives the game client through a fresh user's login, the stage popup, taps, belts and the clear,
 * fail and result screens, against a server each test starts. enterTutorialStage and loadStage
 * bring a board up, then bestMatch picks a group of tiles and tap touches it. Each step runs
 * engine frames so the game's coroutines finish before the next check. Assertions read
 * GameManager's state, the client data and the text dump of the screen, so every action must be
 * followed by enough frames for the screen to update.
 */
extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BPProtocol;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;

/// <summary>
/// Playing a stage as the game scene joins its parts: the stage popup, the board's moves and
/// belts, the clear or fail and the result popup, against the stand-in server.
/// </summary>
public class GameTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own server and its own
	/// state file in a fresh folder; Dispose stops that server.
	/// </summary>
	private readonly GameServer m_server = TestHost.StartServer(Path.Combine(TestHost.NewSaveFolder(), "server.json"));

	public void Dispose()
	{
		m_server.Stop();
	}

	/// <summary>
	/// Read on each use rather than cached, so it always follows the current GameManager.Instance.
	/// </summary>
	private static GameManager game
	{
		get { return GameManager.Instance; }
	}

	/// <summary>
	/// A new user's first login, which goes straight into stage 1.
	/// </summary>
	private static void enterTutorialStage()
	{
		// A new save folder holds no stored account, so this login is a first login.
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		TestHost.Live<UILogin>().OnClickLogin();
		// Fails the test unless the scene becomes kGame within the given limit.
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kGame, 10f));
		// The extra second lets the board finish its setup before tests read it.
		EngineHost.RunSeconds(1f);
	}

	private static void loadStage(int stageNum)
	{
		StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, stageNum);
		// RestartStage builds the board for the stage number set just before, and the second that
		// follows lets that build finish.
		game.RestartStage();
		EngineHost.RunSeconds(1f);
	}

	/// <summary>
	/// The largest match, of the colour wanted when there is one.
	/// </summary>
	private static List<Tile> bestMatch(TileColorInfo wanted)
	{
		// Each non-null tile gives its matched group. Groups whose first tile has the wanted
		// colour sort first, because true sorts above false when descending, and larger groups
		// come next. With MyMelody wanted, a 3-tile MyMelody group beats a 5-tile Kitty group. If
		// no tile has a match, First returns an empty list.
		return game.m_tileBoard.m_tiles.Cast<Tile>().Where(t => t != null).Select(t => game.GetMatchedTiles(t.m_row, t.m_column))
			.OrderByDescending(m => m.Count > 0 && m[0].m_colorInfo == wanted).ThenByDescending(m => m.Count).First();
	}

	private static void tap(Tile tile)
	{
		// The touch is addressed as "row,column", so row 2, column 3 becomes "2,3". The two
		// seconds let the match, fall and spawn run.
		game.TouchTile(tile.m_row + "," + tile.m_column);
		EngineHost.RunSeconds(2f);
	}

	[Fact]
	public void TheFirstLoginPlaysStageOneToItsResultAndNextGoesToTheMap()
	{
		enterTutorialStage();
		Assert.Equal(1, game.CurrentStage.Number);
		string screen = TestHost.ScreenText();
		// The tutorial stage starts with 20 moves and a goal of 10 normal MyMelody tiles.
		Assert.Contains("m_textMoves: on \"20\"", screen);
		Assert.Contains("m_textGoals: on \"normal MyMelody: 10\"", screen);
		Assert.Contains("board:\n", screen);

		// Moves enough for the test's plain picks to meet the goal whatever the tiles spawned.
		game.m_clearConditionChecker.RemainMoves = 100;
		// Counts taps so each pass can check that one tap spends exactly one move, for example 97
		// left after the third.
		int moves = 0;
		// The result popup opens on either a clear or a fail, which ends the loop.
		while (TestHost.Live<UIResultPopUp>() == null)
		{
			tap(bestMatch(TileColorInfo.MyMelody)[0]);
			Assert.Equal(100 - ++moves, game.m_clearConditionChecker.RemainMoves);
			// Falling and spawning leave every cell of the board filled, each tile where it says.
			Assert.All(game.m_tileBoard.m_tiles.Cast<Tile>().Select((t, i) => (t, i)), x => Assert.Equal(x.i, x.t.m_row * 6 + x.t.m_column));
		}

		// With 100 moves to spend the loop should end on a clear, which this checks.
		Assert.True(game.m_clearConditionChecker.IsCleared());
		Assert.InRange(game.CurrentStarRate, 1, 3);
		// The star tier and best score stored for stage 1 must equal what the game scene computed.
		Assert.Equal(game.CurrentStarRate, ClientDataManager.Instance.GetStarTier(PlayType.kNormal, 1));
		Assert.Equal(game.CurrentScore, ClientDataManager.Instance.GetBestScore(PlayType.kNormal, 1));
		// Clearing stage 1 records it as cleared and opens stage 2.
		Assert.Equal(1, ClientDataManager.Instance.LastClearedStage);
		Assert.Equal(2, ClientDataManager.Instance.MaxPlayAbleStage);
		screen = TestHost.ScreenText();
		// The score is shown with group separators under the current culture, so 12345 appears as
		// "12,345" in an English culture.
		Assert.Contains(string.Format("m_textScore: on \"{0:N0}\"", game.CurrentScore), screen);
		Assert.Contains("m_clearStars[0]: on", screen);

		// Taken before Next, since the game scene is left after it.
		int stars = game.CurrentStarRate;
		TestHost.Live<UIResultPopUp>().OnClickNext();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kMain, 10f));
		EngineHost.RunSeconds(2f);
		// Builds the map's star row from the stars earned, so 2 stars gives "[on, on, off]".
		Assert.Contains("m_textStageNum on \"1\", m_stars [" + string.Join(", ", Enumerable.Range(0, 3).Select(i => i < stars ? "on" : "off")) + "]", TestHost.ScreenText());
	}

	[Fact]
	public void TheStagePopupShowsTheStageAndPlaysItWithAnOwnedBoosterButNotWithoutHearts()
	{
		TestHost.EnterMainScene();
		// Stage 3 must be playable for the popup to open on it.
		ClientDataManager.Instance.MaxPlayAbleStage = 3;
		// One owned stamp-missile booster, which Play should spend.
		ClientDataManager.Instance.ItemInfos.Add(new ItemInfo { ItemID = (int)IngameItemType.kBoosterItem3StampMissile, Count = 1 });
		StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, 3);
		UIStagePopUp popup = (UIStagePopUp)UIManager.Instance.Open(UIType.kStagePopup);
		string screen = TestHost.ScreenText();
		Assert.Contains("m_textStageLevel: on \"Level 3\"", screen);
		Assert.Contains("m_textGoalItems[2]: on \"8\"", screen);
		// Only the owned start item shows a count; the second one stays hidden.
		Assert.Contains("m_textStartItemCount[0]: on \"1\"", screen);
		Assert.Contains("m_textStartItemCount[1]: off", screen);
		popup.OnClickClose();
		EngineHost.RunSeconds(1f);
		// Closing removes the popup, so no live one is found.
		Assert.Null(TestHost.Live<UIStagePopUp>());

		// With no hearts Play closes the popup and stays on the map.
		ClientDataManager.Instance.LifeInfo.Value = 0;
		UIManager.Instance.Open(UIType.kStagePopup);
		// Uses the popup kept from the first Open, so this relies on Open showing that same object
		// again.
		popup.OnClickPlay();
		EngineHost.RunSeconds(1f);
		Assert.Null(TestHost.Live<UIStagePopUp>());
		Assert.Equal(SceneType.kMain, SceneManager.Instance.CurrentScene);

		ClientDataManager.Instance.LifeInfo.Value = 1;
		UIManager.Instance.Open(UIType.kStagePopup);
		// The toggle is set on before its handler runs, so the handler sees the booster selected.
		popup.transform.Find("BoostItem/BoostItem0").GetComponent<UnityEngine.UI.Toggle>().isOn = true;
		popup.OnClickToggleButton(0);
		Assert.Contains("m_boostItemBackObj[0]: on", TestHost.ScreenText());
		popup.OnClickPlay();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kGame, 10f));
		EngineHost.RunSeconds(1f);
		Assert.Equal(3, game.CurrentStage.Number);
		// The stamp-missile booster places exactly one horizontal or vertical special tile on the
		// new board.
		Assert.Single(game.m_tileBoard.m_tiles.Cast<Tile>(), t => t.m_kind == TileKind.special_horizontal || t.m_kind == TileKind.special_vertical);
		// Entering with the booster used up the single one owned.
		Assert.Equal(0, ClientDataManager.Instance.GetUserItemCount(IngameItemType.kBoosterItem3StampMissile));
	}

	[Fact]
	public void EachEnterTakesAHeartSoThePopupFindsNoneAfterTheLast()
	{
		// The first login's enter took the first of five.
		enterTutorialStage();
		for (int hearts = 4; hearts >= 0; hearts--)
		{
			// Checked before each Play, so the values seen are 4, 3, 2, 1, 0. The last pass
			// presses Play with no hearts left.
			Assert.Equal(hearts, ClientDataManager.Instance.LifeInfo.Value);
			UIManager.Instance.Open(UIType.kStagePopup);
			TestHost.Live<UIStagePopUp>().OnClickPlay();
			EngineHost.RunSeconds(1f);
		}
		// The last Play took the no-heart path: no enter, so no server error.
		Assert.Null(TestHost.Live<UIStagePopUp>());
		Assert.Null(TestHost.Live<UIMessagePopUp>());
	}

	[Fact]
	public void AMatchIsTheGroupOfOneColourJoinedToTheTappedTileAndABoardWithoutOneIsShuffled()
	{
		enterTutorialStage();
		TileBoard board = game.m_tileBoard;
		foreach (Tile tapped in board.m_tiles)
		{
			// For every tile, its match must hold every same-colour tile next to the group, and
			// only tiles of the tapped colour.
			List<Tile> matched = game.GetMatchedTiles(tapped.m_row, tapped.m_column);
			// With no match the tapped tile stands alone. Any same-colour neighbour would then
			// fail the Contains check, so a tile without a match has no neighbour of its colour
			// and a match needs at least two tiles.
			List<Tile> group = matched.Count > 0 ? matched : new List<Tile> { tapped };
			// Off-board neighbours come back null and are dropped, along with neighbours of other
			// colours.
			List<Tile> sameColourNeighbours = group.SelectMany(t => new[] { board.GetTileAt(t.m_row - 1, t.m_column), board.GetTileAt(t.m_row + 1, t.m_column),
				board.GetTileAt(t.m_row, t.m_column - 1), board.GetTileAt(t.m_row, t.m_column + 1) }).Where(t => t != null && t.m_colorInfo == tapped.m_colorInfo).ToList();
			Assert.All(sameColourNeighbours, t => Assert.Contains(t, matched));
			Assert.All(matched, t => Assert.Equal(tapped.m_colorInfo, t.m_colorInfo));
		}

		// A board without a match has its colours dealt out again before the next move.
		foreach (Tile tile in board.m_tiles)
			tile.m_colorInfo = TileColorInfo.MyMelody + (tile.m_row * 2 + tile.m_column) % 6;
		// The colour index (2·row + column) mod 6 differs by 1 between horizontal neighbours and
		// by 2 between vertical ones, so no two neighbours share a colour. For example (0,0)=0,
		// (0,1)=1 and (1,0)=2. On the 6-wide board each row holds every residue once, giving six
		// tiles of each colour.
		Assert.All(board.m_tiles.Cast<Tile>(), t => Assert.Empty(game.GetMatchedTiles(t.m_row, t.m_column)));
		// ToyMatchProcess is started directly, without a tap, on a board that has no match.
		game.StartCoroutine(game.ToyMatchProcess());
		EngineHost.RunSeconds(1f);
		// After it runs at least one match exists.
		Assert.Contains(board.m_tiles.Cast<Tile>(), t => game.GetMatchedTiles(t.m_row, t.m_column).Count > 0);
		// Each colour still counts six, so the shuffle moved the existing colours around rather
		// than dealing new ones.
		Assert.All(Enumerable.Range(0, 6), c => Assert.Equal(6, board.m_tiles.Cast<Tile>().Count(t => t.m_colorInfo == TileColorInfo.MyMelody + c)));
	}

	[Fact]
	public void ABeltShiftsEachTileOneStepAndPushesItsEndTileOff()
	{
		enterTutorialStage();
		// A straight belt, a belt through a pair of portals, a closed loop.
		foreach (int stageNum in new[] { 4, 5, 7 })
		{
			loadStage(stageNum);
			// Each of these stages has exactly one belt start.
			List<TileUnderlay> belt = new List<TileUnderlay> { game.m_conveyorBeltStartPosition.Single() };
			// Follows the links until the end of the belt (null) or, on a closed loop, until just
			// before the start comes round again.
			while (belt.Last().m_nextUnderlay != null && belt.Last().m_nextUnderlay != belt[0])
				belt.Add(belt.Last().m_nextUnderlay);
			// Snapshot of the tile on each belt cell, in belt order.
			Tile[] before = belt.Select(u => game.m_tileBoard.GetTileAt(u.m_row, u.m_column)).ToArray();

			game.StartCoroutine(game.ConveyorBeltMovementProcess());
			EngineHost.RunSeconds(3f);
			// One step moves the tile from each belt cell to the next cell along.
			for (int i = 0; i + 1 < belt.Count; i++)
				Assert.Same(before[i], game.m_tileBoard.GetTileAt(belt[i + 1].m_row, belt[i + 1].m_column));
			// On the loop the last tile wraps to the start cell; on the open belts it is pushed
			// off and has no game object left.
			if (stageNum == 7)
				Assert.Same(before.Last(), game.m_tileBoard.GetTileAt(belt[0].m_row, belt[0].m_column));
			else
				Assert.Null(before.Last().m_linkedGameObject);
		}
	}

	[Fact]
	public void ClearAndFailAreDecidedOnceAfterTheMove()
	{
		enterTutorialStage();
		// The last move fails the stage; the retry from the result's stage popup starts it again.
		game.m_clearConditionChecker.RemainMoves = 1;
		// Spending the only move without meeting the goal fails the stage.
		tap(bestMatch(TileColorInfo.Kitty)[0]);
		Assert.False(game.m_clearConditionChecker.IsCleared());
		Assert.Contains("m_failSet: on", TestHost.ScreenText());
		// Clone copies the array but not the tiles, so the comparison below checks that each cell
		// still holds the same Tile.
		Tile[,] tiles = (Tile[,])game.m_tileBoard.m_tiles.Clone();
		tap(bestMatch(TileColorInfo.Kitty)[0]);
		// A tap after the fail changes nothing on the board.
		Assert.Equal(tiles, game.m_tileBoard.m_tiles);

		TestHost.Live<UIResultPopUp>().OnClickTryAgain();
		EngineHost.RunSeconds(1f);
		TestHost.Live<UIStagePopUp>().OnClickPlay();
		EngineHost.RunSeconds(2f);
		// The retry reloads the stage, resetting its 20 moves.
		Assert.Equal(20, game.m_clearConditionChecker.RemainMoves);

		// A move that meets the last goal with the last move clears the stage.
		List<Tile> match = bestMatch(TileColorInfo.MyMelody);
		// Replaces every goal with one goal whose size equals the chosen match, keyed by tile kind
		// and colour through GetKey.
		Dictionary<int, int> goals = game.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary;
		goals.Clear();
		goals[ClearCondition.GetKey((int)TileKind.normal, (int)match[0].m_colorInfo)] = match.Count;
		// One move left, so the move that meets the goal is also the last one.
		game.m_clearConditionChecker.RemainMoves = 1;
		tap(match[0]);
		Assert.True(game.m_clearConditionChecker.IsCleared());
		Assert.Contains("m_clearSet: on", TestHost.ScreenText());
	}

	[Fact]
	public void TheStagePopupShowsTheSkillOfTheCharacterInUseEachTimeItOpens()
	{
		TestHost.EnterMainScene();
		Character withSkill = ClientDataManager.Instance.CurrentCharacter;
		// A new character with id 2041 is made current; the first Open must hide SkillBack for it.
		ClientDataManager.Instance.SetCurrentCharacter(ClientDataManager.Instance.AddNewCharacter(2041, "no-skill"));
		StageManager.Instance.SetCurrentStageNum(PlayType.kNormal, 1);
		UIStagePopUp popup = (UIStagePopUp)UIManager.Instance.Open(UIType.kStagePopup);
		Assert.False(popup.transform.Find("SkillBack").gameObject.activeSelf);
		popup.OnClickClose();
		EngineHost.RunSeconds(1f);
		ClientDataManager.Instance.SetCurrentCharacter(withSkill);
		// After switching back and reopening, SkillBack shows, so the popup reads the current
		// character on every Open rather than once.
		UIManager.Instance.Open(UIType.kStagePopup);
		Assert.True(popup.transform.Find("SkillBack").gameObject.activeSelf);
	}

	[Fact]
	public void MorePiecesThanAGoalHasLeftMeetItAtZero()
	{
		// Runs without the engine or the server.
		ClearCondition goals = new ClearCondition();
		goals.m_clearConditionDictionary.Add(ClearCondition.GetKey((int)TileKind.Ice, (int)TileColorInfo.none), 2);
		goals.m_clearConditionDictionary.Add(ClearCondition.GetKey((int)TileKind.Honey, (int)TileColorInfo.none), 2);
		goals.m_clearConditionDictionary.Add(ClearCondition.GetKey((int)TileKind.normal, (int)TileColorInfo.XO), 2);
		ClearConditionChecker checker = new ClearConditionChecker();
		// Five moves and three goals of 2 each.
		checker.Initialize(5, goals);
		// Each goal gets 5 through a different counter (generated, bowling pin, matched),
		// overshooting its 2 by 3. IsCleared still returns true, so an overshoot counts as met.
		checker.AddGeneratedCount(new Tile(TileKind.Ice, TileColorInfo.none, 0, 0, 0), 5);
		checker.AddBowlingPinCount(new Tile(TileKind.Honey, TileColorInfo.none, 0, 0, 0), 5);
		checker.AddMatchedTile(TileKind.normal, TileColorInfo.XO, 5);
		Assert.True(checker.IsCleared());
	}
}
