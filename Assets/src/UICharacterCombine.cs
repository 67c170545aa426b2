using System.Collections.Generic;
using BPCore.Logic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character combine popup: after a combine the material characters are gone and it shows the
/// character made.
/// </summary>
public class UICharacterCombine : UIPopupBase
{
	[SerializeField]
	private Text m_textResultName;

	public override void Initialize()
	{
	}

	public override void Dispose()
	{
	}

	public override UIType GetUIType()
	{
		return UIType.kCharacterCombine;
	}

	public void CombineResult(List<string> materialCharacterUIDs, int resultCharacterID)
	{
		foreach (string uid in materialCharacterUIDs)
		{
			ClientDataManager.Instance.RemoveCharacter(uid);
		}
		CharacterData data = LogicDataManager.Instance.CharacterDataStorage.GetCharacterData(resultCharacterID);
		m_textResultName.text = LogicDataManager.Instance.StringBagStorage.GetString(data.name);
	}
}
