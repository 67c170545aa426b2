using UnityEngine;
using TMPro;
using BPProtocol;

/// <summary>
/// A stage's icon on the world map: its number, the stars earned on it and a lock while it lies
/// beyond the furthest playable stage or the stages the game has. Tapping an open one opens its
/// stage popup.
/// </summary>
public class StageIcon : MonoBehaviour
{
	[SerializeField]
	private TextMeshPro m_textStageNum;
	[SerializeField]
	private GameObject[] m_stars;
	[SerializeField]
	private GameObject m_lockGo;

	private int m_stageNum;

	public void SetStageIcon(int stageNum)
	{
		m_stageNum = stageNum;
		gameObject.name = "Stage" + stageNum;
		m_textStageNum.text = stageNum.ToString();

		int starTier = ClientDataManager.Instance.GetStarTier(PlayType.kNormal, stageNum);
		for (int i = 0; i < m_stars.Length; i++)
		{
			m_stars[i].SetActive(i < starTier);
		}
		m_lockGo.SetActive(!isOpen());
	}

	private bool isOpen()
	{
		return m_stageNum <= ClientDataManager.Instance.MaxPlayAbleStage && m_stageNum <= StageManager.Instance.TotalStages;
	}

	public void OnClick()
	{
		if (!isOpen())
		{
			return;
		}
		StageMapManager.Instance.OpenStagePopup(m_stageNum);
	}
}
