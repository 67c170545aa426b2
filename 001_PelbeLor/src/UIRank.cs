using System.Collections.Generic;
using UnityEngine;
using TMPro;
using BPProtocol;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// The stage ranking beside the stage popup: the best scores of the player, the friends and the
/// NPCs on the current stage, best first, one slot per rank.
/// </summary>
public class UIRank : UIBase
{
	[SerializeField]
	private GameObject[] m_rankItems;
	[SerializeField]
	private TextMeshProUGUI[] m_textNames;
	[SerializeField]
	private TextMeshProUGUI[] m_textScores;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kRank;
	}

	/// <summary>
	/// Asks for the current stage's ranking; ClientDataManager answers through ShowCurrentRank,
	/// at once or when the friends' scores arrive.
	/// </summary>
	public void SetCurrentStage()
	{
		ClientDataManager.Instance.SetStageScoreList(TMonoSingleton<StageManager>.Instance.CurrentStageNum);
	}

	/// <summary>
	/// Shows a sorted score list; slots past its end are hidden, entries past the last slot are
	/// not shown.
	/// </summary>
	public void ShowCurrentRank(List<ScoreInfo> scoreList)
	{
		for (int i = 0; i < m_rankItems.Length; i++)
		{
			bool hasEntry = i < scoreList.Count;
			m_rankItems[i].SetActive(hasEntry);
			if (!hasEntry)
			{
				continue;
			}

			string uid = scoreList[i].UID;
			m_textNames[i].text = uid == ClientDataManager.Instance.UserUID ? TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.me")
			                                                               : ClientDataManager.Instance.GetFriendName(uid);
			m_textScores[i].text = string.Format("{0:N0}", scoreList[i].Score);
		}
	}
}
