using System.Collections.Generic;
using UnityEngine;
using TMPro;
using BPCore.Data;
using BPProtocol;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// The stage ranking beside the stage popup: the best scores of the player, the friends and the
/// NPCs on the current stage, best first, one row each, made from the row prefab. In the weekly
/// rank scene it is the scene's screen: the season's ranking and its stages.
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

	public override void Open()
	{
		base.Open();
		if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kWeelkyRank)
		{
			TMonoSingleton<BPNetworkManager>.Instance.GetRankingMapData(() => { });
		}
	}

	/// <summary>
	/// Leaving the weekly rank scene goes back to the main scene.
	/// </summary>
	public override void Close()
	{
		if (TMonoSingleton<SceneManager>.Instance.CurrentScene == SceneType.kWeelkyRank)
		{
			TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain);
			return;
		}
		base.Close();
	}

	/// <summary>
	/// A stage button of the weekly rank scene (index from 0 in the running season's stages)
	/// opens the stage popup for that stage.
	/// </summary>
	public void OnStageEnter(int index)
	{
		RankingMapData season = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);
		if (season == null || index >= season.stageList.Count)
		{
			return;
		}
		TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(PlayType.kWeeklyRank, season.stageList[index]);
		TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);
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
