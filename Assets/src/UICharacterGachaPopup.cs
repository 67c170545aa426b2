using BPCore.Data;
using BPCore.Logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character gacha popup: after a draw it shows the character drawn, marked new when the user did not
/// have it before.
/// </summary>
public class UICharacterGachaPopup : UIPopupBase
{
	[SerializeField]
	private Text m_textCharacterName;
	[SerializeField]
	private GameObject m_newMark;
	[SerializeField]
	private GachaProbPanel m_gachaProbPanel;

	/// <summary>
	/// The gacha type of the stock this popup sells (the cash-priced character gacha).
	/// </summary>
	private const int m_kGachaType = 2;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kCharacterGachaPopup;
	}

	public void GachaSuccessResult(GachaStockData gachaData, Character character, bool isNewCharacter)
	{
		CharacterData data = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(character.m_id);
		m_textCharacterName.text = LogicDataManager.Instance.StringBagStorage.GetString(data.name);
		m_newMark.SetActive(isNewCharacter);
	}

	/// <summary>
	/// The "%" button: the odds of the stock on sale now, from the gacha stock table.
	/// </summary>
	public void OnClickProb()
	{
		GachaStockData data = LogicDataManager.Instance.GachaStockDataStorage.GetGachaDataFromPool(m_kGachaType, TimeUtility.ServerBaseUtcNow);
		m_gachaProbPanel.SetGrade(data.probS, data.probA, data.probB, data.probC);
		m_gachaProbPanel.Open();
	}
}
