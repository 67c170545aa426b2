using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// GameManager's stage part: the stage being played, its score and stars, the character on the
/// board, and the play steps that the conveyor-belt part calls.
/// </summary>
public partial class GameManager
{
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
	/// Loads StageManager's current stage: board, floor pieces, belts, start boosters.
	/// </summary>
	public void LoadStartStage()
	{
		throw new NotImplementedException("#7");
	}

	/// <summary>
	/// Plays the current stage again from its start.
	/// </summary>
	public void RestartStage()
	{
		throw new NotImplementedException("#7");
	}

	/// <summary>
	/// Matches what the last move left on the board until nothing matches, then decides clear or
	/// fail.
	/// </summary>
	public IEnumerator ToyMatchProcess()
	{
		throw new NotImplementedException("#7");
	}

	/// <summary>
	/// Spawns tiles below the board's spawners for the newly spawned tiles.
	/// </summary>
	public void SpawnNewTileBelowSpawner(List<Tile> spawnedTiles, bool isFirst)
	{
		throw new NotImplementedException("#7");
	}

	/// <summary>
	/// Plays the belt portals' animation after the belts moved.
	/// </summary>
	public void ActivateBeltPortalAnimator()
	{
		throw new NotImplementedException("#7");
	}

	/// <summary>
	/// Makes the objects of the belt portals (m_conveyorBeltPortals, m_portalList).
	/// </summary>
	public void MakeConveyorBeltPortalGameObject()
	{
		throw new NotImplementedException("#7");
	}
}
