using System;

/// <summary>
/// The game scene's screen: the stage's goals, moves, score and the in-game items.
/// </summary>
public class UIGame : UIBase
{
	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kGame;
	}

	/// <summary>
	/// Shows the item counts again after the user's items changed (a reward in the game scene).
	/// </summary>
	public void UpdateSetItemInfo()
	{
		throw new NotImplementedException("#7");
	}
}
