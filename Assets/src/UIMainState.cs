/*
 * Controls the main screen: a slide-in side panel with mail, world map, daily mission, achievement
 * and medal rank tabs, plus the alarm badges and event buttons around it, all fed from the game's
 * manager singletons. Initialize looks up child objects by fixed hierarchy paths and builds the
 * world map, mission, achievement and rank content once. Open then refreshes whatever depends on
 * progress, time and events. Every tab change goes through triggerOnAni, and m_currentToggleOnType
 * is the one record of which tab is open. Mail is held in a friend list and a present list, filled
 * by CreateMailItem, shrunk by DeleteMailItem and drawn by UpdateMailState from the list that
 * m_isActiveFriendMail selects.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using BPProtocol;
using System;
using TMPro;
using PelbeLor.Library;
using BPCore.Logic;
using BPCore.Data;

public class UIMainState : UIBase
{
	/// <summary>
	/// Which side-panel tab is open. kInvaild means the panel is closed, and triggerOnAni plays the
	/// appear animation only when leaving that state.
	/// </summary>
	private enum ToggleType
	{
		kInvaild = 0, // 닫힌 상태
		kMail, // 메일
		kWorldMap, // 전체맵
        kDailyMission, // 데일리 미션
        kAchievement, // 업적
        kMedalRank, // 훈장 랭킹
    }

	[SerializeField]
    private Animator m_dailyRewardMenuButtonAnimator = null;

	/// <summary>
	/// Trigger that slides the side panel in. It is set only when moving from the closed state, so
	/// switching between open tabs does not replay it.
	/// </summary>
	private const string m_appearTrigger = "AppearSide";
    /// <summary>
    /// Played when the open tab is pressed again. Closing waits for this clip to end before it
    /// hides the panels.
    /// </summary>
    private const string m_disappearAniStr = "SidePanel_DisAppear";
    /// <summary>
    /// isCloseAbleSidePanel compares animator layer 0 with this state, so a back press closes the
    /// panel only after the slide-in has finished.
    /// </summary>
    private const string m_sideIdleAniStr = "SidePanel_Appear_Idle";

	private Animator m_animator;

    public UIMainSprites UIMainSprites
    {
        get { return m_uiMainSprites; }
    }

    /// <summary>
    /// Time of the last mail fetch. It starts at MinValue, so the first open of the mail tab always
    /// fetches; after that a new request is made only once more than one minute has passed.
    /// </summary>
    private DateTime m_resetMailDateTime = DateTime.MinValue;

    /// <summary>
    /// Hashed once so the loading animator can be played by hash.
    /// </summary>
    private static readonly int m_kWorldMapLoadingStart = Animator.StringToHash("WorldMapLoadingStart");
    private static readonly int m_kWorldMapLoadingEnd = Animator.StringToHash("WorldMapLoadingEnd");

    /// <summary>
    /// Tab toggles. OnClickCancel switches them all off together.
    /// </summary>
    private Toggle m_mailToggle;
    private Toggle m_worldMapToggle;
    private Toggle m_achievementToggle;
    private Toggle m_dailyMissionToggle;
    private Toggle m_rankToggle;
    private GameObject m_mailNewObj;
    private GameObject m_mailPanel;
    private GameObject m_worldMapPanel;
    private GameObject m_rankPanel;
    private GameObject m_mailBottomPanelGo;
    private ScrollRect m_universScrollRect;
    private Button m_receiveAllPostButton;
    
    private GameObject m_findMeButtonGo;
    private Animator m_worldMapLoadingAnimator;

    private ToggleType m_currentToggleOnType;
    private List<UIWorldMapItem> m_UIWorldMapList;
    private RectTransform m_UniversContentTrans;
    private RectTransform m_IconsPivot;
    private RectTransform m_worldMapBottomTrans;

	[SerializeField]
	private UIDailyMissionPanel m_uiDailyMissionPanel;
	[SerializeField]
	private UIAchievementPanel m_uiAchievementPanel;
	private UIMedalRankList m_uiMedalRankList;

	private UIMailList m_uiMailList = null;
	private UIMailList m_uiSystemMailList = null;
	/// <summary>
	/// Mail is split by type: kUserBox posts go to the friend list and every other post type goes
	/// to the present list.
	/// </summary>
	private List<UIMailData> m_uiMailFriendDataList;
    private List<UIMailData> m_uiMailPresentDataList;
    private const float m_kfixedDeletaX = 137f;

    private GameObject m_noMessagePanelGo;

	private UIMainSprites m_uiMainSprites;
    /// <summary>
    /// Target stage stored by PlayWorldMapLoadingOpen. WorldMapLoadingStart reads it when it is
    /// called without an index.
    /// </summary>
    private int m_loadingStage = 0;

    /// <summary>
    /// Transforms of the friend icons and the player icon on the world map, kept so their sibling
    /// order can be rearranged by height.
    /// </summary>
    private List<Transform> m_uiWorldMapUserIconList;

    private GameObject m_mailFriendToggleGo = null;
    private GameObject m_mailPresnetToggleGo = null;
    private TextMeshProUGUI m_textNewFriend = null;
    private TextMeshProUGUI m_textNewPresent = null;
    /// <summary>
    /// True when the friend mail list is the one shown. It selects the list used by
    /// UpdateMailState, the receive-all action and the scroll view.
    /// </summary>
    private bool m_isActiveFriendMail = true;

    [SerializeField]
    private GameObject m_mailAlarm = null;
    [SerializeField]
    private GameObject m_missionAlarm = null;
    [SerializeField]
    private GameObject m_achievementAlarm = null;
    [SerializeField]
    private GameObject m_gachaAlarm = null;
    [SerializeField]
    private GameObject m_characterAlarm = null;
    [SerializeField]
    private GameObject m_eventMapIcon = null;
    [SerializeField]
    private Image m_eventMapImageIcon = null;

    [SerializeField]
    private Transform m_bottomTransform = null;
    [SerializeField]
    private Transform m_settingButtonTrsnform = null;
    [SerializeField]
    private Transform m_LeftButtonsTransform = null;
    [SerializeField]
    private GameObject[] AttendanceButtons;
    private GameObject m_rankSceneButtonGo;

    [SerializeField]
    private GameObject m_weekendStageIcon;

    [SerializeField]
    private GameObject m_cashChestGo;
    [SerializeField]
    private RectTransform m_cashChestBarRect;
    [SerializeField]
    private TextMeshProUGUI m_textCachChestValue;
    [SerializeField]
    private GameObject m_openCashChestGo;
    [SerializeField]
    private GameObject m_closeCashChestGo;

    [SerializeField]
    private GameObject m_giftBoxGo;
    [SerializeField]
    private TextMeshProUGUI m_textGiftBoxRmainTime;

    [SerializeField]
    private GameObject m_cashChestAlertGo;
    [SerializeField]
    private GameObject m_newUserAttendanceGo;

    [SerializeField]
    private GameObject m_eventAttendanceGo;
    /// <summary>
    /// Full width of the cash chest progress bar. UpdateCachChest scales the bar by the fill ratio
    /// and caps it at this value.
    /// </summary>
    const float kCachChestBarMaxSize = 108.3f;

    [SerializeField]
    private GameObject m_treasureChestGo;
    /// <summary>
    /// PlayerPrefs key that holds the tick count of the last treasure chest reward.
    /// initTreasureChest reads it to enforce the waiting time.
    /// </summary>
    const string m_kAdTreasureBoxKey = "AdTreasureBoxKey";

    /// <summary>
    /// Caches every child reference by a fixed hierarchy path. If one of these objects is renamed
    /// or moved in the prefab, Find returns null and the following GetComponent or gameObject
    /// access throws. The content builders at the end use these references, above all
    /// m_UniversContentTrans, m_IconsPivot and m_worldMapBottomTrans, so they must run after the
    /// lookups.
    /// </summary>
    public override void Initialize()
	{
		m_animator = transform.Find("SidePanel").GetComponent<Animator>();

		m_uiMainSprites = GetComponent<UIMainSprites>();

		m_currentToggleOnType = ToggleType.kInvaild;

		m_mailToggle = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleMail").GetComponent<Toggle>();
        m_worldMapToggle = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleWorldMap").GetComponent<Toggle>();
        m_achievementToggle = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleAchievement").GetComponent<Toggle>();
        m_dailyMissionToggle = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleMissionDaily").GetComponent<Toggle>();
        m_rankToggle = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/ToggleBackgrounds/ToggleRank").GetComponent<Toggle>();
        m_mailPanel = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/BackPanel/MailPanel").gameObject;
        m_worldMapPanel = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/BackPanel/WorldMapPanel").gameObject;
        m_rankPanel = transform.Find("SidePanel/SidePanelObject/SidePanelPivot/BackPanel/MedalRankPanel").gameObject;
        m_universScrollRect = m_worldMapPanel.transform.Find("Scroll View").GetComponent<ScrollRect>();
        m_UniversContentTrans = (RectTransform)m_worldMapPanel.transform.Find("Scroll View/Viewport/Content");
        m_UIWorldMapList = new List<UIWorldMapItem>();
        m_IconsPivot = ((RectTransform)m_UniversContentTrans.Find("IconsPivot"));
        m_worldMapBottomTrans = (RectTransform)m_UniversContentTrans.Find("BottomSpace");

        m_uiMailList = m_mailPanel.transform.Find("Scroll View").GetComponent<UIMailList>();
        m_receiveAllPostButton = m_mailPanel.transform.Find("Bottom/Button").GetComponent<Button>();

        m_findMeButtonGo = transform.Find("Bottom/MeButton").gameObject;
        m_noMessagePanelGo = m_mailPanel.transform.Find("NoMessagePanel").gameObject;
        m_uiMailFriendDataList = new List<UIMailData>();
        m_uiMailPresentDataList = new List<UIMailData>();

        m_uiMedalRankList = m_rankPanel.transform.Find("Scroll View").GetComponent<UIMedalRankList>();
        
        m_worldMapLoadingAnimator = transform.Find("WorldMapLoading").GetComponent<Animator>();
        // The loading overlay stays hidden until PlayWorldMapLoadingOpen or startMoveMe turns it
        // on.
        m_worldMapLoadingAnimator.gameObject.SetActive(false);

        m_mailFriendToggleGo = m_mailPanel.transform.Find("Top/Scale-1/friendButtons/OnButton").gameObject;
        m_mailPresnetToggleGo = m_mailPanel.transform.Find("Top/Scale-1/presentButtons/OnButton").gameObject;
        m_textNewFriend = m_mailPanel.transform.Find("Top/Scale-1/friendButtons/NewImage/Value").GetComponent<TextMeshProUGUI>();
        m_textNewPresent = m_mailPanel.transform.Find("Top/Scale-1/presentButtons/NewImage/Value").GetComponent<TextMeshProUGUI>();
        m_rankSceneButtonGo = m_LeftButtonsTransform.Find("WeeklyRankButton").gameObject;

        m_mailBottomPanelGo = m_mailPanel.transform.Find("Bottom").gameObject;

        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_bottomTransform, false);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_settingButtonTrsnform, true);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_LeftButtonsTransform, true);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_treasureChestGo.transform, true);

        // The weekly rank button shows only while a ranking season covers the current server time.
        // Open later adds a progress requirement.
        m_rankSceneButtonGo.gameObject.SetActive(TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow) != null);

        TMonoSingleton<AttendanceManager>.Instance.UpdateAttendanceData();

        // The full-chest alert starts hidden. UpdateCachChest turns it on only when the chest is
        // full.
        m_cashChestAlertGo.SetActive(false);


        // Order matters for the world map: items are created first, then user icons, and only then
        // are the bottom space and icon pivot moved to the end.
        createStageMapInfo();
        createMissionItems();
        createAchievementItems();
        createMedalRanks();

    }

	public override void Dispose()
	{
	}


	public override void Open()
	{
        // Open refreshes everything that can change while the main screen is away: the currency
        // bar, attendance buttons, event, rank and weekend unlocks, cash chest, gift box, badges
        // and treasure chest.
        UICurrency currencyUI = (UICurrency)TMonoSingleton<UIManager>.Instance.Open(UIType.kCurrency);
        if (currencyUI != null)
        {
            currencyUI.SetPanelInfo(UICurrency.alignType.kLeftTriple);
            currencyUI.UpdateCurrency(true);
        }

        initAttendanceButtons();
        gameObject.SetActive(true);

        // The unlock thresholds count the next playable stage. With LastClearedStage 8 the value
        // is 9: the event icon shows if an event map is current, but the rank button (needs 10)
        // and the weekend icon (needs 11) stay hidden.
        m_eventMapIcon.SetActive(TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData != null && ClientDataManager.Instance.LastClearedStage + 1 >= 9);
        m_rankSceneButtonGo.SetActive(TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow) != null && ClientDataManager.Instance.LastClearedStage + 1 >= 10);

        if (TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData != null)
        {
            // The event icon sprite is chosen by matching sprite names against the event map's
            // icon field. If nothing matches, the previous sprite stays.
            Sprite eventIconSp = m_uiMainSprites.m_eventIconList.Find(x => x.name.Equals(TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData.icon));

            if (eventIconSp != null)
            {
                m_eventMapImageIcon.sprite = eventIconSp;
                m_eventMapImageIcon.SetNativeSize();
            }
        }

        m_weekendStageIcon.SetActive(TMonoSingleton<WeekendStageManager>.Instance.IsWeekendTime && ClientDataManager.Instance.LastClearedStage + 1 >= 11);

        UpdateCachChest();
        updateGiftBox();
        RefreshButtons();
        initTreasureChest();
    }

    public override void Close()
	{
		gameObject.SetActive(false);
	}

    /// <summary>
    /// Returns true only while animator layer 0 is in the idle side-panel state, meaning neither
    /// the appear clip nor the disappear clip is running.
    /// </summary>
    private bool isCloseAbleSidePanel()
    {
        bool isIdle = true;
        return isIdle == m_animator.GetCurrentAnimatorStateInfo(0).IsName(m_sideIdleAniStr);
    }

	/// <summary>
	/// Always reports the back press as handled. With a tab open, the panel closes only when its
	/// animation is idle; otherwise the press is swallowed. With no tab open, a quit confirmation
	/// popup appears: confirming quits the application and cancelling closes that popup.
	/// </summary>
	public override bool OnBackPressed()
	{
        if (m_currentToggleOnType != ToggleType.kInvaild)
        {
            if (isCloseAbleSidePanel())
            {
                OnClickCancel();
            }
		} 
		else 
		{
			UIMessagePopUp uiMassagePopUp = (UIMessagePopUp)TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp);
			if (uiMassagePopUp != null)
			{
					uiMassagePopUp.SetMassegePopUp(
		                    BPMessageType.kOk, 
		                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uipausepopup.quit"), 
		                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uipausepopup.message"), 
		                    TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uipausepopup.quit"), 
		                    null, 
		                    null, 
		                    false, 
		                    () =>
		                    {
		                        Application.Quit();
		                    }, 
		                    () =>
		                    {
                                TMonoSingleton<UIManager>.Instance.CloseLastPopUp();
                            }, 
		                    null,
						MessageXButtonType.kCancel,
						false,
						null);
			}
		}
		return true;
	}


	public override UIType GetUIType()
	{
		return UIType.kMainState;
	}

    /// <summary>
    /// Rebuilds both mail lists from the server post list. A null list leaves the current lists as
    /// they are. The friend side is shown first unless it is empty while the present side is not.
    /// </summary>
    public void CreateMailItem(List<BPProtocol.PostInfo> postList)
    {
        if (postList != null)
        {
            {
                m_uiMailFriendDataList.Clear();
                m_uiMailPresentDataList.Clear();
                foreach (BPProtocol.PostInfo pi in postList)
                {
                    if (pi.PostType == PostType.kUserBox)
                    {
                        m_uiMailFriendDataList.Add(new UIMailData(pi));
                    }
                    else
                    {
                        m_uiMailPresentDataList.Add(new UIMailData(pi));
                    }
                }

                bool isFriendActiveOn = false;
                isFriendActiveOn = true;
                if (m_uiMailFriendDataList.Count == 0 && m_uiMailPresentDataList.Count > 0)
                {
                    isFriendActiveOn = false;
                }
                // OnClickSideMailToggleButton returns early when the requested side is already
                // active. The flag is therefore set to the opposite value first, which forces the
                // switch and the redraw. Example: 0 friend mails and 3 present mails give
                // isFriendActiveOn false; the flag is set to true, the toggle is called with
                // false, and the present list is shown.
                m_isActiveFriendMail = !isFriendActiveOn;
                OnClickSideMailToggleButton(isFriendActiveOn);
            }
        }
    }

    /// <summary>
    /// Builds mission content only when MissionManager holds at least one mission. Otherwise the
    /// panel is left as it is.
    /// </summary>
    public void createMissionItems()
	{
		if (TMonoSingleton<MissionManager>.Instance.MissionItemDataList == null || TMonoSingleton<MissionManager>.Instance.MissionItemDataList.Count == 0)
		{
			return;
		}
		
		m_uiDailyMissionPanel.CreateMissionContent();
	}

	public void createAchievementItems()
	{
		if (TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList == null || TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList.Count == 0)
		{
			return;
		}

		m_uiAchievementPanel.CreateAchievementContent();
	}
	
	/// <summary>
	/// Unlike createAchievementItems, this also refreshes the badges, because new progress may have
	/// completed an achievement.
	/// </summary>
	public void UpdateAchievementItems()
	{
		if (TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList == null || TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList.Count == 0)
		{
			return;
		}
		
		m_uiAchievementPanel.UpdateAchievementItem();
		RefreshButtons();
	}

	public void UpdateMissionItems()
	{
		if (TMonoSingleton<MissionManager>.Instance.MissionItemDataList == null || TMonoSingleton<MissionManager>.Instance.MissionItemDataList.Count == 0)
		{
			return;
		}
		
		m_uiDailyMissionPanel.UpdateMissionItem();
		RefreshButtons();
	}


	/// <summary>
	/// Builds the medal ranking: the player's own entry with a null FriendInfo first, then one
	/// entry per friend, ordered by star score.
	/// </summary>
	public void createMedalRanks()
	{
        // Any exception while building the rank list is logged, and SetScrollListData is then
        // not reached.
        try
        {
		    List<UIMedalRankData> medalRankList = new List<UIMedalRankData>();

			medalRankList.Add(new UIMedalRankData(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.me"), ClientDataManager.Instance.StarScore.Value, ClientDataManager.Instance.getMyTexture(), null));

            List<BPProtocol.FriendInfo> friendsInfoList = ClientDataManager.Instance.GetFriendsInfoList();

            if (friendsInfoList != null)
            {
                for (int i = 0; i < friendsInfoList.Count; i++)
                {
					medalRankList.Add(new UIMedalRankData(
						ClientDataManager.Instance.GetFriendName(friendsInfoList[i]),
						friendsInfoList[i].StarScore,ClientDataManager.Instance.GetFriendTexture(friendsInfoList[i])
						, friendsInfoList[i]));
                }
				
				// Sorting happens only when the friend list exists; without it the rank list shows
				// just the player's entry. List.Sort is not a stable sort, so friends with equal
				// scores have no fixed order between them.
				medalRankList.Sort(IsCompareMedalRank);
            }
			
			m_uiMedalRankList.SetScrollListData(medalRankList);
		}
		catch (System.Exception e)
		{
			Debug.LogException(e);
		}
	}
	
	
	/// <summary>
	/// Higher star score comes first. On a tie, the entry named with the "ui.me" string goes ahead.
	/// Otherwise it returns 0.
	/// </summary>
	private int IsCompareMedalRank(UIMedalRankData dataA, UIMedalRankData dataB)
	{
		// The player's entry is recognised by its localized name, which is fetched again on every
		// comparison.
		string meString = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.me");
		if (dataA.StarScore > dataB.StarScore)
		{
			return -1;
		}
		else if (dataA.StarScore < dataB.StarScore)
		{
			return 1;
		}
		else
		{
			if(dataA.UserName.Equals(meString) && !dataB.UserName.Equals(meString))
				return -1;
			
			return dataB.UserName.Equals(meString) && !dataA.UserName.Equals(meString) ? 1 : 0;
		}
		
	}

    /// <summary>
    /// Removes the mail from the list that matches its post type and redraws only if it was
    /// actually in that list. Deleting the same mail twice therefore causes one redraw.
    /// </summary>
    public void DeleteMailItem(UIMailData uData)
    {
        if (uData.PostInfo.PostType == BPProtocol.PostType.kUserBox)
        {
            if (m_uiMailFriendDataList.Remove(uData))
            {
                UpdateMailState();
            }
            return;
        }

        if( m_uiMailPresentDataList.Remove(uData) == true )
        {
			UpdateMailState();
        }
    }

    /// <summary>
    /// Puts the active list's mails into one receive request, holding back life mails that would
    /// overfill the hearts. On success, each sent mail is deleted locally, the rewards are applied
    /// and a confirmation popup opens. On failure an error message opens and both lists stay
    /// unchanged.
    /// </summary>
    public void OnClickReceiveAllMailItem()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        
        List<UIMailData> targetList = m_isActiveFriendMail ? m_uiMailFriendDataList : m_uiMailPresentDataList;
        // Running heart total. Life mails that would raise it above MaxLife are skipped, and their
        // amount is not added. Example: life 3, max 5, mails of 3 and 2 hearts: the 3 would give 6
        // and is left unsent, the 2 gives 5 and is sent. Non-life mails are always sent.
        int limitLife = ClientDataManager.Instance.LifeInfo.Value;

        // sendList holds the post UIDs for the server. recevieMailDataList keeps the matching UI
        // entries so the success callback removes exactly those mails, even if the active list
        // changed in the meantime.
        List<string> sendList = new List<string>();
        List<UIMailData> recevieMailDataList = new List<UIMailData>();
        for (int i = 0; i < targetList.Count; i++)
        {
            // 최대하트 이상으로 올리지 않는다
            if ( targetList[i].PostInfo.Reward.RewardType == RewardType.kLife )
            {
                if (limitLife + targetList[i].PostInfo.Reward.Amount > TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.MaxLife)
                    continue;
                limitLife += targetList[i].PostInfo.Reward.Amount;
            } 

            sendList.Add(targetList[i].PostInfo.UID);
            recevieMailDataList.Add(targetList[i]);
        }

        // Reached when no mail passed the filter. With a non-empty list, this means every
        // remaining mail was a life mail held back by the heart limit.
        if (sendList.Count == 0)
        {
            // 최대 하트라 한개도 받을수없을때 석세스팝업에서 하트주려는거 팝업띄움
            UIMessagePopUp popup = (UIMessagePopUp)TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp);
            popup.SetMassegePopUp(BPMessageType.kOk,
                                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.noheartleft.full"),
                                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok"),
                                  "Cancel",
                                  "No",
                                  false,
                                  null,
                                  null,
                                  null,
                                  MessageXButtonType.kOk,
                                  false,
                                  null);

            return;
        }

        TMonoSingleton<BPNetworkManager>.Instance.SendPostReceive(sendList, (BPProtocol.RewardResultInfo rewards) =>
        {
            for (int i = 0; i < recevieMailDataList.Count; i++)
            {
                // Each DeleteMailItem call redraws the mail panel and the badges.
                DeleteMailItem(recevieMailDataList[i]);
            }

            // Rewards are applied from the server's result, not from the local mail amounts.
            ClientDataManager.Instance.GiveReward(rewards);

            UIMessagePopUp popup = (UIMessagePopUp)TMonoSingleton<UIManager>.Instance.Open(UIType.kMessagePopUp);
            popup.SetMassegePopUp(BPMessageType.kOk,
                                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("ui.mail.receive"),
                                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.ui.ok"),
                                  "Cancel",
                                  "No",
                                  false,
                                  null,
                                  null,
                                  null,
                                  MessageXButtonType.kOk,
                                  false,
                                  null);
        },
       (string resultMessage, string errorType) =>
       {
           TMonoSingleton<UIManager>.Instance.OpenErrorMessage(resultMessage, errorType, string.Empty, null);
       });
    }

    /// <summary>
    /// Redraws the mail panel from the active list: the empty-state panel or the bottom button row,
    /// the count badges on both tabs (hidden at zero), then the scroll list. The list object is
    /// switched off while its data is replaced and on again afterwards, and RefreshButtons then
    /// updates the mail alarm.
    /// </summary>
    public void UpdateMailState()
    {
        m_uiMailList.gameObject.SetActive(false);

        if(m_isActiveFriendMail)
        {
            m_noMessagePanelGo.gameObject.SetActive(m_uiMailFriendDataList.Count == 0);
            m_mailBottomPanelGo.gameObject.SetActive(!(m_uiMailFriendDataList.Count == 0));
        }
        else
        {
            m_noMessagePanelGo.gameObject.SetActive(m_uiMailPresentDataList.Count == 0);
            m_mailBottomPanelGo.gameObject.SetActive(!(m_uiMailPresentDataList.Count == 0));
        }
        
        // Each tab badge shows its own list's count, whichever tab is active.
        m_textNewFriend.text = m_uiMailFriendDataList.Count.ToString();
        m_textNewPresent.text = m_uiMailPresentDataList.Count.ToString();
        m_textNewFriend.transform.parent.gameObject.SetActive(!(m_uiMailFriendDataList.Count == 0));
        m_textNewPresent.transform.parent.gameObject.SetActive(!(m_uiMailPresentDataList.Count == 0));

        m_uiMailList.SetScrollListData(m_isActiveFriendMail ? m_uiMailFriendDataList : m_uiMailPresentDataList);
        m_uiMailList.UpdateCurrentMoved();

        m_uiMailList.gameObject.SetActive(true);
        RefreshButtons();

    }

	/// <summary>
	/// Creates one world map item per map index under the scroll content, then the user icons. The
	/// bottom spacer and then the icon pivot are moved to the end, so both follow all items in
	/// sibling order and the icon pivot comes last, drawing its icons over the map.
	/// </summary>
	private void createStageMapInfo()
	{
		for (int i = 0; i < TMonoSingleton<StageManager>.Instance.MapMaxIndex; i++)
		{
            GameObject itemObject = UnityEngine.Object.Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>("Prefabs/UI/UIWorldMapItem"));
			itemObject.transform.SetParent(m_UniversContentTrans);
			itemObject.transform.localScale= Vector3.one;

			UIWorldMapItem item = itemObject.GetComponent<UIWorldMapItem>();
            m_UIWorldMapList.Add(item);
		}

        createSideUserIcons();

        m_worldMapBottomTrans.SetAsLastSibling();
		m_IconsPivot.SetAsLastSibling();
	}

	/// <summary>
	/// Numbers the items from the top down: with 20 items the first child gets 20 and the last
	/// child gets 1.
	/// </summary>
	private void updateUniversPanel()
	{
		int index = m_UIWorldMapList.Count;
		foreach (var item in m_UIWorldMapList)
		{
			item.UpdateItemInfo(index);
            index--;
		}
	}

    /// <summary>
    /// Places one icon per friend at that friend's next playable stage, then the player's own icon.
    /// Friend icons appear only when the friend list exists and the social login is active. Each
    /// friend's picture comes from the login manager's dictionary entry keyed by PlatformUID.
    /// </summary>
    private void createSideUserIcons()
	{
        m_uiWorldMapUserIconList = new List<Transform>();
		List<FriendInfo> friendInfo = ClientDataManager.Instance.GetFriendsInfoList();
        if(friendInfo != null && TMonoSingleton<SPASSNSManager>.Instance.IsLogin)
        {
			for (int i = 0; i < friendInfo.Count; i++)
			{
				FBUserInfos userInfo;
				TMonoSingleton<SPASSNSManager>.Instance.FriendsInfoDict.TryGetValue(friendInfo[i].PlatformUID, out userInfo);
				int stage = getMaxPlayAbleStage(friendInfo[i].LastClearStage);
                // The stage index is split into a map index and a slot within the map, 15 stages
                // per map.
                createUserIcon(getIconPosition(stage / 15, stage % 15), false, userInfo.texture);
			}
        }


		Texture2D userTexture = null;
		if (TMonoSingleton<SPASSNSManager>.Instance.MyPicture == null)
		{
			userTexture = TMonoSingleton<SpriteManager>.Instance.DefaultUserTexture;
		}
		else
		{
			userTexture = TMonoSingleton<SPASSNSManager>.Instance.MyPicture;
        }

        // Friend icons are reordered by ascending height, so icons higher on the map come later in
        // sibling order and draw over lower ones.
        m_uiWorldMapUserIconList.Sort((Transform a, Transform b) => { return a.localPosition.y.CompareTo(b.localPosition.y); });
        for (int IconIndex = 0; IconIndex < m_uiWorldMapUserIconList.Count; IconIndex++)
        {
            m_uiWorldMapUserIconList[IconIndex].SetAsLastSibling();
        }

        // The player's icon is created after the reordering, so it is the last sibling and draws
        // above every friend icon.
        int playMyStage = getMaxPlayAbleStage(ClientDataManager.Instance.LastClearedStage);

        // Example: playable stage 37 gives map 2 and slot 7.
        createUserIcon(getIconPosition(playMyStage / 15, playMyStage % 15), true, userTexture);

    }

    /// <summary>
    /// Clamps the stage after the last cleared one into the range 0 to TotalStages-1. Example with
    /// 300 stages: last cleared 299 gives 300, which is clamped to 299; last cleared -1 gives 0.
    /// </summary>
    private int getMaxPlayAbleStage(int lastClearedStage)
    {
        int MaxPlayAbleStage = lastClearedStage + 1;
        if (MaxPlayAbleStage >= TMonoSingleton<StageManager>.Instance.TotalStages)
        {
            MaxPlayAbleStage = TMonoSingleton<StageManager>.Instance.TotalStages - 1;
        }
        if (MaxPlayAbleStage < 0)
        {
            MaxPlayAbleStage = 0;
        }
        return MaxPlayAbleStage;
    }


    /// <summary>
    /// x comes from UIWorldMapItem.arrayPosX for the slot (0 to 14 when the slot comes from % 15).
    /// y is 290 units per map plus the slot's fraction of one map. Example: map 2, slot 7 gives y =
    /// 580 + 7/15 × 290 ≈ 715.3.
    /// </summary>
    private Vector2 getIconPosition(int mapIndex ,int stagenum)
    {
        return new Vector2(UIWorldMapItem.arrayPosX[stagenum], mapIndex * 290f + stagenum / 15f * 290f);
	}

    /// <summary>
    /// Falls back to the default user texture when none is given. The icon's y is shifted up by the
    /// bottom spacer's height so positions start above that space. The new transform is appended to
    /// m_uiWorldMapUserIconList.
    /// </summary>
    private void createUserIcon(Vector2 pos , bool isMyIcon = false, Texture2D texture = null)
    {
        if (texture == null)
        {
            texture = TMonoSingleton<SpriteManager>.Instance.DefaultUserTexture;
        }
        Vector2 ypos = pos;
        ypos.y += m_worldMapBottomTrans.sizeDelta.y;
        GameObject userIconGo = UnityEngine.Object.Instantiate(TMonoSingleton<ResourceManager>.Instance.Load<GameObject>("Prefabs/UI/UIWorldMapUserIcon"));
        userIconGo.transform.SetParent(m_IconsPivot);
        userIconGo.transform.localScale = Vector3.one;

        userIconGo.transform.GetComponent<RectTransform>().anchoredPosition = ypos;
        userIconGo.GetComponent<UIWorldMapUserIcon>().Initialize(isMyIcon, texture);
        m_uiWorldMapUserIconList.Add(userIconGo.transform);
    }

	public void OnChangeMail()
	{
		// Every tab handler goes through triggerOnAni, which opens the panel on that tab, switches
		// to it, or closes the panel if that tab is already open.
		triggerOnAni(ToggleType.kMail);

        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }

	public void OnChangeFriends()
	{
		// The world map item numbering is refreshed on each press of the world map tab, before the
		// panel opens.
		updateUniversPanel();
		triggerOnAni(ToggleType.kWorldMap);

        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }

	public void OnChangeAchievement()
	{
		triggerOnAni(ToggleType.kAchievement);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }

    public void OnChangeMedalRank()
	{
		triggerOnAni(ToggleType.kMedalRank);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }
	
	public void OnChangeDailyMission()
	{
		triggerOnAni(ToggleType.kDailyMission);
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }

	/// <summary>
	/// Central tab switch. Pressing the open tab closes the panel: touch input is disabled and the
	/// disappear clip plays; only after the clip ends are all panels hidden and touch input
	/// re-enabled, while the state becomes kInvaild at once. Pressing any other tab first sets the
	/// appear trigger if the panel was closed, then hides all panels and shows the chosen one.
	/// </summary>
	private void triggerOnAni(ToggleType tType)
	{
		if (m_currentToggleOnType == tType)
		{
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UISlideClosed);
			m_animator.Play(m_disappearAniStr);
            TMonoSingleton<UIManager>.Instance.TouchDisable();
            StartCoroutine(BPUtillity.ActionEndAnimation(m_animator, m_disappearAniStr, () =>
            {
                m_mailPanel.SetActive(false);
                m_worldMapPanel.SetActive(false);
                // RemoveAll runs only when the mission panel was visible, clearing its content
                // before it is hidden. openDailyMissionPanel rebuilds it on the next open.
                if (m_uiDailyMissionPanel.gameObject.activeSelf)
                    m_uiDailyMissionPanel.RemoveAll();
                m_uiDailyMissionPanel.gameObject.SetActive(false);
                m_uiAchievementPanel.gameObject.SetActive(false);
                m_rankPanel.SetActive(false);
                TMonoSingleton<UIManager>.Instance.TouchEnable();
            }));

            m_currentToggleOnType = ToggleType.kInvaild;
            return;

		}

		if (m_currentToggleOnType == ToggleType.kInvaild)
		{
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UISlideOpened);
            m_animator.SetTrigger(m_appearTrigger);
		}

		m_currentToggleOnType = tType;
	
		m_mailPanel.SetActive(false);
		m_worldMapPanel.SetActive(false);
		if (m_uiDailyMissionPanel.gameObject.activeSelf)
			m_uiDailyMissionPanel.RemoveAll();
		m_uiDailyMissionPanel.gameObject.SetActive(false);
		m_rankPanel.SetActive(false);
		m_uiAchievementPanel.gameObject.SetActive(false);

		switch (tType)
		{
		case ToggleType.kMail:
			// Mail is fetched from the server at most once a minute; within that window the cached
			// lists are shown directly. During a fetch a loading overlay is shown, and the panel
			// and redraw happen only in the callback.
			if (TimeUtility.ServerBaseUtcNow > m_resetMailDateTime.AddMinutes(1))
			{
				m_resetMailDateTime = TimeUtility.ServerBaseUtcNow;
				TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);
				
				TMonoSingleton<BPNetworkManager>.Instance.GetPostData(() =>
				                                                      {
					TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);

					m_mailPanel.SetActive(true);
					UpdateMailState();
				});
				return;
			}
			m_mailPanel.SetActive(true);
			UpdateMailState();
			break;
		case ToggleType.kWorldMap:
			{
				// Keeps the scroll at the bottom for the first 30 playable stages and at the top
				// for the last 30, and scales linearly in between. Example with 300 stages and
				// playable stage 150: (150 - 30) / (300 - 60) = 0.5.
				const int compareWidth = 30;

                m_worldMapPanel.SetActive(true);

                if (ClientDataManager.Instance.MaxPlayAbleStage < compareWidth)
                {
                    m_universScrollRect.verticalNormalizedPosition = 0;
                }
                else if (ClientDataManager.Instance.MaxPlayAbleStage > TMonoSingleton<StageManager>.Instance.TotalStages - compareWidth)
                {
                    m_universScrollRect.verticalNormalizedPosition = 1;
                }
                else
                {
                    m_universScrollRect.verticalNormalizedPosition = (float)(ClientDataManager.Instance.MaxPlayAbleStage - compareWidth) / (TMonoSingleton<StageManager>.Instance.TotalStages - compareWidth * 2);
                }
			}
			break;
		case ToggleType.kDailyMission:
			openDailyMissionPanel();
			break;
		case ToggleType.kMedalRank:
			openRankPanel();
			break;
		case ToggleType.kAchievement:
			openAchievementPanel();
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Closes the open tab through triggerOnAni and switches every tab toggle off. Does nothing
	/// when the panel is already closed.
	/// </summary>
	public void OnClickCancel()
	{
        if (m_currentToggleOnType != ToggleType.kInvaild)
        {
             triggerOnAni(m_currentToggleOnType);
            m_worldMapToggle.isOn = false;
            m_mailToggle.isOn = false;
            m_achievementToggle.isOn = false;
            m_rankToggle.isOn = false;
            m_dailyMissionToggle.isOn = false;
        }
    }

    /// <summary>
    /// The toggle's isOn is passed inverted, so a toggle that is on turns the music off. The
    /// setting is saved at once, and the same applies to effects below.
    /// </summary>
    public void OnChangeBgm(bool isOn)
    {
        TMonoSingleton<SoundManager>.Instance.SetBGM(!isOn);
        ClientDataManager.Instance.SaveSettingValue();

        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }
    public void OnChangeFx(bool isOn)
    {
        TMonoSingleton<SoundManager>.Instance.SetFX(!isOn);
        ClientDataManager.Instance.SaveSettingValue();

        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }

    /// <summary>
    /// Clears the user data and loads the logo scene.
    /// </summary>
    public void OnClickReset()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        TMonoSingleton<UserManager>.Instance.ResetUserData();
        Application.LoadLevelAsync("LogoScene");
    }

	/// <summary>
	/// If the daily missions have expired by server time, new ones are requested, and the panel is
	/// built and shown in the callback. Otherwise the panel is built from the current data straight
	/// away.
	/// </summary>
	private void openDailyMissionPanel()
	{
		if (TimeUtility.ServerBaseUtcNow > ClientDataManager.Instance.MissionExpireTime)
		{
			TMonoSingleton<BPNetworkManager>.Instance.TryGetNewDailyMission(() =>
			                                                                {
				m_uiDailyMissionPanel.CreateMissionContent();
				m_uiDailyMissionPanel.gameObject.SetActive(true);
			});
		}
		else
		{
			m_uiDailyMissionPanel.CreateMissionContent();
			RefreshButtons();
			m_uiDailyMissionPanel.gameObject.SetActive(true);
		}
	}

	private void openAchievementPanel()
	{
		// The panel is activated first, then its items and the badges are refreshed.
		m_uiAchievementPanel.gameObject.SetActive(true);
		UpdateAchievementItems();
	}

	private void openRankPanel()
	{
		m_rankPanel.SetActive(true);
	}

    /// <summary>
    /// Recomputes every badge and the daily reward animation from current data. Each badge is set
    /// explicitly on every call. The mail alarm shows when either mail list has any mail. The daily
    /// reward button plays Action when the reward is free or an ad reward can still be requested,
    /// and Idle otherwise.
    /// </summary>
    public void RefreshButtons()
    {
        bool isActiveTextMissionIcon = true;

        if (m_uiMailFriendDataList.Count == 0 && m_uiMailPresentDataList.Count == 0)
        {
            m_mailAlarm.SetActive(false);
        }
        else
        {
            m_mailAlarm.SetActive(true);
        }

        if ( ClientDataManager.Instance.IsDailyRewardFree() )
        {
            m_dailyRewardMenuButtonAnimator.Play(AnimatorHash.Action);
		}
        // 일일보상 광고가 활성화 되고 광고 보상을 받지 않았으면 또한 켜준다.
        else if(ClientDataManager.Instance.IsAdEnable() 
                && ClientDataManager.Instance.CanRequestAD(ADType.kDailyAdReward))
        {
            m_dailyRewardMenuButtonAnimator.Play(AnimatorHash.Action); // 알림을 보여줌
        }
        else
        {
            m_dailyRewardMenuButtonAnimator.Play(AnimatorHash.Idle);
		}

		if (HasCompletedMission())
        {
            m_missionAlarm.SetActive(true);
        }
        else
        {
            m_missionAlarm.SetActive(false);
        }

		if (HasCompletedAchievement())
		{
			m_achievementAlarm.SetActive(true);
		}
		else
		{
			m_achievementAlarm.SetActive(false);
		}

        // Comparing against true makes the gacha alarm match HasFreeGachaCoupon exactly. The next
        // block can still turn it on when a gacha ad is available.
        m_gachaAlarm.SetActive(isActiveTextMissionIcon == ClientDataManager.Instance.HasFreeGachaCoupon());

        // 쿠폰이 없는데 광고가 있다면 그것또한 켜준다.
        if(m_gachaAlarm.activeSelf == false 
            && ClientDataManager.Instance.IsAdEnable()
            && ClientDataManager.Instance.CanRequestAD(ADType.kGachaNormal))
        {
            m_gachaAlarm.SetActive(true);
        }

        // The character alarm shows for a completed but unclaimed collection, or for any newly
        // gained gacha character.
        m_characterAlarm.SetActive(ClientDataManager.Instance.HasCompleteButNoRewardCollection() || ClientDataManager.Instance.NewGachaCharacterList.Count != 0);
    }

    /// <summary>
    /// True if any uncleared mission has reached its goal, or if the all-clear mission has. With no
    /// missions, the all-clear mission is not checked.
    /// </summary>
    public bool HasCompletedMission()
	{
        if( TMonoSingleton<MissionManager>.Instance.MissionItemDataList == null || TMonoSingleton<MissionManager>.Instance.MissionItemDataList.Count == 0)
		{
			return false;
		}
		
		foreach (var item in TMonoSingleton<MissionManager>.Instance.MissionItemDataList)
		{
			if (item.IsAlreadyCleared)
			{
				continue;
			}
            
			if (item.CurrentMissionProgress >= item.MaxMissionProgress)
			{
				return true;
			}
		}
		
		if (TMonoSingleton<MissionManager>.Instance.AllClearMission.IsAlreadyCleared == false
		    && TMonoSingleton<MissionManager>.Instance.AllClearMission.CurrentMissionProgress >= TMonoSingleton<MissionManager>.Instance.AllClearMission.MaxMissionProgress)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Same rule for achievements, without an all-clear entry.
	/// </summary>
	public bool HasCompletedAchievement()
	{
        if (TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList == null || TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList.Count == 0)
		{
			return false;
		}
		
		foreach (var item in TMonoSingleton<AchievementManager>.Instance.AchievementItemDataList)
		{
			if (item.IsAlreadyCleared)
			{
				continue;
			}
            
			if (item.CurrentProgress >= item.MaxProgress)
			{
				return true;
			}
		}
		return false;
	}

	public void OnClickGacha()
	{
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        TMonoSingleton<UIManager>.Instance.Open(UIType.kGachaPopup);
    }

	public void OnClickCharacterGacha()
	{
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterGachaPopup);
    }

    public void OnClickMyHomeScene()
	{
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        ClientDataManager.Instance.SetSelectedFriend(null);
		TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kUserHome);
	}
    
    public void OnClickDailyReward()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        // The daily reward UI is fetched and started through InitRoulette; this method does not
        // call Open on it.
        UIDailyReward dailyRewardUI = (UIDailyReward)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kDailyReward);
        dailyRewardUI.InitRoulette();
    }

    public void OnClickRequestHeart()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        if ( TMonoSingleton<SPASSNSManager>.Instance.IsLogin )
		{
        }
    }

    public void OnClickSendHeart()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        if (!TMonoSingleton<BPNetworkManager>.Instance.IsNoneServer)
        {
        }

    }

    public void OnClickFacebookButton()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        
		// When logged in, the invite callback hides the loading overlay. Otherwise a join request
		// is sent through the network manager.
		if (TMonoSingleton<SPASSNSManager>.Instance.IsLogin)
		{ 
			TMonoSingleton<SPASSNSManager>.Instance.InviteFriend((result) =>
			{
				TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
			});
        }
        else
        {
            TMonoSingleton<BPNetworkManager>.Instance.FacebookJoin();
		}
    }

    public void OnClickNativeShare()
    {
        GameObject.Find("NativeShare").GetComponent<NativeShare>().Share("http://share.example/app", string.Empty, "http://share.example/app", "PuzzleFriends");
    }

    public void OnClickShop()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup);
    }

    public void OnClickMe()
    {
        // Maps hold 15 stages each. If the player's map is within one map of the current one, the
        // map scrolls directly; otherwise the loading animation plays first. Example: viewing map
        // 3 with LastClearedStage 20 (map 1) gives a distance of 2, so loading plays.
        int lastClearedMapIndex = ClientDataManager.Instance.LastClearedStage / 15;
        int mapDistance = Mathf.Abs(TMonoSingleton<StageMapManager>.Instance.CurrentStageMapIndex - lastClearedMapIndex);

        if (mapDistance <= 1)
        {
            TMonoSingleton<StageMapManager>.Instance.MoveMapStageIcon(ClientDataManager.Instance.MaxPlayAbleStage);
        }
        else
        {
            PlayWorldMapLoadingOpen(ClientDataManager.Instance.MaxPlayAbleStage);
        }
    }

    public void OnClickMore()
    {
        string url = "";

        // The iPhone player gets one store page and every other platform gets the other.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			url = "https://apps.example/developer/studio/id000000000";
		}
        else
        {
			url = "https://play.example/store/apps/dev?id=0000000000000000000";
		}

        Application.OpenURL(url);
    }

    public void SetActiveFindMe(bool isActive)
    {
        // Calls SetActive only when the state actually changes.
        if (m_findMeButtonGo.activeSelf != isActive)
        {
            m_findMeButtonGo.SetActive(isActive);
        }
    }
    
    /// <summary>
    /// Shows the loading overlay while StageMapManager moves the map to the next playable stage,
    /// then hides it.
    /// </summary>
    private IEnumerator startMoveMe()
    {
        m_worldMapLoadingAnimator.gameObject.SetActive(true);

        yield return TMonoSingleton<StageMapManager>.Instance.SetMapStagePos(ClientDataManager.Instance.MaxPlayAbleStage, true);
        m_worldMapLoadingAnimator.gameObject.SetActive(false);

        yield break;
    }

    public void OnClickSetting()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        TMonoSingleton<UIManager>.Instance.Open(UIType.kSetting);
    }

    public void OnClickCharacterScene()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kCharacter);
    }

    /// <summary>
    /// 로딩 애니 재생
    /// </summary>
    public void PlayWorldMapLoadingOpen(int stage)
    {
        // Only stores the target and starts the loading clip. The map move itself happens in
        // WorldMapLoadingStart, which reads m_loadingStage.
        m_loadingStage = stage;
        m_worldMapLoadingAnimator.gameObject.SetActive(true);
        m_worldMapLoadingAnimator.Play(m_kWorldMapLoadingStart);
    }

    /// <summary>
    /// Switches between friend mail and present mail. A press on the side that is already active
    /// only plays the sound. Otherwise the two highlight objects are swapped and the panel is
    /// redrawn.
    /// </summary>
    public void OnClickSideMailToggleButton(bool isFriend)
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        if( m_isActiveFriendMail == isFriend )
        {
            return;
        }
        m_isActiveFriendMail = isFriend;

        m_mailFriendToggleGo.gameObject.SetActive(isFriend);
        m_mailPresnetToggleGo.gameObject.SetActive(!isFriend);
        m_uiMailList.SetScrollListData(m_isActiveFriendMail ? m_uiMailFriendDataList : m_uiMailPresentDataList);

        UpdateMailState();
    }

    public void WorldMapLoadingStart(int loadingIndex = -1)
    {
        // With the default -1, the stage stored by PlayWorldMapLoadingOpen is used and loading is
        // played. With an explicit index, that stage is used without loading. The side panel is
        // closed before the move coroutine starts.
        bool bPlayLoading = true;

        if (loadingIndex != -1)
        {
            m_loadingStage = loadingIndex;
            bPlayLoading = false;
        }

        OnClickCancel();

        StartCoroutine(TMonoSingleton<StageMapManager>.Instance.SetMapStagePos(m_loadingStage, false, bPlayLoading));
    }

    /// <summary>
    /// 로딩 가장 중앙 위치
    /// </summary>
    public void WorldMapLoadingEnd()
    {
        // Plays the end clip only while the overlay is active, so a call with no earlier start
        // does nothing.
        if (m_worldMapLoadingAnimator.gameObject.activeSelf)
        {
            m_worldMapLoadingAnimator.Play(m_kWorldMapLoadingEnd);
        }
    }

    public void OnClickEventStageScene()
    {
        // 이벤트 맵을 업데이트 시켜준다. 이벤트맵을 들어가기직전에도 마찬가지
        TMonoSingleton<EventStageManager>.Instance.UpdateCurrentEventStageNewData();
        // The event data is refreshed on click. The scene changes only if an event map is still
        // current; otherwise the icon is hidden. The max-cleared flag is reset before the scene
        // change.
        m_eventMapIcon.SetActive(TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData != null);

        if (TMonoSingleton<EventStageManager>.Instance.CurrentEventMapData != null)
        {
            ClientDataManager.Instance.IsMaxEventStageCleared = false;
            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage);
        }
    }

    public void OnClickWeeklyRank()
    {
        // The season is checked again at click time. If it has ended, the button is hidden instead
        // of changing scene.
        RankingMapData nowData = TMonoSingleton<LogicDataManager>.Instance.RankingMapDataStorage.GetSeasonData(TimeUtility.ServerBaseUtcNow);

        if (nowData != null)
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kWeelkyRank);
        }
        else
        {
            m_rankSceneButtonGo.gameObject.SetActive(false);
        }
    }

    public void OnClickEventMapButton()
    {

    }

    public void OnClickInviteEventButton()
    {

    }
    
    public void OnClickAttendance(int index)
    {
        // index is cast to AttendanceType, so button bindings must pass the enum's numeric values.
        // Nothing happens when no data of that type exists.
        AttendanceData data = TMonoSingleton<AttendanceManager>.Instance.GetTypeAttendanceData((AttendanceType)index);
        if (data != null)
        {
            TMonoSingleton<AttendanceManager>.Instance.ShowAttendancePopup(data);
        }
    }

    /// <summary>
    /// All attendance buttons are hidden first. Then slot 0, 1 or 2 is shown for each current
    /// new-user, normal or event attendance; other types show nothing. AttendanceButtons needs at
    /// least three entries when all three types occur.
    /// </summary>
    private void initAttendanceButtons()
    {
        TMonoSingleton<AttendanceManager>.Instance.UpdateAttendanceData();

        for (int i = 0; i < AttendanceButtons.Length; i++)
        {
            AttendanceButtons[i].SetActive(false);
        }

        for (int i = 0; i < TMonoSingleton<AttendanceManager>.Instance.CurrentAttendanceList.Count; i++)
        {
            switch (TMonoSingleton<AttendanceManager>.Instance.CurrentAttendanceList[i].type)
            {
                case AttendanceType.kNewUser:
                    AttendanceButtons[0].SetActive(true);
                    break;
                case AttendanceType.kNormal:
                    AttendanceButtons[1].SetActive(true);
                    break;
                case AttendanceType.kEvent:
                    AttendanceButtons[2].SetActive(true);
                    break;
                default:
                    break;
            }
        }
    }

    public void OnClickWeekendButton()
    {
        // If the weekend window has closed, the icon is hidden and nothing opens. Otherwise the
        // weekend stage is set as current with PlayType.kWeeklyEvent before the reward info and
        // the stage popup read it.
        if (!TMonoSingleton<WeekendStageManager>.Instance.IsWeekendTime)
        {
            m_weekendStageIcon.SetActive(false);
            return;
        }

        TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(PlayType.kWeeklyEvent, TMonoSingleton<WeekendStageManager>.Instance.WeekendMapData.StageNum);

        UIReward uiReward = (UIReward)TMonoSingleton<UIManager>.Instance.GetUI(UIType.kReward);
        if (uiReward != null)
        {
            uiReward.setRewardInfo(TMonoSingleton<WeekendStageManager>.Instance.WeekendMapData.StageNum, PlayType.kWeeklyEvent);
        }
        
        TMonoSingleton<UIManager>.Instance.Open(UIType.kStagePopup);

        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
    }

    public void DiableWeekendStageIcon()
    {
        m_weekendStageIcon.SetActive(false);
    }

    /// <summary>
    /// 캐쉬상자 갱신
    /// </summary>
    public void UpdateCachChest()
    {
        // The chest shows only when UserManager allows it. It counts as open only when the stored
        // cash equals the maximum exactly.
        if(TMonoSingleton<UserManager>.Instance.IsShowCashChest())
        {
            m_cashChestGo.SetActive(true);

            int MaxChestCash = TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.CashChestMaxCash;
            
            bool isOpenCashChest = ClientDataManager.Instance.CashChest == MaxChestCash;

            m_openCashChestGo.SetActive(isOpenCashChest);
            m_closeCashChestGo.SetActive(!isOpenCashChest);

            // 캐쉬 채운 상태
            if(isOpenCashChest)
            {
                // 알림이 떴는가
                m_cashChestAlertGo.SetActive(!TMonoSingleton<UserManager>.Instance.IsOpenFullCashChestPopup());
            }

            m_textCachChestValue.text = string.Format("{0}/{1}", ClientDataManager.Instance.CashChest, MaxChestCash);

            // The bar width is the fill ratio times the full width, capped at full width: 30 of
            // 100 gives 0.3 × 108.3 = 32.49.
            m_cashChestBarRect.sizeDelta = new Vector2(Mathf.Min(((float)ClientDataManager.Instance.CashChest / (float)(MaxChestCash)) * kCachChestBarMaxSize, kCachChestBarMaxSize), m_cashChestBarRect.sizeDelta.y);
        }
        else
        {
            m_cashChestGo.SetActive(false);
        }
    }

    public void OnClickCachChest(bool isOpen)
    {
        // Both states open the special reward popup; isOpen picks the open-chest variant or the
        // progress variant.
        if(isOpen)
        {
            // 확인 팝업
            ((UISpecialRewardPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kSpecialRewardPopup)).SetInfo(UISpecialRewardPopup.popupType.kOpenCashChest);
        }
        else
        {
            // 진행상황 팝업
            ((UISpecialRewardPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kSpecialRewardPopup)).SetInfo(UISpecialRewardPopup.popupType.kCloseCashChest);
        }
    }
   
    /// <summary>
    /// 선물 상자 만료시간 표기
    /// </summary>
    private void updateGiftBox()
    {
        // The box shows only when gift box data exists, it has not expired, and the player has
        // cleared at least GiftBoxStage. A countdown coroutine then keeps its text up to date.
        if (ClientDataManager.Instance.GiftBox != null)
        {
            if ((ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow).Ticks > 0)
            {
                // 스테이지 초기화는 해당스테이지 클리어한 순간하는데..
                if (ClientDataManager.Instance.LastClearedStage >= ClientDataManager.Instance.GiftBox.GiftBoxStage)
                {
                    // 선물상자 켜주고 시간 띄워줌
                    m_giftBoxGo.SetActive(true);

                    // 이미지만 하면되고 코루틴에서 텍스트 바꿔야함
                    StartCoroutine(updateGiftBoxEnumerator());
                }
                else
                {
                    // 선물상자 끔
                    m_giftBoxGo.SetActive(false);
                }
            }
            else
            {
                // 선물상자 끔
                m_giftBoxGo.SetActive(false);
            }
        }
        else
        {
            // 선물상자 없음
            m_giftBoxGo.SetActive(false);
        }
    }

    private IEnumerator updateGiftBoxEnumerator()
    {
        // Writes the remaining hours, minutes and seconds once per second until expiry, then hides
        // the box. The stage map's gift box check runs only when no popup is open.
        TimeSpan timeSpan = ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow;
        while (timeSpan.Ticks > 0)
        {
            timeSpan = ClientDataManager.Instance.GiftBox.ExpiredTime - TimeUtility.ServerBaseUtcNow;
            m_textGiftBoxRmainTime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);

            yield return Yielders.WaitForSeconds(1.0f);
        }

        // 기간지났는데 끄는쪽으로 가야함
        m_giftBoxGo.SetActive(false);

        if(!TMonoSingleton<UIManager>.Instance.IsPopupOpened())
        {
            TMonoSingleton<StageMapManager>.Instance.CheckGiftBox();
        }
    }

    public void OnClickGiftBox()
    {
        // 보상을 주고 데이터는 지운다
        ((UISpecialRewardPopup)TMonoSingleton<UIManager>.Instance.Open(UIType.kSpecialRewardPopup)).SetInfo(UISpecialRewardPopup.popupType.kGetPresentBox);
    }

    public string GetGiftBoxRemainTimeText()
    {
        // Returns whatever the countdown wrote last, so other UI can show the same remaining time.
        return m_textGiftBoxRmainTime.text;
    }

    public void OnClickADTreasureBox()
    {
        // The rewarded video must finish and the server request must succeed before anything else
        // happens. Only then is the ad use recorded, the rewards applied, the chest hidden and the
        // current server tick count saved under m_kAdTreasureBoxKey for initTreasureChest.
        TMonoSingleton<ADManager>.Instance.ShowRewardBasedVideoAd(ADMediationNameKeys.TreasureBox.ToString(), () =>
        {
            TMonoSingleton<BPNetworkManager>.Instance.SendRequestAD(ADType.kUIReward, (requestResult) =>
            {
                ClientDataManager.Instance.AddAdRequestInfo(ADType.kUIReward);
                ClientDataManager.Instance.GiveReward(requestResult.RewardResult);

                // 상자 끔
                m_treasureChestGo.SetActive(false);

                // 최종 타이밍 저장
                PlayerPrefs.SetString(m_kAdTreasureBoxKey, TimeUtility.ServerBaseUtcNow.Ticks.ToString());
                PlayerPrefs.Save();
            },
            (errorType) =>
            {
                TMonoSingleton<UIManager>.Instance.OpenErrorMessage(errorType.ToString(), errorType.ToString(), string.Empty, null);
            });
        });
    }

    /// <summary>
    /// 보물상자 최초껏이나 정보불러온시점에서 갱신해줘야함
    /// </summary>
    private void initTreasureChest()
    {
        // 일단 1시간에 한번만 받을수있기때문에 충전시간이 지났는지 확인해준다.
        if(ClientDataManager.Instance.CanRequestAD(ADType.kUIReward) == false)
        {
            m_treasureChestGo.SetActive(false);
            return;
        }

        // 광고 온오프 확인
        bool isEanbleAD = ClientDataManager.Instance.IsAdEnable();

        // 광고가 켜져있어야 검사함
        if (isEanbleAD)
        {
            // 최종 수령시간 파악을 못한다면 서버시간 앞쪽으로 땡김
            string lastTicksString = PlayerPrefs.GetString(m_kAdTreasureBoxKey, DateTime.MinValue.Ticks.ToString());


            // A missing key yields the MinValue tick count and a failed parse leaves 0. Both give
            // DateTime(0), so the wait counts as already passed.
            long lastTicks = 0;
            long.TryParse(lastTicksString, out lastTicks);


            // The chest shows again once LifeRefreshMinute minutes have passed since the stored
            // time. With 30 minutes, a reward taken 20 minutes ago keeps it hidden, while 31
            // minutes shows it. With ads disabled it stays hidden.
            isEanbleAD = new DateTime(lastTicks).AddMinutes(TMonoSingleton<LogicDataManager>.Instance.GameConstantsDataStorage.GameConstantsData.LifeRefreshMinute) < TimeUtility.ServerBaseUtcNow;
        }

        m_treasureChestGo.SetActive(isEanbleAD);
    }
}
