using System.Collections.Generic;

/// <summary>
/// A character's skill in a stage: it gathers progress from the tiles matched while the stage is
/// played, and starts again from nothing on Reset.
/// </summary>
public class Skill
{
	private SkillData m_skillData;
	private int m_progress;

	public Skill(SkillData skillData)
	{
		m_skillData = skillData;
	}

	/// <summary>
	/// The tiles matched since the last Reset.
	/// </summary>
	public int Progress
	{
		get { return m_progress; }
	}

	public void Reset()
	{
		m_progress = 0;
	}

	public void MatchProgress(List<Tile> matchedTiles)
	{
		m_progress += matchedTiles.Count;
	}

	public void MatchProgress(TileKind kind, TileColorInfo color, int matchedCount)
	{
		m_progress += matchedCount;
	}
}
