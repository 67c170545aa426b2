using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// Keeps the device's account and the user's local flags in PlayerPrefs.
/// </summary>
public class UserManager : TMonoSingleton<UserManager>
{
	private const string m_kUserIDKey = "UserID";
	private const string m_kUserPWKey = "UserPW";
	private const string m_kUserUIDKey = "UserUID";

	private UserProperty m_userProperty;

	public UserProperty UserProperty
	{
		get { return m_userProperty; }
	}

	public override void Initialize()
	{
		loadUserProperty();
	}

	public override void Destroy()
	{
	}

	private void loadUserProperty()
	{
		m_userProperty = new UserProperty();
		m_userProperty.userID = PlayerPrefs.GetString(m_kUserIDKey, string.Empty);
		m_userProperty.userPW = PlayerPrefs.GetString(m_kUserPWKey, string.Empty);
		m_userProperty.userUID = PlayerPrefs.GetString(m_kUserUIDKey, string.Empty);
	}

	/// <summary>
	/// Wipes everything the game keeps on this device, the account included.
	/// </summary>
	public void ResetUserData()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
		loadUserProperty();
	}
}
