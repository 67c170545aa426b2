using UnityEngine;
using TMPro;

/// <summary>
/// One map of the side panel's world map: 15 stages, numbered from 1 at the bottom, locked until
/// the player can play its first stage.
/// </summary>
public class UIWorldMapItem : MonoBehaviour
{
	private const int m_kStagesPerItem = 15;

	/// <summary>
	/// The x of each of the 15 stage slots, zigzagging up the item.
	/// </summary>
	public static float[] arrayPosX = new float[] { 0f, 60f, 110f, 140f, 110f, 60f, 0f, -60f, -110f, -140f, -110f, -60f, 0f, 60f, 110f };

	[SerializeField]
	private TextMeshProUGUI m_textMapNumber;
	[SerializeField]
	private GameObject m_lockGo;

	public void UpdateItemInfo(int mapNumber)
	{
		m_textMapNumber.text = mapNumber.ToString();
		// Map 2 starts at stage 16, so it is locked while the furthest playable stage is 15 or less.
		m_lockGo.SetActive(ClientDataManager.Instance.MaxPlayAbleStage <= (mapNumber - 1) * m_kStagesPerItem);
	}
}
