using System.Collections.Generic;
using BPProtocol;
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
	private const string m_kRecoverIDKey = "RecoverID";
	private const string m_kRecoverPWKey = "RecoverPW";
	private const string m_kItemUseKey = "ItemUse";
	private const string m_kShowCashChestKey = "ShowCashChest";
	private const string m_kOpenFullCashChestPopupKey = "OpenFullCashChestPopup";
	private const string m_kShowGiftBoxAppearKey = "ShowGiftBoxAppear";
	private const string m_kShowGiftBoxDisappearKey = "ShowGiftBoxDisappear";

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
	/// The account of this device from now on.
	/// </summary>
	public void SaveUserInfo(string id, string pw)
	{
		m_userProperty.userID = id;
		m_userProperty.userPW = pw;
		PlayerPrefs.SetString(m_kUserIDKey, id);
		PlayerPrefs.SetString(m_kUserPWKey, pw);
		PlayerPrefs.Save();
	}

	public void SaveUserUID(string uid)
	{
		m_userProperty.userUID = uid;
		PlayerPrefs.SetString(m_kUserUIDKey, uid);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// An account to recover (id and password the player typed in): the next login tries it,
	/// and it replaces the device's account once it logs in.
	/// </summary>
	public string RecoverID
	{
		get { return PlayerPrefs.GetString(m_kRecoverIDKey, string.Empty); }
		set { PlayerPrefs.SetString(m_kRecoverIDKey, value); PlayerPrefs.Save(); }
	}

	public string RecoverPW
	{
		get { return PlayerPrefs.GetString(m_kRecoverPWKey, string.Empty); }
		set { PlayerPrefs.SetString(m_kRecoverPWKey, value); PlayerPrefs.Save(); }
	}

	public bool IsRecoverID()
	{
		return !string.IsNullOrEmpty(RecoverID);
	}

	public void OverwriteIDandPW()
	{
		SaveUserInfo(RecoverID, RecoverPW);
		DeleteRecoverIDandPW();
	}

	public void DeleteRecoverIDandPW()
	{
		PlayerPrefs.DeleteKey(m_kRecoverIDKey);
		PlayerPrefs.DeleteKey(m_kRecoverPWKey);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Items used on this device that the server has not been told of yet; the next login
	/// reports them.
	/// </summary>
	public List<ItemInfo> GetItemUseList()
	{
		string text = PlayerPrefs.GetString(m_kItemUseKey, string.Empty);
		if (string.IsNullOrEmpty(text))
		{
			return new List<ItemInfo>();
		}
		return BinaryUtil<List<ItemInfo>>.Deserialize(Utility.Base64StringToBytes(text));
	}

	public void SetItemUse(List<ItemInfo> itemUseList)
	{
		PlayerPrefs.SetString(m_kItemUseKey, Utility.BytesToBase64String(BinaryUtil<List<ItemInfo>>.Serialize(itemUseList)));
		PlayerPrefs.Save();
	}

	public void ClearItemUseInfo()
	{
		PlayerPrefs.DeleteKey(m_kItemUseKey);
		PlayerPrefs.Save();
	}

	// What the map has shown this user of the cash chest and the gift box.
	public bool IsShowCashChest()
	{
		return getUserFlag(m_kShowCashChestKey);
	}

	public void SetShowCashChest()
	{
		setUserFlag(m_kShowCashChestKey, true);
	}

	public bool IsOpenFullCashChestPopup()
	{
		return getUserFlag(m_kOpenFullCashChestPopupKey);
	}

	public void SetOpenFullCashChestPopup(bool isOpen)
	{
		setUserFlag(m_kOpenFullCashChestPopupKey, isOpen);
	}

	public bool IsShowGiftBoxAppear()
	{
		return getUserFlag(m_kShowGiftBoxAppearKey);
	}

	public void SetShowGiftBoxAppear(bool isShow)
	{
		setUserFlag(m_kShowGiftBoxAppearKey, isShow);
	}

	public bool IsShowGiftBoxDisappear()
	{
		return getUserFlag(m_kShowGiftBoxDisappearKey);
	}

	public void SetShowGiftBoxDisAppear(bool isShow)
	{
		setUserFlag(m_kShowGiftBoxDisappearKey, isShow);
	}

	private bool getUserFlag(string key)
	{
		return PlayerPrefs.GetInt(key + "_" + m_userProperty.userUID, 0) != 0;
	}

	private void setUserFlag(string key, bool value)
	{
		PlayerPrefs.SetInt(key + "_" + m_userProperty.userUID, value ? 1 : 0);
		PlayerPrefs.Save();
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
