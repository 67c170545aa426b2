using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the tiles of the board: moves the views of fallen tiles and makes views for new ones.
/// </summary>
public class TileBoardView : MonoBehaviour
{
	/// <summary>
	/// Moves each tile's view to its new cell.
	/// </summary>
	public void FillTiles(List<Tile> movedTiles)
	{
		throw new NotImplementedException("#7");
	}

	/// <summary>
	/// Makes a view for each new tile above its cell and lets it fall in.
	/// </summary>
	public void SpawnTiles(List<Tile> spawnedTiles)
	{
		throw new NotImplementedException("#7");
	}
}
