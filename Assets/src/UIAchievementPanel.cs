using System.Collections.Generic;
using UnityEngine;
using TMPro;
using PelbeLor.Library;

/// <summary>
/// The side panel's achievement tab: one row per achievement, showing its description, its
/// progress and whether its reward is taken.
/// </summary>
public class UIAchievementPanel : MonoBehaviour
{
	private const string m_kItemPrefabPath = "Prefabs/UI/UIAchievementItem";

	private List<GameObject> m_itemList = new List<GameObject>();

	public void CreateAchievementContent()
	{
		for (int i = 0; i < m_itemList.Count; i++)
		{
			Destroy(m_itemList[i]);
		}
		m_itemList.Clear();

		Transform content = transform.Find("Scroll View/Viewport/Content");
		for (int i = 0; i < TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList.Count; i++)
		{
			GameObject item = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kItemPrefabPath));
			item.transform.SetParent(content, false);
			m_itemList.Add(item);
		}
		UpdateAchievementItem();
	}

	/// <summary>
	/// A row's reward button: a finished achievement whose reward is not taken yet claims it.
	/// </summary>
	public void OnClickReward(int index)
	{
		UIAchievementItemData data = TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList[index];
		if (!data.IsAlreadyCleared && data.CurrentProgress >= data.MaxProgress)
		{
			TMonoSingleton<BPNetworkManager>.Instance.TryGetAchievementReward(data.AchievementData.ID);
		}
	}

	/// <summary>
	/// Shows the manager's list again; a list that has grown or shrunk (a claimed achievement
	/// gives the next one) is built anew.
	/// </summary>
	public void UpdateAchievementItem()
	{
		List<UIAchievementItemData> dataList = TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList;
		if (dataList.Count != m_itemList.Count)
		{
			CreateAchievementContent();
			return;
		}

		for (int i = 0; i < m_itemList.Count; i++)
		{
			UIAchievementItemData data = dataList[i];
			m_itemList[i].transform.Find("Text").GetComponent<TextMeshProUGUI>().text = string.Format("{0} {1}/{2}", data.GetDescriptionString(), Mathf.Min(data.CurrentProgress, data.MaxProgress), data.MaxProgress);
			m_itemList[i].transform.Find("Clear").gameObject.SetActive(data.IsAlreadyCleared);
		}
	}
}
