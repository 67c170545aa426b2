using System;
using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Owns the screens of the current scene: it creates each from its prefab (Resources/UI/ and the
/// screen's class name) under the scene's UI root, keeps the open popups in order, and shows the
/// loading cover, the touch blocker and toasts.
/// </summary>
public class UIManager : TMonoSingleton<UIManager>
{
	private const string m_kUIPrefabPath = "UI/";
	private const float m_kToastShowTime = 2.0f;

	/// <summary>
	/// The class (and prefab name) of each screen.
	/// </summary>
	private static readonly Dictionary<UIType, string> m_uiClassNames = new Dictionary<UIType, string>()
	{
		{ UIType.kLoginBase, "UILogin" },
		{ UIType.kMainState, "UIMainState" },
		{ UIType.kCurrency, "UICurrency" },
		{ UIType.kGame, "UIGame" },
		{ UIType.kEventStage, "UIEventStage" },
		{ UIType.kRank, "UIRank" },
		{ UIType.kRankingUp, "UIRankingUp" },
		{ UIType.kCharacterSelect, "UICharacterSelect" },
		{ UIType.kCharacterCombine, "UICharacterCombine" },
		{ UIType.kReward, "UIReward" },
		{ UIType.kStagePopup, "UIStagePopUp" },
		{ UIType.kPopUpResult, "UIResultPopUp" },
		{ UIType.kMessagePopUp, "UIMessagePopUp" },
		{ UIType.kBuyItemPopUp, "UIBuyItemPopUp" },
		{ UIType.kGachaPopup, "UIGachaPopup" },
		{ UIType.kCharacterGachaPopup, "UICharacterGachaPopup" },
		{ UIType.kDailyReward, "UIDailyReward" },
		{ UIType.kEventPopup, "UIEventPopup" },
		{ UIType.kEventRewardPopup, "UIEventRewardPopup" },
		{ UIType.kFriendInfo, "UIFriendInfo" },
		{ UIType.kGetRewardPopup, "UIGetRewardPopup" },
		{ UIType.kHeart, "UIHeart" },
		{ UIType.kImageMessagePopup, "UIImageMessagetPopup" },
		{ UIType.kNewUserRewardPopup, "UINewUserRewardPopup" },
		{ UIType.kNoHeartLeft, "UINoHeartLeft" },
		{ UIType.kRatingPopup, "UIRatingPopup" },
		{ UIType.kScrollEventPopup, "UIScrollEventPopup" },
		{ UIType.kSetting, "UISetting" },
		{ UIType.kShopPopup, "UIShopPopup" },
		{ UIType.kSpecialOffer, "UISpecialOffer" },
		{ UIType.kSpecialRewardPopup, "UISpecialRewardPopup" },
		{ UIType.kStartGoalPopUp, "UIStartGoalPopUp" },
	};

	private Dictionary<UIType, UIBase> m_uiDict;
	private List<UIPopupBase> m_popupList;
	private GameObject m_uiRoot;
	private GameObject m_loading;
	private GameObject m_loadingIndicator;
	private GameObject m_touchBlocker;
	private Text m_toastText;
	private Coroutine m_toastCoroutine;

	public override void Initialize()
	{
		m_uiDict = new Dictionary<UIType, UIBase>();
		m_popupList = new List<UIPopupBase>();
		InitUI();
	}

	public override void Destroy()
	{
		m_uiDict.Clear();
		m_popupList.Clear();
	}

	/// <summary>
	/// Builds the UI root of the scene that has just loaded; the screens of the previous scene
	/// went with its root.
	/// </summary>
	public void InitUI()
	{
		if (m_uiRoot != null)
		{
			Destroy(m_uiRoot);
		}
		m_uiDict.Clear();
		m_popupList.Clear();

		m_uiRoot = new GameObject("UIRoot");
		m_uiRoot.AddComponent<Canvas>();
		m_uiRoot.AddComponent<CanvasScaler>();

		m_loading = new GameObject("Loading");
		m_loading.transform.SetParent(m_uiRoot.transform, false);
		m_loadingIndicator = new GameObject("Indicator");
		m_loadingIndicator.transform.SetParent(m_loading.transform, false);
		m_loading.SetActive(false);

		m_touchBlocker = new GameObject("TouchBlocker");
		m_touchBlocker.transform.SetParent(m_uiRoot.transform, false);
		m_touchBlocker.SetActive(false);

		GameObject toast = new GameObject("Toast");
		toast.transform.SetParent(m_uiRoot.transform, false);
		m_toastText = toast.AddComponent<Text>();
		toast.SetActive(false);
	}

	private void Update()
	{
		// The back key goes to the last popup, or to the open scene screen when no popup is open.
		if (Input.GetKeyDown(KeyCode.Escape) && !IsTouchDisabled())
		{
			if (m_popupList.Count > 0)
			{
				m_popupList[m_popupList.Count - 1].OnBackPressed();
				return;
			}
			foreach (UIBase ui in m_uiDict.Values)
			{
				if (ui != null && !(ui is UIPopupBase) && ui.gameObject.activeSelf)
				{
					ui.OnBackPressed();
					return;
				}
			}
		}
	}

	/// <summary>
	/// The screen of this type, created (and initialized once) if it does not exist yet; null if
	/// the game has no such screen.
	/// </summary>
	public UIBase GetUI(UIType type)
	{
		UIBase ui;
		if (m_uiDict.TryGetValue(type, out ui) && ui != null)
		{
			return ui;
		}

		string className;
		Type uiClass = m_uiClassNames.TryGetValue(type, out className) ? Type.GetType(className) : null;
		if (uiClass == null)
		{
			Debug.LogWarning("UIManager: no screen for " + type);
			return null;
		}

		GameObject go = Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>(m_kUIPrefabPath + className));
		go.name = className;
		go.transform.SetParent(m_uiRoot.transform, false);
		go.SetActive(false);
		ui = (UIBase)go.GetComponent(uiClass);
		m_uiDict[type] = ui;
		ui.Initialize();
		return ui;
	}

	public T GetUI<T>(UIType type) where T : UIBase
	{
		return GetUI(type) as T;
	}

	public UIBase Open(UIType type, float delay = 0f)
	{
		UIBase ui = GetUI(type);
		if (ui == null)
		{
			return null;
		}

		if (delay > 0f)
		{
			StartCoroutine(openAfter(ui, delay));
		}
		else
		{
			show(ui);
		}
		return ui;
	}

	/// <summary>
	/// A scene screen sits in its scene shown, also one whose Open does not show itself (the login
	/// screen); a popup stays hidden until its Open shows it (the stage popup ignores an Open
	/// while it is shown).
	/// </summary>
	private void show(UIBase ui)
	{
		if (!(ui is UIPopupBase))
		{
			ui.gameObject.SetActive(true);
		}
		ui.Open();
	}

	public T Open<T>(UIType type) where T : UIBase
	{
		return Open(type) as T;
	}

	private IEnumerator openAfter(UIBase ui, float delay)
	{
		yield return Yielders.WaitForSeconds(delay);
		show(ui);
	}

	public void Close(UIType type)
	{
		UIBase ui;
		if (m_uiDict.TryGetValue(type, out ui) && ui != null)
		{
			ui.Close();
		}
	}

	public void AddPopupList(UIPopupBase popup)
	{
		if (!m_popupList.Contains(popup))
		{
			m_popupList.Add(popup);
		}
	}

	public void RemovePopupList(UIPopupBase popup)
	{
		m_popupList.Remove(popup);
	}

	public void ClearPopUpList()
	{
		m_popupList.Clear();
	}

	public bool IsPopupOpened()
	{
		return m_popupList.Count > 0;
	}

	/// <summary>
	/// A popup tells that it has closed (its close animation has played).
	/// </summary>
	public void ClosePopUp(UIPopupBase popup)
	{
		RemovePopupList(popup);
	}

	public void CloseLastPopUp()
	{
		if (m_popupList.Count > 0)
		{
			m_popupList[m_popupList.Count - 1].Close();
		}
	}

	/// <summary>
	/// Covers the screen while something loads; the spinning indicator shows unless
	/// showIndicator is false.
	/// </summary>
	public void OnLoadingActive(bool isActive, bool showIndicator = true)
	{
		m_loading.SetActive(isActive);
		m_loadingIndicator.SetActive(isActive && showIndicator);
	}

	public void TouchEnable()
	{
		m_touchBlocker.SetActive(false);
	}

	public void TouchDisable()
	{
		m_touchBlocker.SetActive(true);
	}

	public bool IsTouchDisabled()
	{
		return m_touchBlocker.activeSelf;
	}

	/// <summary>
	/// Moves a top (or bottom) anchored panel out of the screen's unsafe area, such as a notch.
	/// </summary>
	public void CheckIphoneXTransform(Transform target, bool isTop = true)
	{
		Rect safeArea = Screen.safeArea;
		float inset = isTop ? Screen.height - safeArea.yMax : safeArea.yMin;
		if (inset > 0f)
		{
			Vector3 position = target.localPosition;
			position.y += isTop ? -inset : inset;
			target.localPosition = position;
		}
	}

	/// <summary>
	/// Shows an error in the message popup with one button (its text, or OK when empty); the
	/// button runs onClick.
	/// </summary>
	public void OpenErrorMessage(string title, string message, string buttonText = "", Action onClick = null)
	{
		UIMessagePopUp popup = Open(UIType.kMessagePopUp) as UIMessagePopUp;
		if (string.IsNullOrEmpty(buttonText))
		{
			buttonText = LogicDataManager.Instance.StringBagStorage.GetString("common.ui.ok");
		}
		popup.SetMassegePopUp(BPMessageType.kOk, title, message, buttonText, null, null, false, onClick);
	}

	/// <summary>
	/// The game's page in the store of this platform (the App Store on iOS, Google Play otherwise).
	/// </summary>
	public string StoreURL
	{
		get
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return "itms-apps://itunes.apple.com/app/" + Application.identifier;
			}
			return "market://details?id=" + Application.identifier;
		}
	}

	/// <summary>
	/// Opens the rating popup unless the player has rated already or was asked today; true if it
	/// opened.
	/// </summary>
	public bool CheckRatingPopup()
	{
		if (ClientDataManager.Instance.IsAlreadyRateToday())
		{
			return false;
		}
		ClientDataManager.Instance.SaveRateToday();
		Open(UIType.kRatingPopup);
		return true;
	}

	public void ShowToastMessage(string message)
	{
		Debug.Log("Toast: " + message);
		m_toastText.text = message;
		m_toastText.gameObject.SetActive(true);
		if (m_toastCoroutine != null)
		{
			StopCoroutine(m_toastCoroutine);
		}
		m_toastCoroutine = StartCoroutine(hideToast());
	}

	private IEnumerator hideToast()
	{
		yield return Yielders.WaitForSeconds(m_kToastShowTime);
		m_toastText.gameObject.SetActive(false);
		m_toastCoroutine = null;
	}
}
