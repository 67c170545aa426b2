using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Account recovery on the login screen: the player types an account's id and password, and the
/// game logs that account in; it becomes this device's account once the login succeeds.
/// </summary>
public class RecoverAccountPanel : MonoBehaviour
{
	[SerializeField]
	private InputField m_inputID;

	[SerializeField]
	private InputField m_inputPassword;

	public void Open()
	{
		m_inputID.text = string.Empty;
		m_inputPassword.text = string.Empty;
		gameObject.SetActive(true);
	}

	public void Close()
	{
		gameObject.SetActive(false);
	}

	public void OnEndEditID(string id)
	{
		m_inputID.text = id.Trim();
	}

	public void OnEndEditPassword(string password)
	{
		m_inputPassword.text = password.Trim();
	}

	public void OnClickRecover()
	{
		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
		if (string.IsNullOrEmpty(m_inputID.text) || string.IsNullOrEmpty(m_inputPassword.text))
		{
			TMonoSingleton<UIManager>.Instance.ShowToastMessage(LogicDataManager.Instance.StringBagStorage.GetString("recover.input.empty"));
			return;
		}

		TMonoSingleton<UserManager>.Instance.RecoverID = m_inputID.text;
		TMonoSingleton<UserManager>.Instance.RecoverPW = m_inputPassword.text;
		Close();
		TMonoSingleton<LoginManager>.Instance.StartLogin();
	}
}
