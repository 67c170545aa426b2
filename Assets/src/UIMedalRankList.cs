using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PelbeLor.Library;

/// <summary>
/// The medal rank panel's scroll list: one row per entry, in the order given (the first row is
/// rank 1), made from the row prefab under the scroll content.
/// </summary>
public class UIMedalRankList : MonoBehaviour
{
	private const string m_kItemPrefabPath = "Prefabs/UI/UIMedalRankItem";

	private List<GameObject> m_itemList = new List<GameObject>();

	public void SetScrollListData(List<UIMedalRankData> dataList)
	{
		Transform content = transform.Find("Viewport/Content");
		for (int i = 0; i < dataList.Count; i++)
		{
			if (i == m_itemList.Count)
			{
				GameObject item = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kItemPrefabPath));
				item.name = "Rank" + (i + 1);
				item.transform.SetParent(content, false);
				m_itemList.Add(item);
			}
			m_itemList[i].SetActive(true);
			m_itemList[i].transform.Find("Text").GetComponent<TextMeshProUGUI>().text = string.Format("{0}. {1} {2}", i + 1, dataList[i].UserName, dataList[i].StarScore);
			m_itemList[i].transform.Find("Picture").GetComponent<RawImage>().texture = dataList[i].Texture;
			m_itemList[i].GetComponent<UIMedalRankItem>().SetFriendInfo(dataList[i].FriendInfo);
		}

		for (int i = dataList.Count; i < m_itemList.Count; i++)
		{
			m_itemList[i].SetActive(false);
		}
		GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
	}
}
