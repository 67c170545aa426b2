using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The board of a stage: the tile in each cell and the floor piece under it. Row 0 is the top row;
/// tiles fall towards higher rows. A cell is part of the board when the stage puts a tile or a
/// floor piece there.
/// </summary>
public class TileBoard
{
	public Tile[,]				m_tiles;
	public TileUnderlay[,]		m_tileUnderlays;

	private bool[,]				m_validCells;
	private TileSpawnChecker	m_tileSpawnChecker;

	/// <summary>
	/// Lays out the stage's presets. A random colour becomes one of the six colours, avoiding a
	/// colour that would make three in a row with the cells to the left or above.
	/// </summary>
	public TileBoard(StageSpec spec, TileSpawnChecker tileSpawnChecker)
	{
		m_tileSpawnChecker = tileSpawnChecker;
		m_tiles = new Tile[spec.Row, spec.Column];
		m_tileUnderlays = new TileUnderlay[spec.Row, spec.Column];
		m_validCells = new bool[spec.Row, spec.Column];

		for (int row = 0; row < spec.Row; row++)
		{
			for (int column = 0; column < spec.Column; column++)
			{
				int index = row * spec.Column + column;
				TileKind underlayKind = (TileKind)PresetAt(spec.UnderlayKindPreset, index);
				if (underlayKind != TileKind.kEmpty)
				{
					m_tileUnderlays[row, column] = new TileUnderlay(underlayKind, (TileColorInfo)PresetAt(spec.UnderlayColorPreset, index),
						PresetAt(spec.UnderlayCountPreset, index), row, column);
					m_validCells[row, column] = true;
				}

				TileKind kind = (TileKind)PresetAt(spec.TileKindPreset, index);
				if (kind == TileKind.kEmpty)
				{
					continue;
				}
				m_validCells[row, column] = true;
				TileColorInfo color = (TileColorInfo)PresetAt(spec.TileColorPreset, index);
				if (color == TileColorInfo.random)
				{
					color = PickStartColor(row, column);
				}
				m_tiles[row, column] = new Tile(kind, color, PresetAt(spec.TileCountPreset, index), row, column);
				m_tileSpawnChecker.AddOnBoard(kind, color);
			}
		}
	}

	private static byte PresetAt(byte[] preset, int index)
	{
		return (preset != null && index < preset.Length) ? preset[index] : (byte)0;
	}

	private TileColorInfo PickStartColor(int row, int column)
	{
		List<TileColorInfo> colors = new List<TileColorInfo>();
		for (TileColorInfo color = TileColorInfo.MyMelody; color <= TileColorInfo.Kitty; color++)
		{
			if (SameColor(row, column - 1, color) && SameColor(row, column - 2, color))
				continue;
			if (SameColor(row - 1, column, color) && SameColor(row - 2, column, color))
				continue;
			colors.Add(color);
		}
		return colors[Random.Range(0, colors.Count)];
	}

	private bool SameColor(int row, int column, TileColorInfo color)
	{
		Tile tile = GetTileAt(row, column);
		return tile != null && tile.m_colorInfo == color;
	}

	public bool IsValidTileLocation(int row, int column)
	{
		return row >= 0 && column >= 0 && row < m_validCells.GetLength(0) && column < m_validCells.GetLength(1)
			&& m_validCells[row, column];
	}

	/// <summary>
	/// Null off the board or on an empty cell.
	/// </summary>
	public Tile GetTileAt(int row, int column)
	{
		if (IsValidTileLocation(row, column) == false)
			return null;

		return m_tiles[row, column];
	}

	public void RemoveTile(int row, int column)
	{
		m_tiles[row, column] = null;
	}

	/// <summary>
	/// Puts tile (null empties the cell) into the cell; the tile's own row and column are the
	/// caller's.
	/// </summary>
	public void SetTileAt(Tile tile, int row, int column)
	{
		m_tiles[row, column] = tile;
	}

	public void SetTileAt(Tile tile)
	{
		m_tiles[tile.m_row, tile.m_column] = tile;
	}

	public void UncheckUnderlays()
	{
		foreach (TileUnderlay underlay in m_tileUnderlays)
		{
			if (underlay != null)
				underlay.m_alreadyChecked = false;
		}
	}

	/// <summary>
	/// Lets tiles fall into the empty cells below them, column by column. A gap in the board or a
	/// multi-cell tile holds up what is above it. Returns the tiles that moved, with their new row.
	/// </summary>
	public List<Tile> FillEmptyPlace()
	{
		List<Tile> movedTiles = new List<Tile>();
		for (int column = 0; column < m_tiles.GetLength(1); column++)
		{
			int emptyRow = -1;
			for (int row = m_tiles.GetLength(0) - 1; row >= 0; row--)
			{
				Tile tile = m_tiles[row, column];
				if (m_validCells[row, column] == false || (tile != null && Tile.IsMultiTile(tile.m_kind)))
				{
					emptyRow = -1;
				}
				else if (tile == null)
				{
					if (emptyRow < 0)
						emptyRow = row;
				}
				else if (emptyRow >= 0)
				{
					m_tiles[emptyRow, column] = tile;
					m_tiles[row, column] = null;
					tile.m_row = emptyRow;
					movedTiles.Add(tile);
					emptyRow--;
				}
			}
		}
		return movedTiles;
	}

	/// <summary>
	/// Fills the empty cells at the top of each run of cells (the top row, or below a gap or a
	/// multi-cell tile) with tiles from the spawn checker. Returns the new tiles; they have no
	/// object yet.
	/// </summary>
	public List<Tile> SpawnNewTiles()
	{
		List<Tile> spawnedTiles = new List<Tile>();
		for (int column = 0; column < m_tiles.GetLength(1); column++)
		{
			bool openAbove = true;
			for (int row = 0; row < m_tiles.GetLength(0); row++)
			{
				Tile tile = m_tiles[row, column];
				if (m_validCells[row, column] == false || (tile != null && Tile.IsMultiTile(tile.m_kind)))
				{
					openAbove = true;
				}
				else if (tile != null)
				{
					openAbove = false;
				}
				else if (openAbove)
				{
					tile = m_tileSpawnChecker.MakeSpawnTile(row, column);
					m_tiles[row, column] = tile;
					spawnedTiles.Add(tile);
				}
			}
		}
		return spawnedTiles;
	}

	/// <summary>
	/// The board as text, a row a line, two characters a cell: the tile (a plain tile by its
	/// colour: M MyMelody, K Keroppi, T TuxedoSam, X XO, P Purin, H Kitty; - and | missiles, B bomb,
	/// C colour cube, # other kinds, . empty) and the floor piece (= belt, O belt portal).
	/// </summary>
	public override string ToString()
	{
		StringBuilder text = new StringBuilder();
		for (int row = 0; row < m_tiles.GetLength(0); row++)
		{
			for (int column = 0; column < m_tiles.GetLength(1); column++)
			{
				Tile tile = m_tiles[row, column];
				TileUnderlay underlay = m_tileUnderlays[row, column];
				text.Append(m_validCells[row, column] == false ? ' ' : tile == null ? '.'
					: tile.m_kind == TileKind.normal ? "..MKTXPH"[(int)tile.m_colorInfo]
					: tile.m_kind == TileKind.special_horizontal ? '-' : tile.m_kind == TileKind.special_vertical ? '|'
					: tile.m_kind == TileKind.special_bomb ? 'B' : tile.m_kind == TileKind.special_colorcube ? 'C' : '#');
				text.Append(underlay == null ? ' ' : underlay.m_kind == TileKind.ConveyorBelt ? '=' : underlay.m_kind == TileKind.ConveyorBeltPortal ? 'O' : '_');
			}
			text.AppendLine();
		}
		return text.ToString();
	}
}
