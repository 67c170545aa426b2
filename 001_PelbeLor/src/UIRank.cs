using System.Collections.Generic;
using UnityEngine;
using TMPro;
using BPProtocol;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// The stage ranking beside the stage popup: the best scores of the player, the friends and the
/// NPCs on the current stage, best first, one row each, made from the row prefab.
/// </summary>
public class UIRank : UIBase
{
	private const string m_kItemPrefabPath = "Prefabs/UI/UIRankItem";

	private List<GameObject> m_itemList = new List<GameObject>();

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
	/// Shows a sorted score list; rows left from a longer list are hidden.
	/// </summary>
	public void ShowCurrentRank(List<ScoreInfo> scoreList)
	{
		for (int i = 0; i < scoreList.Count; i++)
		{
			if (i == m_itemList.Count)
			{
				GameObject item = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kItemPrefabPath));
				item.transform.SetParent(transform, false);
				m_itemList.Add(item);
			}

			string uid = scoreList[i].UID;
			string userName = uid == ClientDataManager.Instance.UserUID ? TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.me")
			                                                            : ClientDataManager.Instance.GetFriendName(uid);
			m_itemList[i].SetActive(true);
			m_itemList[i].transform.Find("Text").GetComponent<TextMeshProUGUI>().text = string.Format("{0}. {1} {2:N0}", i + 1, userName, scoreList[i].Score);
		}

		for (int i = scoreList.Count; i < m_itemList.Count; i++)
		{
			m_itemList[i].SetActive(false);
		}
	}
}
