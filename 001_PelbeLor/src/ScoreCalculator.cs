using PelbeLor.Library;

/// <summary>
/// The in-game score rules' manager; the game scene creates it with the other game managers.
/// </summary>
public class ScoreCalculator : TMonoSingleton<ScoreCalculator>
{
}
