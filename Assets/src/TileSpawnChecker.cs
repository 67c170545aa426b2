using System.Collections.Generic;
using ProtoBufClientData;
using UnityEngine;

/// <summary>
/// Picks the tiles that spawn, by the stage's spawn list, its per-column filter and its caps, and
/// counts what is on the board and what has spawned for those caps. Counts are kept by kind and
/// colour, and by kind under the random colour for caps that hold for any colour.
/// </summary>
public class TileSpawnChecker
{
	private StageSpec					m_stageSpec;
	private Dictionary<int, int>		m_onBoardCount = new Dictionary<int, int>();
	private Dictionary<int, int>		m_inStageCount = new Dictionary<int, int>();

	public TileSpawnChecker(StageSpec stageSpec)
	{
		m_stageSpec = stageSpec;
	}

	public void AddOnBoard(TileKind kind, TileColorInfo colorInfo)
	{
		Count(m_onBoardCount, kind, colorInfo, 1);
	}

	/// <summary>
	/// A tile left the board (matched, destroyed, pushed off a belt).
	/// </summary>
	public void RemoveOnBoard(TileKind kind, TileColorInfo colorInfo)
	{
		Count(m_onBoardCount, kind, colorInfo, -1);
	}

	private static void Count(Dictionary<int, int> counts, TileKind kind, TileColorInfo colorInfo, int amount)
	{
		Add(counts, ClearCondition.GetKey((int)kind, (int)colorInfo), amount);
		if (colorInfo > TileColorInfo.random)
		{
			Add(counts, ClearCondition.GetKey((int)kind, (int)TileColorInfo.random), amount);
		}
	}

	private static void Add(Dictionary<int, int> counts, int key, int amount)
	{
		int current;
		counts.TryGetValue(key, out current);
		counts[key] = System.Math.Max(0, current + amount);
	}

	/// <summary>
	/// A weighted pick among the spawn tiles allowed in this column and not at a cap (all weights 0
	/// count as equal); a plain tile of random colour when none is left. The random colour is
	/// resolved and the pick counted as spawned.
	/// </summary>
	public Tile MakeSpawnTile(int row, int column)
	{
		List<TileInfo> candidates = new List<TileInfo>();
		List<TileInfo> infos = m_stageSpec.SpawnableTileInfos ?? new List<TileInfo>();
		List<int> columnFilter = null;
		if (m_stageSpec.SpawnableTileInfoIndexByColumn != null)
		{
			m_stageSpec.SpawnableTileInfoIndexByColumn.TryGetValue(column, out columnFilter);
		}
		for (int i = 0; i < infos.Count; i++)
		{
			if ((columnFilter == null || columnFilter.Contains(i)) && IsUnderLimit(infos[i]))
			{
				candidates.Add(infos[i]);
			}
		}

		TileInfo picked = new TileInfo((byte)TileKind.normal, (byte)TileColorInfo.random);
		int total = 0;
		foreach (TileInfo info in candidates)
		{
			total += info.probability;
		}
		if (candidates.Count > 0)
		{
			picked = candidates[Random.Range(0, candidates.Count)];
			if (total > 0)
			{
				int roll = Random.Range(0, total);
				foreach (TileInfo info in candidates)
				{
					if (roll < info.probability)
					{
						picked = info;
						break;
					}
					roll -= info.probability;
				}
			}
		}

		TileColorInfo color = (TileColorInfo)picked.color;
		if (color == TileColorInfo.random)
		{
			color = (TileColorInfo)Random.Range((int)TileColorInfo.MyMelody, (int)TileColorInfo.Kitty + 1);
		}
		Count(m_inStageCount, (TileKind)picked.kind, color, 1);
		AddOnBoard((TileKind)picked.kind, color);
		return new Tile((TileKind)picked.kind, color, picked.count, row, column);
	}

	private bool IsUnderLimit(TileInfo info)
	{
		if (m_stageSpec.SpawnTileLimits == null)
		{
			return true;
		}
		TileLimit limit = m_stageSpec.SpawnTileLimits.Find(x => x.kind == info.kind && x.color == info.color);
		if (limit == null)
		{
			return true;
		}
		int key = ClearCondition.GetKey(info.kind, info.color);
		int count;
		if (limit.maxInBoard > 0 && m_onBoardCount.TryGetValue(key, out count) && count >= limit.maxInBoard)
		{
			return false;
		}
		if (limit.maxInStage > 0 && m_inStageCount.TryGetValue(key, out count) && count >= limit.maxInStage)
		{
			return false;
		}
		return true;
	}
}
