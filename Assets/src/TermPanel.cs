using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The terms of service on the login screen, shown until the player agrees once on this device.
/// </summary>
public class TermPanel : MonoBehaviour
{
	private const string m_kTermAgreeKey = "TermAgree";

	[SerializeField]
	private Text m_textTerms;

	public void Initialize()
	{
		m_textTerms.text = LogicDataManager.Instance.StringBagStorage.GetString("term.description");
	}

	public void OnClickAgree()
	{
		PlayerPrefs.SetInt(m_kTermAgreeKey, 1);
		PlayerPrefs.Save();
		gameObject.SetActive(false);
	}
}
