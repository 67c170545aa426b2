using UnityEngine;

/// <summary>
/// One tile on the board: what it is, where it is, and the object that shows it.
/// </summary>
public class Tile
{
	public TileKind				m_kind;
	public TileColorInfo		m_colorInfo;
	public int					m_row;
	public int					m_column;
	// Life, countdown or direction, by kind.
	public int					m_count;
	public GameObject			m_linkedGameObject;

	public Tile(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		m_kind = kind;
		m_colorInfo = colorInfo;
		m_count = count;
		m_row = row;
		m_column = column;
	}

	/// <summary>
	/// Kinds that cover several cells with one object.
	/// </summary>
	public static bool IsMultiTile(TileKind kind)
	{
		return kind == TileKind.BigMultilayeredObject;
	}

	/// <summary>
	/// Destroys the tile's object now; the board cell is the caller's to clear or refill.
	/// </summary>
	public void DestroyImmediately()
	{
		if (m_linkedGameObject != null)
		{
			Object.DestroyImmediate(m_linkedGameObject);
		}
		m_linkedGameObject = null;
	}
}
