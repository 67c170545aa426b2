using System;
using System.Collections;
using System.Collections.Generic;
using BPProtocol;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// GameManager's stage part: the stage being played, its score and stars, the character on the
/// board, and the play steps that the conveyor-belt part calls.
/// </summary>
public partial class GameManager
{
	private const string m_kUnderlayPrefabPath = "InGame/TileUnderlay";
	private const string m_kBeltPortalPrefabPath = "InGame/ConveyorBeltPortal";
	// The fewest tiles of one colour that a tap clears together.
	private const int m_kMinMatchCount = 2;
	// A bomb clears the cells up to this far from it (5 x 5).
	private const int m_kBombRange = 2;
	// Shuffles of a board without a move before the stage gives up.
	private const int m_kShuffleTryMax = 10;

	private Character m_character;

	public StageSpec CurrentStage
	{
		get { return m_currentStageSpec; }
	}

	public int CurrentStageRow
	{
		get { return m_currentStageSpec.Row; }
	}

	public int CurrentStageColumn
	{
		get { return m_currentStageSpec.Column; }
	}

	public int CurrentStageWidth
	{
		get { return m_currentStageSpec.TileWidth; }
	}

	public int CurrentStageHeight
	{
		get { return m_currentStageSpec.TileHeight; }
	}

	public TileSpawnChecker TileSpawnChecker
	{
		get { return m_tileSpawnChecker; }
	}

	public int CurrentScore
	{
		get { return m_currentScore; }
	}

	public int CurrentStarRate
	{
		get { return m_currentStarRate; }
	}

	public override void Initialize()
	{
		m_gameConstData = LogicDataManager.Instance.GameConstantsDataStorage.GameConstantsData;
		m_gameState = GameState.kInvalid;
		TMonoSingleton<ScoreCalculator>.Create();
	}

	/// <summary>
	/// Stops the stage's play: nothing more happens on the board until a stage is loaded again.
	/// </summary>
	public void SetGameStateInvaild()
	{
		m_gameState = GameState.kInvalid;
	}

	/// <summary>
	/// The character shown beside the board; its animator plays the character's reactions.
	/// </summary>
	public void SetCharacter(GameObject characterPrefab)
	{
		m_characterAnimator = characterPrefab.GetComponentInChildren<Animator>();
	}

	public void PlayCharacterAnimation(int animatorHash)
	{
		if (m_characterAnimator != null)
		{
			m_characterAnimator.Play(animatorHash);
		}
	}

	public void SetCharacterAnimationBool(int animatorHash, bool value)
	{
		if (m_characterAnimator != null)
		{
			m_characterAnimator.SetBool(animatorHash, value);
		}
	}

	/// <summary>
	/// Loads StageManager's current stage from its StageSpec: board, floor pieces, belts, goals
	/// and moves, the character's skill and bonus, and the start boosters chosen in the stage
	/// popup (made on the board after a short delay, then the stage takes moves).
	/// </summary>
	public void LoadStartStage()
	{
		StopAllCoroutines();
		PlayType stageType = StageManager.Instance.CurrentStageType;
		int stageNum = StageManager.Instance.CurrentStageNum;
		if (stageType == PlayType.kBonus)
			m_currentStageSpec = BonusStageManager.Instance.GetStageSpec(stageNum);
		else if (stageType == PlayType.kEvent || stageType == PlayType.kWeeklyRank)
			m_currentStageSpec = EventStageManager.Instance.GetStageSpec(stageNum);
		else if (stageType == PlayType.kWeekend)
			m_currentStageSpec = WeekendStageManager.Instance.GetStageSpec(stageNum);
		else
			m_currentStageSpec = StageManager.Instance.GetStageSpec(stageNum);

		// The board's objects belong to the game scene and go with it.
		if (m_tileBoardView != null)
			Destroy(m_tileBoardView.gameObject);
		m_tileBoardView = new GameObject("TileBoard").AddComponent<TileBoardView>();

		m_tileSpawnChecker = new TileSpawnChecker(m_currentStageSpec);
		m_tileBoard = new TileBoard(m_currentStageSpec, m_tileSpawnChecker);
		m_clearConditionChecker = new ClearConditionChecker();
		m_clearConditionChecker.Initialize(m_currentStageSpec.MoveLimit, m_currentStageSpec.ClearCondition);
		m_currentScore = 0;
		m_currentStarRate = 0;
		m_currentStageBonusScore = 0;
		m_currentUsedMoveCountForServer = 0;
		m_currentSkillUseCountForServer = 0;
		m_gameStartTime = Time.time;

		m_character = ClientDataManager.Instance.GetCurrentCharacter();
		m_character.SetSkill();
		BPCore.Logic.CharacterData characterData = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(m_character.m_id);
		m_currentStageBonusRate = characterData != null ? characterData.bonus : 0;

		// The preset's tiles, and the first fill of the cells it leaves empty, fall in together.
		List<Tile> tiles = findTiles(tile => true);
		SpawnNewTileBelowSpawner(tiles, true);
		m_tileBoardView.SpawnTiles(tiles);
		// A colour cube that the stage places has no colour: it takes one as a booster's cube does.
		foreach (Tile cube in findTiles(tile => tile.m_kind == TileKind.special_colorcube && tile.m_colorInfo == TileColorInfo.none))
			makeStartItem(cube.m_kind, cube);
		foreach (TileUnderlay underlay in m_tileBoard.m_tileUnderlays)
		{
			if (underlay != null)
				underlay.m_linkedGameObject = makeBoardObject(m_kUnderlayPrefabPath, underlay.m_row, underlay.m_column);
		}
		InitializeConveyorBelt();

		m_gameState = GameState.kPlaying;
		m_inputable = false;
		StartCoroutine(makeStartItems());
		updateUI();
	}

	/// <summary>
	/// Plays the current stage again from its start.
	/// </summary>
	public void RestartStage()
	{
		LoadStartStage();
	}

	/// <summary>
	/// The tile handler: a tap on the board cell "row,column". While the stage takes moves, a tap
	/// on a tile with a match is a move.
	/// </summary>
	public void TouchTile(string cell)
	{
		if (m_gameState != GameState.kPlaying || m_inputable == false)
			return;

		string[] rowColumn = cell.Split(',');
		List<Tile> matchedTiles = GetMatchedTiles(int.Parse(rowColumn[0]), int.Parse(rowColumn[1]));
		if (matchedTiles.Count == 0)
			return;

		m_inputable = false;
		StartCoroutine(matchProcess(matchedTiles));
	}

	/// <summary>
	/// What a tap on the cell clears: a plain tile's group of its colour (the tiles joined to it
	/// side by side, at least two); a missile its row or column, a bomb the cells up to two away,
	/// a colour cube every tile of its colour. Empty when the tap clears nothing.
	/// </summary>
	public List<Tile> GetMatchedTiles(int row, int column)
	{
		Tile tapped = m_tileBoard.GetTileAt(row, column);
		List<Tile> matchedTiles = new List<Tile>();
		if (tapped == null)
			return matchedTiles;

		switch (tapped.m_kind)
		{
			case TileKind.normal:
				collectGroup(tapped, matchedTiles);
				if (matchedTiles.Count < m_kMinMatchCount)
					matchedTiles.Clear();
				return matchedTiles;
			case TileKind.special_horizontal:
				return findTiles(tile => tile.m_row == row);
			case TileKind.special_vertical:
				return findTiles(tile => tile.m_column == column);
			case TileKind.special_bomb:
				return findTiles(tile => Mathf.Abs(tile.m_row - row) <= m_kBombRange && Mathf.Abs(tile.m_column - column) <= m_kBombRange);
			case TileKind.special_colorcube:
				return findTiles(tile => tile.m_colorInfo == tapped.m_colorInfo);
		}
		return matchedTiles;
	}

	private void collectGroup(Tile tile, List<Tile> group)
	{
		if (tile == null || tile.m_kind != TileKind.normal || group.Contains(tile) || (group.Count > 0 && tile.m_colorInfo != group[0].m_colorInfo))
			return;

		group.Add(tile);
		collectGroup(m_tileBoard.GetTileAt(tile.m_row - 1, tile.m_column), group);
		collectGroup(m_tileBoard.GetTileAt(tile.m_row + 1, tile.m_column), group);
		collectGroup(m_tileBoard.GetTileAt(tile.m_row, tile.m_column - 1), group);
		collectGroup(m_tileBoard.GetTileAt(tile.m_row, tile.m_column + 1), group);
	}

	private List<Tile> findTiles(Predicate<Tile> match)
	{
		List<Tile> tiles = new List<Tile>();
		foreach (Tile tile in m_tileBoard.m_tiles)
		{
			if (tile != null && match(tile))
				tiles.Add(tile);
		}
		return tiles;
	}

	/// <summary>
	/// A move: the matched tiles go, counted into the score, the character's skill and the goals;
	/// a move is used; tiles fall and spawn; the belts shift; ToyMatchProcess ends the move.
	/// </summary>
	private IEnumerator matchProcess(List<Tile> matchedTiles)
	{
		foreach (Tile tile in matchedTiles)
		{
			m_tileSpawnChecker.RemoveOnBoard(tile.m_kind, tile.m_colorInfo);
			m_tileBoard.RemoveTile(tile.m_row, tile.m_column);
			tile.DestroyImmediately();
		}
		m_currentScore += ScoreCalculator.Instance.GetMatchScore(matchedTiles);
		m_character.MatchProgress(matchedTiles);
		m_clearConditionChecker.AddMatchedTileResult(matchedTiles);
		m_clearConditionChecker.MoveForward();
		m_currentUsedMoveCountForServer++;
		SetCharacterAnimationBool(AnimatorHash.Worry, m_clearConditionChecker.RemainMoves <= MoveAlertNum);
		updateUI();

		yield return Yielders.WaitForSeconds(TileDestroyDelay);

		List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
		m_tileBoardView.FillTiles(movedTiles);
		List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
		m_tileBoardView.SpawnTiles(spawnedTiles);
		SpawnNewTileBelowSpawner(spawnedTiles, false);
		yield return Yielders.WaitForSeconds(TileBoardView.FallTime);

		// The belt movement ends with ToyMatchProcess itself.
		if (m_conveyorBeltStartPosition.Count > 0)
			yield return StartCoroutine(m_switchOn ? ConveyorBeltMovementProcessReverse() : ConveyorBeltMovementProcess());
		else
			yield return StartCoroutine(ToyMatchProcess());
	}

	/// <summary>
	/// Ends a move once the board has settled: the stage is cleared when every goal is met,
	/// failed when no move is left (decided once, here); otherwise it takes the next move.
	/// </summary>
	public IEnumerator ToyMatchProcess()
	{
		yield return Yielders.WaitForSeconds(ToyMatchDelay);
		updateUI();

		if (m_gameState != GameState.kPlaying)
			yield break;

		if (m_clearConditionChecker.IsCleared())
			endStage(true);
		else if (m_clearConditionChecker.IsGameOver())
			endStage(false);
		else
			yield return StartCoroutine(takeNextMove());
	}

	/// <summary>
	/// Lets the stage take the next move. A board where no tap clears anything is shuffled first;
	/// when the shuffle finds no move either, the stage fails.
	/// </summary>
	private IEnumerator takeNextMove()
	{
		m_shuffleFailed = false;
		if (hasMove() == false)
			yield return StartCoroutine(shuffleProcess());

		if (m_shuffleFailed)
			endStage(false);
		else
			m_inputable = true;
	}

	private bool hasMove()
	{
		return findTiles(tile => GetMatchedTiles(tile.m_row, tile.m_column).Count > 0).Count > 0;
	}

	/// <summary>
	/// Deals the plain tiles' colours out among them again until a tap clears something, a few
	/// times at most (m_shuffleFailed when none did).
	/// </summary>
	private IEnumerator shuffleProcess()
	{
		yield return Yielders.WaitForSeconds(ShufflePreDelay);

		List<Tile> plainTiles = findTiles(tile => tile.m_kind == TileKind.normal);
		for (int tries = 0; tries < m_kShuffleTryMax && hasMove() == false; tries++)
		{
			for (int i = plainTiles.Count - 1; i > 0; i--)
			{
				int j = UnityEngine.Random.Range(0, i + 1);
				TileColorInfo color = plainTiles[i].m_colorInfo;
				plainTiles[i].m_colorInfo = plainTiles[j].m_colorInfo;
				plainTiles[j].m_colorInfo = color;
			}
		}
		foreach (Tile tile in plainTiles)
		{
			tile.m_linkedGameObject.GetComponent<DefaultTileView>().SetSprite(TileSpriteManager.Instance.GetBaseSprite(tile.m_kind, tile.m_colorInfo));
		}
		m_shuffleFailed = hasMove() == false;
	}

	/// <summary>
	/// The stage's end: the character's bonus is added to the score and the stars counted; a
	/// clear is recorded; the result goes to the server (not from the editor), then the result
	/// popup opens.
	/// </summary>
	private void endStage(bool isClear)
	{
		m_gameState = isClear ? GameState.kClear : GameState.kFail;
		PlayType stageType = StageManager.Instance.CurrentStageType;
		int stageNum = StageManager.Instance.CurrentStageNum;

		m_currentStageBonusScore = m_currentScore * m_currentStageBonusRate / 100;
		m_currentScore += m_currentStageBonusScore;
		m_currentStarRate = isClear ? ScoreCalculator.Instance.GetStarRate(m_currentStageSpec, m_currentScore) : 0;
		if (isClear)
		{
			ClientDataManager.Instance.SetStageClearInfo(stageType, stageNum, m_currentScore, m_currentStarRate);
			// A main stage whose friends' ranking is loaded re-ranks the player's new best score,
			// which the result popup's Next shows as a ranking up.
			if (stageType == PlayType.kMain && ClientDataManager.Instance.GetStageScoreList(stageNum) != null)
				ClientDataManager.Instance.UpdateClearedMyScore(stageNum);
		}
		PlayCharacterAnimation(isClear ? AnimatorHash.Happy : AnimatorHash.Cry);

		Action openResult = () => UIManager.Instance.Open(UIType.kPopUpResult);
		if (EditorStageDataManager.Instance != null || BPNetworkManager.Instance.IsNoneServer)
		{
			openResult();
			return;
		}
		BPNetworkManager.Instance.SendStageClear(stageNum, m_currentScore, m_currentUsedMoveCountForServer, m_clearConditionChecker.RemainMoves, m_currentSkillUseCountForServer,
			isClear, new List<ItemInfo>(), stageType, openResult, (requestType, message) => UIManager.Instance.OpenErrorMessage(requestType, message, string.Empty, openResult));
	}

	private IEnumerator makeStartItems()
	{
		yield return Yielders.WaitForSeconds(StartItemMakingDelay);

		if (m_useStartItemMissile)
			makeStartItem(UnityEngine.Random.Range(0, 2) == 0 ? TileKind.special_horizontal : TileKind.special_vertical);
		if (m_useStartItemBomb)
			makeStartItem(TileKind.special_bomb);
		if (m_useStartItemColorCube)
			makeStartItem(TileKind.special_colorcube);
		yield return StartCoroutine(takeNextMove());
	}

	/// <summary>
	/// A random plain tile becomes the booster's item; it keeps its colour. A given item becomes
	/// kind with that tile's colour.
	/// </summary>
	private void makeStartItem(TileKind kind, Tile item = null)
	{
		List<Tile> plainTiles = findTiles(tile => tile.m_kind == TileKind.normal);
		if (plainTiles.Count == 0)
			return;

		Tile plainTile = plainTiles[UnityEngine.Random.Range(0, plainTiles.Count)];
		item = item ?? plainTile;
		m_tileSpawnChecker.RemoveOnBoard(item.m_kind, item.m_colorInfo);
		item.m_kind = kind;
		item.m_colorInfo = plainTile.m_colorInfo;
		m_tileSpawnChecker.AddOnBoard(item.m_kind, item.m_colorInfo);
		item.m_linkedGameObject.GetComponent<DefaultTileView>().SetSprite(TileSpriteManager.Instance.GetBaseSprite(item.m_kind, item.m_colorInfo));
	}

	private void updateUI()
	{
		((UIGame)UIManager.Instance.GetUI(UIType.kGame)).UpdateGameInfo();
	}

	private GameObject makeBoardObject(string prefabPath, int row, int column)
	{
		GameObject go = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(prefabPath), m_tileBoardView.transform);
		go.transform.localPosition = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, row, column);
		return go;
	}

	/// <summary>
	/// Lets the tiles fall and spawns again until the board holds no empty cell that a spawner
	/// can reach; the new tiles join spawnedTiles. The first fill (isFirst) is the stage's start,
	/// whose views the caller makes with the preset's.
	/// </summary>
	public void SpawnNewTileBelowSpawner(List<Tile> spawnedTiles, bool isFirst)
	{
		while (true)
		{
			List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
			List<Tile> newTiles = m_tileBoard.SpawnNewTiles();
			if (movedTiles.Count + newTiles.Count == 0)
				return;

			if (isFirst == false)
			{
				m_tileBoardView.FillTiles(movedTiles);
				m_tileBoardView.SpawnTiles(newTiles);
			}
			spawnedTiles.AddRange(newTiles);
		}
	}

	/// <summary>
	/// Plays the belt portals' animation after the belts moved.
	/// </summary>
	public void ActivateBeltPortalAnimator()
	{
		foreach (GameObject portal in m_portalList)
		{
			portal.GetComponent<Animator>().Play(AnimatorHash.PortalTiyong);
		}
	}

	/// <summary>
	/// Makes the objects of the belt portals (m_portalList) under one parent
	/// (m_conveyorBeltPortals).
	/// </summary>
	public void MakeConveyorBeltPortalGameObject()
	{
		m_conveyorBeltPortals = new GameObject("ConveyorBeltPortals");
		m_conveyorBeltPortals.transform.SetParent(m_tileBoardView.transform, false);
		m_portalList = new List<GameObject>();
		foreach (TileUnderlay underlay in m_tileBoard.m_tileUnderlays)
		{
			if (underlay != null && underlay.m_kind == TileKind.ConveyorBeltPortal)
			{
				GameObject portal = makeBoardObject(m_kBeltPortalPrefabPath, underlay.m_row, underlay.m_column);
				portal.transform.SetParent(m_conveyorBeltPortals.transform, true);
				m_portalList.Add(portal);
			}
		}
	}
}
