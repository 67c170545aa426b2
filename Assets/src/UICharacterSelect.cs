using UnityEngine;
using TMPro;
using BPCore.Logic;
using PelbeLor.Library;

/// <summary>
/// The character select screen's view of the character the player uses.
/// </summary>
public class UICharacterSelect : UIBase
{
	[SerializeField]
	private TextMeshProUGUI m_textCharacterName;
	[SerializeField]
	private Transform m_characterPivot;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kCharacterSelect;
	}

	/// <summary>
	/// Shows the player's current character, its name and its figure in place of the last one.
	/// </summary>
	public void UpdateCurrentCharacter()
	{
		int characterId = ClientDataManager.Instance.CurrentCharacter.m_id;
		CharacterData characterData = TMonoSingleton<LogicDataManager>.Instance.CharacterDataStorage.GetCharacterData(characterId);
		m_textCharacterName.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString(characterData.name);

		foreach (Transform child in m_characterPivot)
		{
			Destroy(child.gameObject);
		}
		GameObject character = TMonoSingleton<SpriteManager>.Instance.GetCharacterPrefab(characterId);
		character.transform.SetParent(m_characterPivot, false);
	}
}
