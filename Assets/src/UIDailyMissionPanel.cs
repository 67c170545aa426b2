using System.Collections.Generic;
using UnityEngine;
using TMPro;
using PelbeLor.Library;

/// <summary>
/// The side panel's daily mission tab: one row per mission and a last row for the all-clear
/// mission, each showing its description, its progress and whether its reward is taken.
/// </summary>
public class UIDailyMissionPanel : MonoBehaviour
{
	private const string m_kItemPrefabPath = "Prefabs/UI/UIDailyMissionItem";

	private List<UIMissionItemData> m_dataList = new List<UIMissionItemData>();
	private List<GameObject> m_itemList = new List<GameObject>();

	public void CreateMissionContent()
	{
		RemoveAll();

		m_dataList.AddRange(TMonoSingleton<MissionManager>.Instance.MissionItemDataList);
		m_dataList.Add(TMonoSingleton<MissionManager>.Instance.AllClearMission);

		Transform content = transform.Find("Scroll View/Viewport/Content");
		for (int i = 0; i < m_dataList.Count; i++)
		{
			GameObject item = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kItemPrefabPath));
			item.transform.SetParent(content, false);
			m_itemList.Add(item);
		}
		UpdateMissionItem();
	}

	public void UpdateMissionItem()
	{
		for (int i = 0; i < m_itemList.Count; i++)
		{
			UIMissionItemData data = m_dataList[i];
			// Progress past the goal shows as the goal, e.g. 7 of 5 shows "5/5".
			m_itemList[i].transform.Find("Text").GetComponent<TextMeshProUGUI>().text = string.Format("{0} {1}/{2}", data.GetDescriptionString(), Mathf.Min(data.CurrentMissionProgress, data.MaxMissionProgress), data.MaxMissionProgress);
			m_itemList[i].transform.Find("Clear").gameObject.SetActive(data.IsAlreadyCleared);
		}
	}

	/// <summary>
	/// A row's reward button: a finished mission whose reward is not taken yet claims it.
	/// </summary>
	public void OnClickReward(int index)
	{
		UIMissionItemData data = m_dataList[index];
		if (data.MissionData != null && !data.IsAlreadyCleared && data.CurrentMissionProgress >= data.MaxMissionProgress)
		{
			TMonoSingleton<BPNetworkManager>.Instance.TryGetMissionReward(data.MissionData.ID);
		}
	}

	public void RemoveAll()
	{
		for (int i = 0; i < m_itemList.Count; i++)
		{
			Destroy(m_itemList[i]);
		}
		m_itemList.Clear();
		m_dataList.Clear();
	}
}
