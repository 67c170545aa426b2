using System.Collections.Generic;
using DG.Tweening;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Shows the tiles of the board: moves the views of fallen tiles and makes views for new ones.
/// </summary>
public class TileBoardView : MonoBehaviour
{
	private const string m_kTilePrefabPath = "InGame/Tile";

	// Seconds a tile's view takes to reach its cell.
	public const float FallTime = 0.3f;

	/// <summary>
	/// Moves each tile's view to its new cell.
	/// </summary>
	public void FillTiles(List<Tile> movedTiles)
	{
		foreach (Tile tile in movedTiles)
		{
			TileView view = tile.m_linkedGameObject.GetComponent<TileView>();
			view.row = tile.m_row;
			view.column = tile.m_column;
			tile.m_linkedGameObject.transform.DOLocalMove(cellPosition(tile.m_row, tile.m_column), FallTime).SetEase(Ease.Linear);
		}
	}

	/// <summary>
	/// Makes a view for each new tile a board's height above its cell and lets it fall in.
	/// </summary>
	public void SpawnTiles(List<Tile> spawnedTiles)
	{
		foreach (Tile tile in spawnedTiles)
		{
			tile.m_linkedGameObject = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kTilePrefabPath), transform);
			tile.m_linkedGameObject.GetComponent<DefaultTileView>().SetSprite(TileSpriteManager.Instance.GetBaseSprite(tile.m_kind, tile.m_colorInfo, tile.m_count));
			tile.m_linkedGameObject.transform.localPosition = cellPosition(tile.m_row - GameManager.Instance.CurrentStageRow, tile.m_column);
		}
		FillTiles(spawnedTiles);
	}

	private Vector3 cellPosition(int row, int column)
	{
		GameManager gameManager = GameManager.Instance;
		return TileUtility.RowColumnToPosition(gameManager.CurrentStageRow, gameManager.CurrentStageColumn, gameManager.CurrentStageWidth, gameManager.CurrentStageHeight, row, column);
	}
}
