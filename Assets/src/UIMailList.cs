using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using BPProtocol;
using PelbeLor.Library;

/// <summary>
/// The mail panel's scroll list: one row per post under the scroll content, made from the row
/// prefab and reused when the list is shown again.
/// </summary>
public class UIMailList : MonoBehaviour
{
	private const string m_kItemPrefabPath = "Prefabs/UI/UIMailItem";

	private List<UIMailData> m_dataList = new List<UIMailData>();
	private List<GameObject> m_itemList = new List<GameObject>();

	public void SetScrollListData(List<UIMailData> dataList)
	{
		m_dataList = dataList;
	}

	/// <summary>
	/// Shows the rows of the current data from the top of the list; rows left from a longer list
	/// are hidden.
	/// </summary>
	public void UpdateCurrentMoved()
	{
		Transform content = transform.Find("Viewport/Content");
		for (int i = 0; i < m_dataList.Count; i++)
		{
			if (i == m_itemList.Count)
			{
				GameObject item = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kItemPrefabPath));
				item.transform.SetParent(content, false);
				m_itemList.Add(item);
			}
			RewardInfo reward = m_dataList[i].PostInfo.Reward;
			m_itemList[i].SetActive(true);
			m_itemList[i].transform.Find("Text").GetComponent<TextMeshProUGUI>().text = string.Format("{0} x{1}", reward.RewardType, reward.Amount);
		}

		for (int i = m_dataList.Count; i < m_itemList.Count; i++)
		{
			m_itemList[i].SetActive(false);
		}
		GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
	}
}
