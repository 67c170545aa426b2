/*
 * Moves tiles along conveyor belts built from the board's underlay cells, as part of the game
 * manager singleton. InitializeConveyorBelt links belt underlays into chains and drops any start
 * cell that another start's chain reaches. It then records one end cell per remaining start, in
 * the same order as the start list. ConveyorBeltMovementProcess shifts each chain's tiles one cell
 * forward from its start, and ConveyorBeltMovementProcessReverse shifts them one cell back from
 * its end; both then refill the board and run ToyMatchProcess. All of these steps share the
 * underlays' m_alreadyChecked flags to stop walks on visited cells. FindLinkedPortal pairs belt
 * portals by the tens part of m_count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using BPProtocol;
using System.Linq;
using PelbeLor.Library;
using DG.Tweening;

using Balloon = BPCore.Logic.Balloon;
using BalloonState = BPCore.Logic.BalloonState;
using GameConstantsData = BPCore.Logic.GameConstantsData;
using ObscuredBool = CodeStage.AntiCheat.ObscuredTypes.ObscuredBool;
using ObscuredInt = CodeStage.AntiCheat.ObscuredTypes.ObscuredInt;
using Object = UnityEngine.Object;

public partial class GameManager : TMonoSingleton<GameManager>
{
	const float FlyingBalloonEffectTime = 1f; // 1 seconds
	const float FlyingBubbleEffectTime = 2f;  // 2 seconds

	private GameObject m_conveyorBeltPortals;

	protected bool m_switchOn;

	public const int		kStarMaxNum = 3;
	public const int		kInGameItemMax = 5;
	public const int		kTileColorMax = 6;
	const float				StartItemMakingDelay = 0.5f;
	/// <summary>
	/// Used by the belt passes only when the stage has no portals; stages with portals wait on tile
	/// physics instead.
	/// </summary>
	const float				AfterSpawnDelay = 0f;
	const float				ToyMatchDelay = 0.35f;
	const float				FinalMatchSpawnDelay = 0.35f;
	const float				ShufflePreDelay = 0.3f;
	const float				RemainMoveToItemDelay = 0.3f;
	const float				SuperCubeDelayPerLine = 0.14f;
	const float				SuperCubeEffectFullTime = 3.75f;
	/// <summary>
	/// Wait in seconds before a belt pass starts; a pass with no belts in its direction ends before
	/// this wait.
	/// </summary>
	const float				ConveyorBeltPreDelay = 0.5f;
	/// <summary>
	/// Used both as the duration of every belt tween and as the wait after all belts, so tiles
	/// reach their cells before the board is refilled.
	/// </summary>
	const float				ConveyorBeltPostDelay = 0.75f;
	const float				ItemCreationTime = 0.2f;
	const float				TileDestroyDelay = 0.2f;
	const float				MergeObjectPreDelay = 0.2f;
	const float				MergeObjectMergeTime = 0.2f;
	const float				IngameItemRandomBoxEffectPreDelay = 0.87f;
	const float				IngameItemMirrorBallEffectPreDelay = 0.8f;
	const float				IngameItemMagicHatEffectPreDelay = 0.8f;
	const float				IngameItemColorClearPreDelay = 0.9f;
	const float				IngameItemColorClearPostDelay = 1f;
	const float				IngameItemHammerEffectPreDelay = 0.87f;
	const float				BombMissileDelay = 0.2f;
	public const float		SkillUseDelay = 2.15f; // 스킬을 사용한 시점부터 스킬이 발동되기까지의 딜레이
	public const float		SkillShootTime = 0.5f; // 스킬발사 연출에 필요한 기초시간 값
	const float				CharacterBonusShowDelay = 1.18f;
	const float				CharacterBonusAnimationTime = 2.4f;
	public const int		MoveAlertNum = 5;

	GameState					m_gameState;
	public ClearConditionChecker m_clearConditionChecker;
	StageSpec					m_currentStageSpec;
	GameConstantsData			m_gameConstData;

	public List<Tile>			m_animatingTile = new List<Tile>();
	public TileBoard			m_tileBoard;
	public TileBackground		m_tileBackground;
	public TileBoardView		m_tileBoardView;
	public TileBackgroundView	m_tileBackgroundView;
	public TileWrapperBoardView	m_tileWrapperBoardView;
	public TileUnderlayBoardView	m_tileUnderlayBoardView;
	public UnderlayObjectBoardView	m_underlayObjectBoardView;

	/// <summary>
	/// Head cell of each belt chain. FindNextUnderlay receives this list during linking, and
	/// verification then removes heads that another head's chain reaches.
	/// </summary>
	public List<TileUnderlay>	m_conveyorBeltStartPosition = new List<TileUnderlay>();
	/// <summary>
	/// End cell for each head, added in the same order as m_conveyorBeltStartPosition. For a head
	/// that has a previous underlay, the end is that previous underlay.
	/// </summary>
	public List<TileUnderlay>	m_conveyorBeltEndPosition = new List<TileUnderlay>();

	protected bool				m_inputable;

	protected bool				m_iceTileCreatedByMagicHat;

	public float				m_hintTime = 4.4f;

	ObscuredInt					m_currentScore = 0;
	int							m_realCurrentScore;
	float						m_elapsedTime;

	public bool					m_useStartItemMissile;
	public bool					m_useStartItemBomb;
	public bool					m_useStartItemColorCube;

	public IngameItemType				m_currentIngameItem;
	public Tile									m_colorChangeTarget;
	protected int								m_currentStarRate;
	public Dictionary<int, MultiTile>			m_multiTileDict = new Dictionary<int, MultiTile>();
	public Dictionary<int, UnderlayObject>		m_underlayObjectDict = new Dictionary<int, UnderlayObject>();

	int							m_originalCurrentScore;

	private float				dkaghghktlrks = 1f;

	public int					m_remainMovesForAnalytics;

	List<GameObject> m_portalList;

	TileSpawnChecker			m_tileSpawnChecker;

	public int					m_addMoveCount;
	protected bool				m_shuffleFailed;

	public float				m_gameStartTime;

	public int					m_oneClearItemUseCount;		// 개별 타일제거 아이템 사용 횟수
	public int					m_colorClearItemUseCount;	// 일괄색상 타일제거 아이템 사용 횟수
	public int					m_colorChangerItemUseCount;	// 타일변환 아이템 사용 횟수
	public int					m_shuffleItemUseCount;	// 타일섞기 아이템 사용 횟수
	public int					m_itemCreateUseCount;	// 타일생성 아이템 사용 횟수

	public bool					m_needTileBoardInitializeRetryProbReset;
	public int					m_tileBoardInitializeRetryProbabMax;
	public int					m_tileBoardInitializeRetryProbCurrent;
	public Animator 			m_characterAnimator;

	private UICurrency 			m_uiCurrency;
	private Animator 			m_tileBoardPivotAnimator;

	private int 				m_currentUsedMoveCountForServer;
	private int 				m_currentSkillUseCountForServer;

	private PortalManager		m_portalManager;

	// 스테이지 보너스
	public int					m_currentStageBonusScore = 0;
	public int					m_currentStageBonusRate = 0;

	/// <summary>
	/// Verification walks the links the first step makes. End cells are built only for heads that
	/// survive verification. Only MakeConveyorBeltLink clears the end list, so calling
	/// GetConveyorBeltEndPosition on its own would append to stale entries.
	/// </summary>
	public void InitializeConveyorBelt()
	{
		// 순서 교환 불가
		// 1. Link 만들기
		// 2. StartPosition 검증
		// 3. EndPosition 얻기
		MakeConveyorBeltLink();
		VerificationConveyorBeltStartPosition();
		GetConveyorBeltEndPosition();
		MakeConveyorBeltPortalGameObject();
	}

	/// <summary>
	/// Clears both lists, then has each belt cell that is not already a recorded head link itself.
	/// It passes the head list so that FindNextUnderlay can add to it.
	/// </summary>
	private void MakeConveyorBeltLink()
	{
		m_conveyorBeltStartPosition.Clear();
		m_conveyorBeltEndPosition.Clear();

		foreach (TileUnderlay underlay in m_tileBoard.m_tileUnderlays)
		{
			if (underlay == null)
				continue;

			if (underlay.m_kind == TileKind.ConveyorBelt)
			{
				// A cell already recorded as a head is not linked a second time.
				if (m_conveyorBeltStartPosition.Contains(underlay) == true)
					continue;

				underlay.FindNextUnderlay(m_tileBoard, m_conveyorBeltStartPosition);
			}
		}
	}

	/// <summary>
	/// Walks forward from every head. Any other head met on the way is treated as part of that
	/// chain and removed.
	/// </summary>
	private void VerificationConveyorBeltStartPosition()
	{
		List<TileUnderlay> duplicateList = new List<TileUnderlay>();

		foreach (var startPos in m_conveyorBeltStartPosition)
		{
			// Flags are reset for each head, so each walk starts fresh. Marking visited cells ends
			// a walk on a chain that closes on itself.
			m_tileBoard.UncheckUnderlays();

			// Continues only while the next cell exists and has not been visited in this walk.
			for (var temp = startPos; temp.m_nextUnderlay != null ? (!temp.m_nextUnderlay.m_alreadyChecked) : false; )
			{
				// Meeting another recorded head queues that head for removal and ends the walk.
				// Example: with chain A→B→C where A and C are both heads, the walk from A reaches
				// C and C is dropped.
				if (m_conveyorBeltStartPosition.Contains(temp.m_nextUnderlay))
				{
					duplicateList.Add(temp.m_nextUnderlay);
					break;
				}

				temp.m_alreadyChecked = true;
				temp = temp.m_nextUnderlay;
			}
		}
		
		// Removal waits until every walk has run. A head found by any walk is dropped even if its
		// own walk ran earlier, and the list is never changed inside the foreach.
		if (duplicateList.Count > 0)
		{
			m_conveyorBeltStartPosition.RemoveAll(x => duplicateList.Contains(x));
		}
	}

	private void GetConveyorBeltEndPosition()
	{
		// Cleared once here and again after every open-chain walk, so marks from one chain cannot
		// cut short the next.
		m_tileBoard.UncheckUnderlays();

		foreach (var pos in m_conveyorBeltStartPosition)
		{
			var temp = pos;

			// A head with no previous cell starts an open chain, so its end is found by following
			// next links. A head with a previous cell takes that cell as its end without walking.
			if (temp.m_prevUnderlay == null)
			{
				// Stops at the last cell or at a cell already visited, and that stopping cell is
				// the end. Example A→B→C: A and B are marked, the loop stops on C because its next
				// is null, and C is recorded.
				while (temp.m_nextUnderlay != null && temp.m_alreadyChecked == false)
				{
					temp.m_alreadyChecked = true;
					temp = temp.m_nextUnderlay;
				}

				m_tileBoard.UncheckUnderlays();

				m_conveyorBeltEndPosition.Add(temp);
			}
			else
				m_conveyorBeltEndPosition.Add(temp.m_prevUnderlay);
		}
	}

	/// <summary>
	/// Coroutine that moves every belt one cell forward. Cells are marked as they are left and the
	/// marks persist across belts, so a cell that two chains share is moved only by the first
	/// chain.
	/// </summary>
	public IEnumerator ConveyorBeltMovementProcess()
	{
		if (m_conveyorBeltStartPosition.Count == 0)
			yield break;
		
		yield return Yielders.WaitForSeconds(ConveyorBeltPreDelay);
		
		// Reset once for the whole pass. The marks set below stop later belts and the wrap-around
		// step from moving cells already handled.
		m_tileBoard.UncheckUnderlays();

		foreach (var beltStart in m_conveyorBeltStartPosition)
		{
			var startPos = beltStart;
			var nextPos = startPos.m_nextUnderlay;
			// The head's tile is lifted off the board and carried in movingTile. Each step then
			// drops it into the next cell and picks up that cell's tile.
			var movingTile = m_tileBoard.GetTileAt(startPos.m_row, startPos.m_column);
			
			if (movingTile != null)
				m_tileBoard.RemoveTile(movingTile.m_row, movingTile.m_column);
			
			// Shifts like a register: movingTile moves from startPos into nextPos, and the tile
			// that was in nextPos is carried on. The walk ends at the chain's last cell (nextPos
			// null) or at a cell already moved in this pass.
			while (nextPos != null && nextPos.m_alreadyChecked == false)
			{
				Sprite currentBaseSprite = null;
				Sprite nextBaseSprite = null;

				// Portal cells get fake sprites on their underlay view. A portal whose previous
				// cell is a portal takes the current sprite from the tile the board now holds
				// here. A portal whose next cell is a portal takes the next sprite from the tile
				// about to leave.
				if (startPos.m_kind == TileKind.ConveyorBeltPortal)
				{
					if (startPos.m_prevUnderlay != null ? startPos.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						Tile t = m_tileBoard.GetTileAt(startPos.m_row, startPos.m_column);
						if (t != null)
						{
							DefaultTileView baseTileView = t.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								currentBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (t.m_kind == TileKind.IceMaker)
								{
									// When the tile has no DefaultTileView, an IceMaker still gets
									// its base sprite from TileSpriteManager, and any other kind
									// gives null.
									currentBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									currentBaseSprite = null;
								}
							}
						}

						startPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
					else if (startPos.m_nextUnderlay != null ? startPos.m_nextUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						if (movingTile != null)
						{
							DefaultTileView baseTileView = movingTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								nextBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (movingTile.m_kind == TileKind.IceMaker)
								{
									nextBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									nextBaseSprite = null;
								}
							}
						}

						startPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
				}

				startPos.m_linkedGameObject.GetComponent<TileUnderlayView>().Action();

				// The cell just left is marked, so a later step or belt whose next cell is this
				// one stops here.
				startPos.m_alreadyChecked = true;

				// Read before SetTileAt overwrites the cell; this tile becomes the next
				// movingTile.
				Tile nextTile = m_tileBoard.GetTileAt(nextPos.m_row, nextPos.m_column);
				
				if (movingTile != null)
				{
					TileView view = movingTile.m_linkedGameObject.GetComponent<TileView>();

					movingTile.m_row = nextPos.m_row;
					movingTile.m_column = nextPos.m_column;

					// A step from one portal cell to another hides the tile's view for the length
					// of the move.
					if (startPos.m_kind == TileKind.ConveyorBeltPortal
						&& nextPos.m_kind == TileKind.ConveyorBeltPortal
						&& view != null)
					{
						view.HideSprite(ConveyorBeltPostDelay);
					}

					// Tweens to the next underlay's local position over ConveyorBeltPostDelay, the
					// same time the pass waits after all belts.
					movingTile.m_linkedGameObject.transform.DOLocalMove(nextPos.m_linkedGameObject.transform.localPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);

					view.column = movingTile.m_column;
					view.row = movingTile.m_row;
				}

				// movingTile is null here when the cell it came from held no tile.
				m_tileBoard.SetTileAt(movingTile, nextPos.m_row, nextPos.m_column);
				
				startPos = nextPos;
				nextPos = startPos.m_nextUnderlay;
				movingTile = nextTile;
			}
			
			// nextPos is still set only if the walk stopped at a visited cell. That happens when
			// the chain returns to its head or meets a cell another belt already moved.
			if (nextPos != null)
			{
				Sprite currentBaseSprite = null;
				Sprite nextBaseSprite = null;

				if (startPos.m_kind == TileKind.ConveyorBeltPortal)
				{
					if (startPos.m_prevUnderlay != null ? startPos.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						Tile t = m_tileBoard.GetTileAt(startPos.m_row, startPos.m_column);
						if (t != null)
						{
							DefaultTileView baseTileView = t.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								currentBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (t.m_kind == TileKind.IceMaker)
								{
									currentBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									currentBaseSprite = null;
								}
							}
						}

						startPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
					else if (startPos.m_nextUnderlay != null ? startPos.m_nextUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						if (movingTile != null)
						{
							DefaultTileView baseTileView = movingTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								nextBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (movingTile.m_kind == TileKind.IceMaker)
								{
									nextBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									nextBaseSprite = null;
								}
							}
						}

						startPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
				}

				Tile t_fallTile = m_tileBoard.GetTileAt(nextPos.m_row, nextPos.m_column);
				
				// A tile counts as filling the cell only when its own row and column also point
				// there. If the cell is filled, the carried tile is reported to
				// TileSpawnChecker.RemoveOnBoard and destroyed.
				if (t_fallTile != null && t_fallTile.m_row == nextPos.m_row && t_fallTile.m_column == nextPos.m_column)
				{
					if (movingTile != null)
					{
						this.TileSpawnChecker.RemoveOnBoard(movingTile.m_kind, movingTile.m_colorInfo);
						movingTile.DestroyImmediately();
					}
				}
				else
				{
					if (movingTile != null)
					{
						movingTile.m_row = nextPos.m_row;
						movingTile.m_column = nextPos.m_column;
						movingTile.m_linkedGameObject.transform.DOLocalMove(nextPos.m_linkedGameObject.transform.localPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
						TileView view = movingTile.m_linkedGameObject.GetComponent<TileView>();
						view.column = movingTile.m_column;
						view.row = movingTile.m_row;
					}

					m_tileBoard.SetTileAt(movingTile, nextPos.m_row, nextPos.m_column);
				}

				startPos.m_linkedGameObject.GetComponent<TileUnderlayView>().Action();
			}
			else
			{
				// Open end reached: the tile pushed off the last cell goes to a neighbouring cell
				// chosen from that cell's m_count.
				startPos.m_linkedGameObject.GetComponent<TileUnderlayView>().Action();
				
				if (movingTile != null)
				{
					int fixRow = -1;
					int fixColumn = -1;

					// m_count codes fall into four groups, each giving a one-cell offset: 2, 8, 9
					// give row minus one; 3, 10, 11 give row plus one; 1, 5, 7 give column minus
					// one; 0, 4, 6 give column plus one. Example: code 9 at row 4, column 3
					// targets row 3, column 3. Any other code leaves both at -1.
					if (startPos.m_count == 2 || startPos.m_count == 8 || startPos.m_count == 9)
					{
						fixRow = startPos.m_row - 1;
						fixColumn = startPos.m_column;
					}
					else if (startPos.m_count == 3 || startPos.m_count == 10 || startPos.m_count == 11)
					{
						fixRow = startPos.m_row + 1;
						fixColumn = startPos.m_column;
					}
					else if (startPos.m_count == 1 || startPos.m_count == 5 || startPos.m_count == 7)
					{
						fixRow = startPos.m_row;
						fixColumn = startPos.m_column - 1;
					}
					else if (startPos.m_count == 0 || startPos.m_count == 4 || startPos.m_count == 6)
					{
						fixRow = startPos.m_row;
						fixColumn = startPos.m_column + 1;
					}
					
					// When the target is not a valid board location, the pushed tile is reported
					// to TileSpawnChecker and destroyed.
					if (m_tileBoard.IsValidTileLocation(fixRow, fixColumn) == false)
					{
						this.TileSpawnChecker.RemoveOnBoard(movingTile.m_kind, movingTile.m_colorInfo);
						movingTile.DestroyImmediately();
					}
					else
					{
						// A tile already on the target cell is destroyed so the pushed tile can
						// take its place.
						Tile t_stackTile = m_tileBoard.GetTileAt(fixRow, fixColumn);
						if (t_stackTile != null)
						{
							this.TileSpawnChecker.RemoveOnBoard(t_stackTile.m_kind, t_stackTile.m_colorInfo);
							t_stackTile.DestroyImmediately();
						}
						
						movingTile.m_row = fixRow;
						movingTile.m_column = fixColumn;
						m_tileBoard.SetTileAt(movingTile);
						
						TileView view = movingTile.m_linkedGameObject.GetComponent<TileView>();
						view.column = movingTile.m_column;
						view.row = movingTile.m_row;
						
						// The target position is computed from the stage size with TileUtility,
						// not copied from an underlay transform as in the belt steps.
						Vector3 newPosition = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, fixRow, fixColumn);
						movingTile.m_linkedGameObject.transform.DOLocalMove(newPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
					}
				}
			}
		}


		ActivateBeltPortalAnimator();
		// Waits out the tweens started above before the board is refilled.
		yield return Yielders.WaitForSeconds(ConveyorBeltPostDelay);
		
		// Gravity fill and spawning close the gaps that destroyed tiles left. The spawned list is
		// then also handed to SpawnNewTileBelowSpawner.
		List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
		m_tileBoardView.FillTiles(movedTiles);
		
		List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
		m_tileBoardView.SpawnTiles(spawnedTiles);
		
		SpawnNewTileBelowSpawner(spawnedTiles, false);

		// With portals on the stage, the coroutine polls once per frame. It drops a tile from its
		// list once its Rigidbody2D is kinematic and goes on only when both lists are empty.
		if (CurrentStage.HasPortal())
		{
			while (spawnedTiles.Count != 0 || movedTiles.Count != 0)
			{
				var settedTile = spawnedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
				if (settedTile != null)
				{
					spawnedTiles.RemoveAll(t => settedTile.Contains(t));
				}
			
				var moveCompleteTile = movedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
				if (moveCompleteTile != null)
				{
					movedTiles.RemoveAll(t => moveCompleteTile.Contains(t));
				}
			
				yield return null;
			}
		}
		else
		{
			yield return Yielders.WaitForSeconds(AfterSpawnDelay);
		}

		// Matching runs in both branches, only after the settle wait.
		yield return StartCoroutine(ToyMatchProcess());
	}

	/// <summary>
	/// Mirror of ConveyorBeltMovementProcess: walks each chain from its end cell along
	/// m_prevUnderlay, so tiles move one cell backward, and it plays ActionReverse on the underlay
	/// views. Portal sprite roles and push-off offsets are swapped to match the reversed direction.
	/// </summary>
	public IEnumerator ConveyorBeltMovementProcessReverse()
	{
		// Belts are read from m_conveyorBeltEndPosition here, so an empty end list ends the pass.
		if (m_conveyorBeltEndPosition.Count == 0)
			yield break;
		
		yield return Yielders.WaitForSeconds(ConveyorBeltPreDelay);
		
		m_tileBoard.UncheckUnderlays();

		foreach (var beltEnd in m_conveyorBeltEndPosition)
		{
			var endPos = beltEnd;
			var nextPos = endPos.m_prevUnderlay;
			var movingTile = m_tileBoard.GetTileAt(endPos.m_row, endPos.m_column);
			
			if (movingTile != null)
				m_tileBoard.RemoveTile(movingTile.m_row, movingTile.m_column);

			while (nextPos != null && nextPos.m_alreadyChecked == false)
			{
				Sprite currentBaseSprite = null;
				Sprite nextBaseSprite = null;

				// Neighbour roles are swapped compared with the forward pass. A portal whose next
				// cell is a portal takes the current sprite, and one whose previous cell is a
				// portal takes the moving tile's sprite.
				if (endPos.m_kind == TileKind.ConveyorBeltPortal)
				{
					if (endPos.m_nextUnderlay != null ? endPos.m_nextUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						Tile t = m_tileBoard.GetTileAt(endPos.m_row, endPos.m_column);
						if (t != null)
						{
							DefaultTileView baseTileView = t.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								currentBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (t.m_kind == TileKind.IceMaker)
								{
									currentBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									currentBaseSprite = null;
								}
							}
						}

						endPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
					else if (endPos.m_prevUnderlay != null ? endPos.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						if (movingTile != null)
						{
							DefaultTileView baseTileView = movingTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								nextBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (movingTile.m_kind == TileKind.IceMaker)
								{
									nextBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									nextBaseSprite = null;
								}
							}
						}

						endPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
				}
				endPos.m_linkedGameObject.GetComponent<TileUnderlayView>().ActionReverse();

				endPos.m_alreadyChecked = true;

				// Read before SetTileAt overwrites the cell, so the tile moving backward next is
				// not lost.
				Tile nextTile = m_tileBoard.GetTileAt(nextPos.m_row, nextPos.m_column);
				
				if (movingTile != null)
				{
					TileView view = movingTile.m_linkedGameObject.GetComponent<TileView>();
					
					movingTile.m_row = nextPos.m_row;
					movingTile.m_column = nextPos.m_column;

					if (endPos.m_kind == TileKind.ConveyorBeltPortal
						&& nextPos.m_kind == TileKind.ConveyorBeltPortal
						&& view != null)
					{
						view.HideSprite(ConveyorBeltPostDelay);
					}

					movingTile.m_linkedGameObject.transform.DOLocalMove(nextPos.m_linkedGameObject.transform.localPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
					
					view.column = movingTile.m_column;
					view.row = movingTile.m_row;
				}
				
				m_tileBoard.SetTileAt(movingTile, nextPos.m_row, nextPos.m_column);
				
				endPos = nextPos;
				nextPos = endPos.m_prevUnderlay;
				movingTile = nextTile;
			}
			
			// The walk stopped at a visited cell: the chain came back to its end cell, or it met a
			// cell another belt already moved.
			if (nextPos != null)
			{
				Sprite currentBaseSprite = null;
				Sprite nextBaseSprite = null;

				if (endPos.m_kind == TileKind.ConveyorBeltPortal)
				{
					if (endPos.m_nextUnderlay != null ? endPos.m_nextUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						Tile t = m_tileBoard.GetTileAt(endPos.m_row, endPos.m_column);
						if (t != null)
						{
							DefaultTileView baseTileView = t.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								currentBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (t.m_kind == TileKind.IceMaker)
								{
									currentBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									currentBaseSprite = null;
								}
							}
						}

						endPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
					else if (endPos.m_prevUnderlay != null ? endPos.m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal : false)
					{
						if (movingTile != null)
						{
							DefaultTileView baseTileView = movingTile.m_linkedGameObject.GetComponent<DefaultTileView>();
							if (baseTileView != null)
							{
								nextBaseSprite = baseTileView.m_baseSpriteRenderer.sprite;
							}
							else
							{
								if (movingTile.m_kind == TileKind.IceMaker)
								{
									nextBaseSprite = TileSpriteManager.Instance.GetBaseSprite(TileKind.IceMaker, TileColorInfo.none);
								}
								else
								{
									nextBaseSprite = null;
								}
							}
						}

						endPos.m_linkedGameObject.GetComponent<TileUnderlayView>().SetFakeSprite(nextBaseSprite, currentBaseSprite);
					}
				}

				Tile t_fallTile = m_tileBoard.GetTileAt(nextPos.m_row, nextPos.m_column);
				
				// Same occupancy rule as the forward pass: the carried tile is destroyed only if a
				// tile sits in this cell with matching coordinates.
				if (t_fallTile != null && t_fallTile.m_row == nextPos.m_row && t_fallTile.m_column == nextPos.m_column)
				{
					if (movingTile != null)
					{
						this.TileSpawnChecker.RemoveOnBoard(movingTile.m_kind, movingTile.m_colorInfo);
						movingTile.DestroyImmediately();
					}
				}
				else 
				{
					if (movingTile != null)
					{
						movingTile.m_row = nextPos.m_row;
						movingTile.m_column = nextPos.m_column;
						movingTile.m_linkedGameObject.transform.DOLocalMove(nextPos.m_linkedGameObject.transform.localPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
						TileView view = movingTile.m_linkedGameObject.GetComponent<TileView>();
						view.column = movingTile.m_column;
						view.row = movingTile.m_row;
					}
					
					m_tileBoard.SetTileAt(movingTile, nextPos.m_row, nextPos.m_column);
				}
			}
			else
			{
				endPos.m_linkedGameObject.GetComponent<TileUnderlayView>().ActionReverse();
				
				if (movingTile != null)
				{
					int fixRow = -1;
					int fixColumn = -1;
					
					// Offsets are the opposite of the forward pass: 2, 8, 9 give row plus one; 3,
					// 10, 11 give row minus one; 1, 5, 7 give column plus one; 0, 4, 6 give column
					// minus one. Example: code 4 at row 2, column 5 targets row 2, column 4.
					if (endPos.m_count == 2 || endPos.m_count == 8 || endPos.m_count == 9)
					{
						fixRow = endPos.m_row + 1;
						fixColumn = endPos.m_column;
					}
					else if (endPos.m_count == 3 || endPos.m_count == 10 || endPos.m_count == 11)
					{
						fixRow = endPos.m_row - 1;
						fixColumn = endPos.m_column;
					}
					else if (endPos.m_count == 1 || endPos.m_count == 5 || endPos.m_count == 7)
					{
						fixRow = endPos.m_row;
						fixColumn = endPos.m_column + 1;
					}
					else if (endPos.m_count == 0 || endPos.m_count == 4 || endPos.m_count == 6)
					{
						fixRow = endPos.m_row;
						fixColumn = endPos.m_column - 1;
					}
					
					if (m_tileBoard.IsValidTileLocation(fixRow, fixColumn) == false)
					{
						this.TileSpawnChecker.RemoveOnBoard(movingTile.m_kind, movingTile.m_colorInfo);
						movingTile.DestroyImmediately();
					}
					else
					{
						Tile t_stackTile = m_tileBoard.GetTileAt(fixRow, fixColumn);
						if (t_stackTile != null)
						{
							this.TileSpawnChecker.RemoveOnBoard(t_stackTile.m_kind, t_stackTile.m_colorInfo);
							t_stackTile.DestroyImmediately();;
						}
						
						movingTile.m_row = fixRow;
						movingTile.m_column = fixColumn;
						m_tileBoard.SetTileAt(movingTile);
						
						TileView view = movingTile.m_linkedGameObject.GetComponent<TileView>();
						view.column = movingTile.m_column;
						view.row = movingTile.m_row;
						
						Vector3 newPosition = TileUtility.RowColumnToPosition(CurrentStageRow, CurrentStageColumn, CurrentStageWidth, CurrentStageHeight, fixRow, fixColumn);
						movingTile.m_linkedGameObject.transform.DOLocalMove(newPosition, ConveyorBeltPostDelay).SetEase(Ease.Linear);
					}
				}
			}

			// Runs after either branch, so every belt's last visited cell plays ActionReverse here
			// however the walk ended.
			endPos.m_linkedGameObject.GetComponent<TileUnderlayView>().ActionReverse();
		}
		
		ActivateBeltPortalAnimator();
		// Same wait as the forward pass, matching the tween duration used above.
		yield return Yielders.WaitForSeconds(ConveyorBeltPostDelay);
		
		List<Tile> movedTiles = m_tileBoard.FillEmptyPlace();
		m_tileBoardView.FillTiles(movedTiles);
		
		List<Tile> spawnedTiles = m_tileBoard.SpawnNewTiles();
		m_tileBoardView.SpawnTiles(spawnedTiles);
		
		SpawnNewTileBelowSpawner(spawnedTiles, false);
		
		// Same per-frame settle wait on Rigidbody2D state as the forward pass, used only on stages
		// with portals.
		if (CurrentStage.HasPortal())
		{
			while (spawnedTiles.Count != 0 || movedTiles.Count != 0)
			{
				var settedTile = spawnedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
				if (settedTile != null)
				{
					spawnedTiles.RemoveAll(t => settedTile.Contains(t));
				}
			
				var moveCompleteTile = movedTiles.FindAll(t => t.m_linkedGameObject.GetComponent<Rigidbody2D>().isKinematic == true);
				if (moveCompleteTile != null)
				{
					movedTiles.RemoveAll(t => moveCompleteTile.Contains(t));
				}

				yield return null;
			}
		}
		else
		{
			yield return Yielders.WaitForSeconds(AfterSpawnDelay);
		}
			
		yield return StartCoroutine(ToyMatchProcess());
	}

	/// <summary>
	/// Returns the first belt portal other than inPortal whose m_count divided by 10 (integer
	/// division) equals portalIndex, or null when none does. Example: portalIndex 2 matches m_count
	/// values 20 to 29. The search follows the order of m_tileUnderlays, so when more than two
	/// portals share an index the first match wins.
	/// </summary>
	public TileUnderlay FindLinkedPortal(TileUnderlay inPortal, int portalIndex)
	{
		foreach (TileUnderlay underlay in m_tileBoard.m_tileUnderlays)
		{
			if (underlay == null)
				continue;

			if (underlay.m_kind != TileKind.ConveyorBeltPortal)
				continue;
			
			if (underlay == inPortal)
				continue;

			if ((underlay.m_count / 10) != portalIndex)
				continue;
			
			return underlay;
		}
		
		return null;
	}	
}
