using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A floor piece under a board cell. Conveyor belt pieces are linked into belts: m_nextUnderlay is
/// the piece a tile moves on to, m_prevUnderlay the one it comes from.
/// </summary>
public class TileUnderlay
{
	public TileKind				m_kind;
	public TileColorInfo		m_colorInfo;
	public int					m_row;
	public int					m_column;
	// Belt: direction 0-11 (Right, Left, Up, Down, UR, UL, DR, DL, RU, LU, RD, LD; the last letter
	// is where the tile leaves). Belt portal: portal id * 10 + side (0-3 as the first four).
	public int					m_count;
	public GameObject			m_linkedGameObject;

	public TileUnderlay			m_nextUnderlay;
	public TileUnderlay			m_prevUnderlay;
	public bool					m_alreadyChecked;

	public TileUnderlay(TileKind kind, TileColorInfo colorInfo, int count, int row, int column)
	{
		m_kind = kind;
		m_colorInfo = colorInfo;
		m_count = count;
		m_row = row;
		m_column = column;
	}

	/// <summary>
	/// Links this belt piece and the pieces after it, then adds the belt's head (the first piece,
	/// or this one on a closed loop) to startList unless a piece met on the way back is listed
	/// already. A head found from the middle of a belt before its real head is linked stays listed;
	/// GameManager drops such starts afterwards.
	/// </summary>
	public void FindNextUnderlay(TileBoard board, List<TileUnderlay> startList)
	{
		TileUnderlay piece = this;
		// A piece that another piece already feeds is not taken again, so belts that run into each
		// other end there instead of merging.
		while (piece.m_nextUnderlay == null)
		{
			TileUnderlay next = piece.FindNextPiece(board);
			if (next == null || next.m_prevUnderlay != null)
			{
				break;
			}
			piece.m_nextUnderlay = next;
			next.m_prevUnderlay = piece;
			piece = next;
		}

		TileUnderlay head = this;
		while (head.m_prevUnderlay != null)
		{
			if (startList.Contains(head))
			{
				return;
			}
			head = head.m_prevUnderlay;
			if (head == this)
			{
				break;
			}
		}
		if (startList.Contains(head) == false)
		{
			startList.Add(head);
		}
	}

	/// <summary>
	/// The belt piece a tile on this one moves to. A portal entered from the belt sends it to its
	/// linked portal; otherwise it is the neighbour in this piece's direction, if that is a belt.
	/// </summary>
	private TileUnderlay FindNextPiece(TileBoard board)
	{
		int direction = m_count;
		if (m_kind == TileKind.ConveyorBeltPortal)
		{
			direction = m_count % 10;
			bool cameThroughLink = m_prevUnderlay != null && m_prevUnderlay.m_kind == TileKind.ConveyorBeltPortal
				&& m_prevUnderlay.m_count / 10 == m_count / 10;
			if (cameThroughLink == false)
			{
				TileUnderlay linked = FindLinkedPortal(board);
				if (linked != null && linked.m_prevUnderlay == null)
				{
					return linked;
				}
			}
		}

		int row = m_row;
		int column = m_column;
		switch (direction)
		{
			case 2: case 8: case 9:
				row--;
				break;
			case 3: case 10: case 11:
				row++;
				break;
			case 1: case 5: case 7:
				column--;
				break;
			case 0: case 4: case 6:
				column++;
				break;
			default:
				return null;
		}
		if (row < 0 || column < 0 || row >= board.m_tileUnderlays.GetLength(0) || column >= board.m_tileUnderlays.GetLength(1))
		{
			return null;
		}
		TileUnderlay neighbour = board.m_tileUnderlays[row, column];
		if (neighbour != null && (neighbour.m_kind == TileKind.ConveyorBelt || neighbour.m_kind == TileKind.ConveyorBeltPortal))
		{
			return neighbour;
		}
		return null;
	}

	private TileUnderlay FindLinkedPortal(TileBoard board)
	{
		foreach (TileUnderlay underlay in board.m_tileUnderlays)
		{
			if (underlay != null && underlay != this && underlay.m_kind == TileKind.ConveyorBeltPortal
				&& underlay.m_count / 10 == m_count / 10)
			{
				return underlay;
			}
		}
		return null;
	}
}
