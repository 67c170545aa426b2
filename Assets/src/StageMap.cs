using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// One pooled page of the scrolling world map. It shows the map of StageMapIndex (-1 while it is
/// back in the pool) at that map's height under the map pivot, with its bonus stage icon, and a
/// cloud over a map the player has not reached, and its stage icons.
/// </summary>
public class StageMap : MonoBehaviour
{
	private const string m_kStageIconPrefabPath = "Prefabs/StageMap/StageIcon";

	[SerializeField]
	private BonusStageIcon m_bonusStageIcon;
	[SerializeField]
	private Animator m_cloudAnimator;

	private int m_stageMapIndex = -1;
	private int m_stageCount;
	private List<StageIcon> m_stageIconList = new List<StageIcon>();

	public int StageMapIndex { get { return m_stageMapIndex; } }
	public int StageCount { get { return m_stageCount; } }
	public BonusStageIcon BonusStageIcon { get { return m_bonusStageIcon; } }

	public void Initialize()
	{
		DisableMap();
	}

	/// <summary>
	/// Hides the map, which hands it back to the pool; its index is cleared so that it no longer
	/// counts as showing that map.
	/// </summary>
	public void DisableMap()
	{
		m_stageMapIndex = -1;
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Shows map mapIndex. The map is taken out of the pool at once, before the first frame of the
	/// coroutine passes.
	/// </summary>
	public IEnumerator SetStageMap(int mapIndex, bool isScroll = false)
	{
		StageMapData stageMapData = LogicDataManager.Instance.StageMapDataStorage.StageMapDataPack[mapIndex];
		m_stageMapIndex = mapIndex;
		m_stageCount = stageMapData.StagePositionXList.Count;
		gameObject.SetActive(true);
		transform.localPosition = new Vector3(0.0f, mapIndex * StageMapManager.kMapHeight, 0.0f);
		m_bonusStageIcon.transform.localPosition = new Vector3(stageMapData.BonusPrefabXPosList[0], stageMapData.BonusPrefabYPosList[0], 0.0f);
		m_bonusStageIcon.SetBonusStageIcon(mapIndex + 1);

		// The first stage of the map is the one after the last stage of the maps below it.
		int firstStageNum = StageMapManager.Instance.GetMapMaxStageNum(mapIndex) - m_stageCount + 1;
		m_cloudAnimator.gameObject.SetActive(firstStageNum > ClientDataManager.Instance.MaxPlayAbleStage);

		for (int i = 0; i < m_stageCount; i++)
		{
			if (i == m_stageIconList.Count)
			{
				GameObject iconGo = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kStageIconPrefabPath));
				iconGo.transform.SetParent(transform, false);
				m_stageIconList.Add(iconGo.GetComponent<StageIcon>());
			}
			m_stageIconList[i].gameObject.SetActive(true);
			m_stageIconList[i].transform.localPosition = new Vector3(stageMapData.StagePositionXList[i], stageMapData.StagePositionYList[i], 0.0f);
			m_stageIconList[i].SetStageIcon(firstStageNum + i);
		}
		for (int i = m_stageCount; i < m_stageIconList.Count; i++)
		{
			m_stageIconList[i].gameObject.SetActive(false);
		}
		yield break;
	}

	public void PlayCloudOpen()
	{
		m_cloudAnimator.gameObject.SetActive(true);
		m_cloudAnimator.Play(AnimatorHash.Open);
	}
}
