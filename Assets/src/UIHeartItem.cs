/*
 * Draws one friend row in the heart scroll list and handles taps on it. PooledScrollRectElement
 * hands each row a UIHeartData through Setup, and because rows are reused while scrolling,
 * m_currentData switches to whichever friend the row shows now. The toggle writes its state back
 * into that data, where UIHeart's select-all and OK read it, and the row's own buttons send a
 * request or a heart to that one friend.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;

public class UIHeartItem : PooledScrollRectElement<UIHeartData>
{
    [SerializeField]
    private RawImage m_userImage;

    [SerializeField]
    private Text m_textUserName;

    [SerializeField]
    private GameObject m_reqeustButtons;

    [SerializeField]
    private GameObject m_sendButtons;

    [SerializeField]
    private GameObject m_reqeustDisableButton;

    [SerializeField]
    private GameObject m_sendDisableButton;

    [SerializeField]
    private Toggle m_heartToggle;
    public Toggle HeartToggle { get { return m_heartToggle; } }

    private UIHeartData m_currentData;


    public override void Setup(int placement, List<UIHeartData> allData)
    {
        bool disableBool = true;
        // An out-of-range placement leaves the row showing whatever it showed before.
        if (placement < 0 || placement >= allData.Count)
        {
            return;
        }
        m_currentData = allData[placement];
        m_textUserName.text = ClientDataManager.Instance.GetFriendName(m_currentData.FriendInfo, m_currentData.isInviteFriend);
        m_userImage.texture = ClientDataManager.Instance.GetFriendTexture(m_currentData.FriendInfo, m_currentData.isInviteFriend);
        m_heartToggle.isOn = allData[placement].IsToogleOn;
        // Reset first because a pooled row may still be locked from the friend it showed earlier.
        m_heartToggle.interactable = true;


        // Only send rows for regular friends read their send state again here, so a heart sent
        // from elsewhere shows up when the row is drawn. Since disableBool is true, the toggle can
        // be used exactly when IsSendAble is true.
        if (!m_currentData.IsRequest && !m_currentData.isInviteFriend)
        {
            allData[placement].UpdateSendAbleData();
            m_sendDisableButton.SetActive(!allData[placement].IsSendAble);
            m_heartToggle.interactable = (disableBool == allData[placement].IsSendAble); // 스크롤바이기에 
        }
        m_sendButtons.SetActive(!m_currentData.IsRequest);
        m_reqeustButtons.SetActive(m_currentData.IsRequest);
        // This applies in both modes; the disabled overlay appears once isReqeustAble is false.
        m_reqeustDisableButton.SetActive(!m_currentData.isReqeustAble);


    }

    public void OnChangeToggle(bool isOn)
    {
        // Written back into the shared UIHeartData so that UIHeart's select-all and OK see the
        // change.
        m_currentData.IsToogleOn = isOn;
    }
    public void SetToggle(bool isOn)
    {
        m_heartToggle.isOn = isOn;
    }

    public void OnClickRequestHeart()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        List<string> uList = new List<string>();
        uList.Add(m_currentData.FriendInfo.PlatformUID);

        string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title");
        string description = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.reqeustheart"), TMonoSingleton<SPASSNSManager>.Instance.MyName);
        TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(description, uList, title, () =>
        {
            // After the SNS request completes, the row's data is marked as already requested and
            // the overlay is shown; UIHeart.SetInfo(true) makes friend-tab rows requestable again.
            m_currentData.isReqeustAble = false;
            m_reqeustDisableButton.SetActive(true);
        });
    }

    public void OnClickSendHeart()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        List<string> uList = new List<string>();
        var _fUIDList = new List<string>();
        uList.Add(m_currentData.FriendInfo.PlatformUID);
        _fUIDList.Add(m_currentData.FriendInfo.UID);
        // The row may be reused for another friend before the reply comes.
        UIHeartData sentData = m_currentData;

        string title = TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.game.title");
        string description = string.Format(TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.facebook.sendheart"), TMonoSingleton<SPASSNSManager>.Instance.MyName);
        TMonoSingleton<SPASSNSManager>.Instance.AppReqeust(description, uList, title, () =>
        {
            TMonoSingleton<BPNetworkManager>.Instance.SendPlatformLife(_fUIDList, () =>
            {
                // The data flags change even if the row has been reused, so the next Setup for
                // that friend shows it as sent; the widgets change only when this row still shows
                // the same friend.
                sentData.IsSendAble = false;
                sentData.IsToogleOn = false;
                if (m_currentData == sentData)
                {
                    m_heartToggle.isOn = false;
                    m_heartToggle.interactable = false;
                    m_sendDisableButton.SetActive(true);
                }
            });
        });
    }
}
