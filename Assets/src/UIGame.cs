using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// The game scene's screen: the stage's goals, moves, score and the user's booster counts.
/// </summary>
public class UIGame : UIBase
{
	[SerializeField]
	private TextMeshProUGUI m_textStageLevel;

	[SerializeField]
	private TextMeshProUGUI m_textMoves;

	[SerializeField]
	private TextMeshProUGUI m_textScore;

	// Each goal left, as "kind colour: count".
	[SerializeField]
	private TextMeshProUGUI m_textGoals;

	[SerializeField]
	private TextMeshProUGUI m_textMissileCount;

	[SerializeField]
	private TextMeshProUGUI m_textBombCount;

	[SerializeField]
	private TextMeshProUGUI m_textColorCubeCount;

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

	public override void Open()
	{
		base.Open();
		UpdateGameInfo();
		UpdateSetItemInfo();
	}

	/// <summary>
	/// Shows the stage being played as GameManager has it now.
	/// </summary>
	public void UpdateGameInfo()
	{
		GameManager gameManager = GameManager.Instance;
		BPProtocol.PlayType playType = StageManager.Instance.CurrentStageType;
		// Event and weekly rank stages are titled by their place in their list, as their stage
		// popup and result popup title them.
		int stageNum = gameManager.CurrentStage.Number;
		if (playType == BPProtocol.PlayType.kEvent)
		{
			stageNum = EventStageManager.Instance.GetEventStageIndex(stageNum) + 1;
		}
		else if (playType == BPProtocol.PlayType.kWeeklyRank)
		{
			stageNum = WeeklyRankManager.Instance.GetStageIndex(stageNum) + 1;
		}
		m_textStageLevel.text = string.Format(StageManager.Instance.GetPlayTypeString(playType), stageNum);
		m_textMoves.text = gameManager.m_clearConditionChecker.RemainMoves.ToString();
		m_textScore.text = string.Format("{0:N0}", gameManager.CurrentScore);

		List<string> goals = new List<string>();
		foreach (KeyValuePair<int, int> goal in gameManager.m_clearConditionChecker.m_clearCondition.m_clearConditionDictionary)
		{
			goals.Add(string.Format("{0} {1}: {2}", ClearCondition.GetKind(goal.Key), ClearCondition.GetColorInfo(goal.Key), goal.Value));
		}
		m_textGoals.text = string.Join(", ", goals);
	}

	/// <summary>
	/// Shows the item counts again after the user's items changed (a reward in the game scene).
	/// </summary>
	public void UpdateSetItemInfo()
	{
		m_textMissileCount.text = ClientDataManager.Instance.GetUserItemCount(IngameItemType.kBoosterItem3StampMissile).ToString();
		m_textBombCount.text = ClientDataManager.Instance.GetUserItemCount(IngameItemType.kBoosterItem5StampBomb).ToString();
		m_textColorCubeCount.text = ClientDataManager.Instance.GetUserItemCount(IngameItemType.kBoosterItemColorCube).ToString();
	}
}
