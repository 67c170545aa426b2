using BPCore.Logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gacha popup of the shop: after a draw it shows the character drawn, marked new when the user did not
/// have it before.
/// </summary>
public class UIGachaPopup : UIPopupBase
{
	[SerializeField]
	private Text m_textCharacterName;
	[SerializeField]
	private GameObject m_newMark;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kGachaPopup;
	}

	public void GachaSuccessResult(GachaStockData gachaData, Character character, bool isNewCharacter)
	{
		CharacterData data = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(character.m_id);
		m_textCharacterName.text = LogicDataManager.Instance.StringBagStorage.GetString(data.name);
		m_newMark.SetActive(isNewCharacter);
	}
}
