using System.Collections.Generic;
using PelbeLor.Library;

/// <summary>
/// The in-game score rules' manager; the game scene creates it with the other game managers.
/// </summary>
public class ScoreCalculator : TMonoSingleton<ScoreCalculator>
{
	// Each tile a move clears scores this much.
	private const int m_kTileScore = 100;

	public int GetMatchScore(List<Tile> matchedTiles)
	{
		return matchedTiles.Count * m_kTileScore;
	}

	/// <summary>
	/// The stars of a score on the stage (0 to 3), by the stage's star scores.
	/// </summary>
	public int GetStarRate(StageSpec stageSpec, int score)
	{
		if (score >= stageSpec.Star3Score)
			return 3;
		if (score >= stageSpec.Star2Score)
			return 2;
		return score >= stageSpec.Star1Score ? 1 : 0;
	}
}
