/*
 * Runs the heart popup in one of two modes: sending hearts to friends or asking friends for
 * hearts. Initialize wraps each friend from ClientDataManager twice, once as send data and once as
 * request data. SetInfo then picks the mode, fills the texts and shows the matching panel. In
 * request mode the panel switches between the friend list and an invitable-friend list, which is
 * fetched once and cached. Select-all and OK act on whichever list the mode and tab make current,
 * and OK passes at most 40 checked friends to SPASSNSManager.AppReqeust; in send mode it also
 * reports them to the server.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;


public class UIHeart : UIPopupBase
{
    private Animator m_animator;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textTitle;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textButton;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textSelectAll;

    [SerializeField]
    private UIHeartList m_requestScrollHeartList;

    [SerializeField]
    private UIHeartList m_sendScrollHeartList;

    /// <summary>
    /// Send-mode rows built in Initialize; each one's IsSendAble starts from whether the friend
    /// already appears in the life-send records.
    /// </summary>
    private List<UIHeartData> m_sendHeartFriendDataList;
    private List<UIHeartData> m_requestFriendDataList;
    /// <summary>
    /// Stays null until the first tap on the invitable tab; createInvaiteAbleFriendInfo fills it,
    /// and later taps reuse it.
    /// </summary>
    private List<UIHeartData> m_requestInviteAbleFriendList;
    // The list the request panel shows: the friends or the invitable friends.
    private List<UIHeartData> m_currentRequestDataList;

    [SerializeField]
    private GameObject m_sendPanel;


    [SerializeField]
    private GameObject m_requestPanel;

    /// <summary>
    /// Picks which list and scroll view OnClickSelectAll and OnClickOk work on; SetInfo sets it.
    /// </summary>
    private bool m_isRequest = true;

    /// <summary>
    /// Cap on friends sent by one OnClickOk; checked rows past the fortieth are left out.
    /// </summary>
    private const int m_kMaxFBUserCount = 40;

    public override void Dispose()
    {

    }

    public override void Initialize()
    {
        // Returns before any setup when a StageEditorManager instance exists, so the animator and
        // both lists stay null.
        if (TMonoSingleton<StageEditorManager>.Instance != null)
            return;

        m_animator = GetComponent<Animator>();

        m_sendHeartFriendDataList = new List<UIHeartData>();
        m_requestFriendDataList = new List<UIHeartData>();


        List<BPProtocol.FriendInfo> fInfos = ClientDataManager.Instance.GetFriendsInfoList();
        for (int i = 0; i < fInfos.Count; ++i)
        {
            // Passing false for isRequest makes the UIHeartData constructor check whether a heart
            // was already sent to this friend; the request copy keeps the defaults and skips that
            // check. The two copies share the FriendInfo but keep separate toggle state, so checks
            // made in one mode don't carry into the other.
            UIHeartData sData = new UIHeartData(fInfos[i], false);
            UIHeartData rData = new UIHeartData(fInfos[i]);

            //Sendable
            m_sendHeartFriendDataList.Add(sData);

            //Reqeustable
            m_requestFriendDataList.Add(rData);
        }
    }

    public override UIType GetUIType()
    {
        return UIType.kHeart;
    }

    public override void Open()
    {
        base.Open();

        gameObject.SetActive(true);
    }

    public override void Close()
    {
        ClosePopUp(m_animator, animatorBack: false, isDimmedBackgroundTouchInvalidation: false);
    }

    public void SetInfo(bool isReqeust)
    {
        m_isRequest = isReqeust;
        m_textTitle.text = m_isRequest ? TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uiheart.title.2") : TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uiheart.title.1");
        m_textButton.text = m_isRequest ? TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uiheart.button.text.2") : TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uiheart.button.text.1");
        m_textSelectAll.text = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("uiheart.selectall");

        // Exactly one panel is active: the send panel when isReqeust is false, the request panel
        // when it is true.
        m_sendPanel.SetActive(!isReqeust);
        m_requestPanel.SetActive(isReqeust);


        //Initailize
        if (isReqeust)
        {
            for (int i = 0; i < m_requestFriendDataList.Count; ++i)
            {
                // Each time request mode opens, every friend's request button is enabled again,
                // including buttons that UIHeartItem disabled after a single request.
                m_requestFriendDataList[i].isReqeustAble = true;
            }
            // Request mode always opens on the friend tab, which also clears that tab's checks and
            // sets the current request list.
            OnChangeRequstFriendToggle(true);
        }
        else
        {
            for (int i = 0; i < m_sendHeartFriendDataList.Count; ++i)
            {
                // Only the checks are cleared; IsSendAble stays as recorded, and UIHeartItem.Setup
                // refreshes it when each row is drawn.
                m_sendHeartFriendDataList[i].IsToogleOn = false;
            }
            m_sendScrollHeartList.SetScrollListData(m_sendHeartFriendDataList);
        }
    }


    public void OnChangeRequstFriendToggle(bool isOn)
    {
        // Only the switch to on does any work; a call with false is ignored.
        if (isOn)
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
            for (int i = 0; i < m_requestFriendDataList.Count; ++i)
            {
                m_requestFriendDataList[i].IsToogleOn = false;
            }
            // Pointing the current list here makes select-all and OK act on friends, not on
            // invitable friends.
            m_currentRequestDataList = m_requestFriendDataList;
            m_requestScrollHeartList.SetScrollListData(m_requestFriendDataList);
            m_requestScrollHeartList.UpdateCurrentMoved();
            // After the data is swapped, the scroll position is reset with SetScrollMove(0).
            m_requestScrollHeartList.SetScrollMove(0);
        }
    }

    public void OnChangeRequstAllToggle(bool isOn)
    {
        if (isOn)
        {
            TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

            // The first use fetches the list asynchronously; until createInvaiteAbleFriendInfo
            // runs, m_currentRequestDataList still points at the previous list.
            if (m_requestInviteAbleFriendList == null)
            {
                ClientDataManager.Instance.GetInviteAbleFriendInfoList(createInvaiteAbleFriendInfo);
            }
            else
            {
                for (int i = 0; i < m_requestInviteAbleFriendList.Count; ++i)
                {
                    // Cached entries keep their old checks, so those checks are cleared before the
                    // tab is shown again.
                    m_requestInviteAbleFriendList[i].IsToogleOn = false;
                }
                m_currentRequestDataList = m_requestInviteAbleFriendList;
                m_requestScrollHeartList.SetScrollListData(m_requestInviteAbleFriendList);
                m_requestScrollHeartList.UpdateCurrentMoved();
                m_requestScrollHeartList.SetScrollMove(0);
            }
        }
    }

    /// <summary>
    /// Callback for GetInviteAbleFriendInfoList: builds the cached list, makes it current and shows
    /// it at scroll position 0.
    /// </summary>
    private void createInvaiteAbleFriendInfo(List<BPProtocol.FriendInfo> fInfoList)
    {
        m_requestInviteAbleFriendList = new List<UIHeartData>();
        for (int i = 0; i < fInfoList.Count; ++i)
        {
            // These entries are marked as both request and invite data, so the constructor skips
            // the send check and IsSendAble stays true; select-all and OK therefore treat every
            // invitable friend as selectable.
            UIHeartData hData = new UIHeartData(fInfoList[i], true, true);
            m_requestInviteAbleFriendList.Add(hData);
        }

        m_currentRequestDataList = m_requestInviteAbleFriendList;
        m_requestScrollHeartList.SetScrollListData(m_requestInviteAbleFriendList);
        m_requestScrollHeartList.UpdateCurrentMoved();
        m_requestScrollHeartList.SetScrollMove(0);
    }

    public void OnClickSelectAll()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        List<UIHeartData> currentFriendDataList;
        UIHeartList currentHeartScrollList;
        if (m_isRequest)
        {
            currentFriendDataList = m_currentRequestDataList;
            currentHeartScrollList = m_requestScrollHeartList;
        }
        else
        {
            currentFriendDataList = m_sendHeartFriendDataList;
            currentHeartScrollList = m_sendScrollHeartList;
        }

        // Turns false as soon as one selectable row is found unchecked; rows whose IsSendAble is
        // false are not counted.
        bool isAllNotCheck = true;
        for (int i = 0; i < currentFriendDataList.Count; ++i)
        {
            if (!currentFriendDataList[i].IsToogleOn)
            {
                if (!currentFriendDataList[i].IsSendAble)
                    continue;

                isAllNotCheck = false;
                break;
            }
        }
        // Every selectable row gets the same state: all checked if any of them was unchecked,
        // otherwise all unchecked. Example: with three sendable rows and two checked, the flag
        // above is false, so all three turn on; pressing again finds none unchecked and turns all
        // three off. Rows that cannot be sent keep their toggle.
        for (int i = 0; i < currentFriendDataList.Count; ++i)
        {
            if (!currentFriendDataList[i].IsSendAble)
                continue;

            currentFriendDataList[i].IsToogleOn = !isAllNotCheck;
        }
        // The data is bound again and the visible rows redrawn so that their toggles show the new
        // flags.
        currentHeartScrollList.SetScrollListData(currentFriendDataList);
        currentHeartScrollList.UpdateCurrentMoved();
    }

    public void OnClickOk()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        List<UIHeartData> currentFriendDataList;
        if (m_isRequest)
        {
            currentFriendDataList = m_currentRequestDataList;
        }
        else
        {
            currentFriendDataList = m_sendHeartFriendDataList;
        }

        #region Request Request
        // Platform user IDs go to the SNS request, game UIDs in fUIDList go to the server, and
        // sendHeartList keeps the rows to update afterwards; all three are filled in the same
        // order.
        List<string> uList = new List<string>();
        var fUIDList = new List<string>();
        List<UIHeartData> sendHeartList = new List<UIHeartData>();
        for (int i = 0; i < currentFriendDataList.Count; ++i)
        {
            if (currentFriendDataList[i].IsToogleOn)
            {
                // Stops after 40 entries in list order. Example: with 45 checked rows, the first
                // 40 are sent and the other 5 stay checked.
                if (sendHeartList.Count >= m_kMaxFBUserCount)
                    break;                
                
                uList.Add(currentFriendDataList[i].FriendInfo.PlatformUID);
                fUIDList.Add(currentFriendDataList[i].FriendInfo.UID);
                sendHeartList.Add(currentFriendDataList[i]);
            }
        }

        // If nothing is checked, no request is sent.
        if (uList.Count == 0)
            return;

        string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title");
        string description;
        if (m_isRequest)
        {
            description = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.reqeustheart"), TMonoSingleton<SPASSNSManager>.Instance.MyName);
            // Request mode ends here: the callback is empty, so checks and row states stay as they
            // are.
            TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(description, uList, title, () => { });
        }
        #endregion
        #region Send Heart
        else
        {
            description = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.sendheart"), TMonoSingleton<SPASSNSManager>.Instance.MyName);
            // The server is told only after the SNS request completes, and the rows change only
            // after SendPlatformLife completes. The closures hold the local lists built above, so
            // selections made in the meantime don't change what gets marked.
            TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(description, uList, title, () =>
            {
                TMonoSingleton<BPNetworkManager>.Instance.SendPlatformLife(fUIDList, () =>
                {
                    for (int i = 0; i < sendHeartList.Count; ++i)
                    {
                        // Marked rows can no longer be checked or picked by select-all;
                        // UpdateCurrentMoved redraws the rows on screen.
                        sendHeartList[i].IsSendAble = false;
                        sendHeartList[i].IsToogleOn = false;
                    }
                    m_sendScrollHeartList.UpdateCurrentMoved();
                });
            });
        }
        #endregion

    }
}
