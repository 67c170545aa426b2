/*
 * Shows an event banner popup. SetPopupData stores the banner data and a callback, then downloads
 * an asset bundle for the current platform and language from the first path. If that takes over
 * five seconds or fails, it falls back to the second path, and it shows the loaded texture. Close
 * stops any download, calls the callback with the data when the toggle is on, and hands off to
 * ClosePopUp. Tapping the banner either asks for an app update or jumps to the screen named by the
 * banner's shortcut.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using PelbeLor.Library;
using BPClient.Logic;
using BPCore.Logic;

public class UIEventPopup : UIPopupBase
{
    private Animator m_animator;
    /// <summary>
    /// Called from Close with m_data, and only when the toggle is on.
    /// </summary>
    private Action<EventPopupData> m_setDelayFunc;
    private EventPopupData m_data;
    /// <summary>
    /// The request in progress, kept so Close can dispose one that its stopped coroutine never
    /// reached.
    /// </summary>
    private WWW m_www;
    [SerializeField]
    private RawImage m_contentImage;
    [SerializeField]
    private Toggle m_toggle;

    public override void Initialize()
    {
        m_animator = GetComponent<Animator>();
    }

    public override void Dispose()
    {
    }

    public override UIType GetUIType()
    {
        return UIType.kEventPopup;
    }

    /// <summary>
    /// m_data must be set before the coroutine starts, because GetResourceName reads it rather than
    /// the argument. Coroutines are started by name so Close can stop them with StopCoroutine using
    /// the same name.
    /// </summary>
    public void SetPopupData(EventPopupData data, Action<EventPopupData> setDelayFunc)
    {
        m_data = data;
        m_setDelayFunc = setDelayFunc;
        StartCoroutine("downloadBanner", data);
    }

    private IEnumerator downloadBanner(EventPopupData eData)
    {

        var resource = GetResourceName();
        // Builds base path, platform folder and lowercased resource name: a base of "base/" and a
        // resource of "Event" give "base/Android/event" on any platform but iPhone.
        string fullPath = string.Format("{0}{1}/{2}", eData.path, Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android", resource);

        var time = 0f;

        var www = m_www = WWW.LoadFromCacheOrDownload(fullPath, 0);

        // Gives up after more than 5 s of frame time and leaves isDone false, which sends the next
        // check to the second path.
        while (!www.isDone)
        {
            time += Time.deltaTime;
            if (time > 5f)
            {
                break;
            }

            yield return null;
        }

        if (www == null || !www.isDone || !string.IsNullOrEmpty(www.error))
        {
            StartCoroutine("downloadBanner2", eData);
        }
        else
        {
            m_contentImage.texture = www.assetBundle.LoadAsset<Texture>(resource);
            m_contentImage.enabled = true;
            // Unload(false) frees the bundle but keeps the texture already loaded from it.
            www.assetBundle.Unload(false);
        }

        // Runs on both branches, so the first request is disposed even when the second path is
        // tried.
        www.Dispose();
    }

    private IEnumerator downloadBanner2(EventPopupData eData)
    {
        var resource = GetResourceName();

        string fullPath = string.Format("{0}{1}/{2}", eData.path2, Application.platform == RuntimePlatform.IPhonePlayer ? "iOS" : "Android", resource);

        var www = m_www = WWW.LoadFromCacheOrDownload(fullPath, 0);

        // The second path has no time limit, and on error the image simply stays hidden.
        while (!www.isDone)
        {
            yield return null;
        }

        if (string.IsNullOrEmpty(www.error))
        {
            m_contentImage.texture = www.assetBundle.LoadAsset<Texture>(resource);
            m_contentImage.enabled = true;
            www.assetBundle.Unload(false);
        }

        www.Dispose();
    }

    public override void Open()
    {
        // Clears the previous banner and hides the image until a download fills it. raycastTarget
        // is turned back on because a tap turns it off.
        m_contentImage.texture = null;
        m_toggle.isOn = false;
        m_contentImage.enabled = false;
        m_contentImage.raycastTarget = true;
        base.Open();

        OpenAnimationPopup(m_animator, m_kPlayPopupHashID);
    }

    public override void Close()
    {
        StopCoroutine("downloadBanner");
        StopCoroutine("downloadBanner2");
        // A download stopped here never reaches its own Dispose.
        if (m_www != null)
        {
            m_www.Dispose();
            m_www = null;
        }

        if (m_toggle.isOn && m_setDelayFunc != null)
        {
            m_setDelayFunc(m_data);
        }

        ClosePopUp(m_animator, false);
    }

    /// <summary>
    /// Turning off raycastTarget lets the banner take only one tap until the popup is opened again.
    /// </summary>
    public void OnClickContentImage()
    {
        m_contentImage.raycastTarget = false;

        // A version of 0 skips the check. Otherwise the last dot-separated part of the client
        // version is compared: "1.2.34" gives 34, and a banner version of 40 shows the update
        // prompt, whose button opens the store page.
        if (m_data.version != 0)
        {
            string[] clientVersion = ApplicationMain.ClientVersion.Split('.');

            if (int.Parse(clientVersion[clientVersion.Length - 1]) < m_data.version)
            {
                UIMessagePopUp uiMessagePopUp = TMonoSingleton<UIManager>.Instance.Open<UIMessagePopUp>(UIType.kMessagePopUp);
                uiMessagePopUp.SetMassegePopUp(BPMessageType.kOk, TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("common.stage.bonus.notice"),
                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("error.message.update.02"),
                  TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.GetString("error.message.update.button"), "Cancel", "No", false,
                  () =>
                  {
                      Application.OpenURL(TMonoSingleton<UIManager>.Instance.StoreURL);
                  }, null, null, MessageXButtonType.kOk, false, () => { });

                return;
            }
        }

        // Each shortcut stops further notice popups and closes this one before moving on. An
        // invalid shortcut returns at once, and so does the event map case, so neither plays the
        // button sound at the end.
        switch (m_data.shortcut)
        {
            case (int)ShortCutType.kInvaild:
                return;
            case (int)ShortCutType.kCharacter:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kCharacter);
                break;
            case (int)ShortCutType.kDailyRewardPopup:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                UIDailyReward dailyReward = TMonoSingleton<UIManager>.Instance.GetUI<UIDailyReward>(UIType.kDailyReward);
                dailyReward.InitRoulette();
                break;
            case (int)ShortCutType.kDecoScene:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kUserHome);
                break;
            case (int)ShortCutType.kEventMap:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                ClientDataManager.Instance.IsMaxEventStageCleared = false;
                TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kEventStage);
                return;
            case (int)ShortCutType.kGachaPopup:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                TMonoSingleton<UIManager>.Instance.Open(UIType.kGachaPopup);
                break;
            case (int)ShortCutType.kShop:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                TMonoSingleton<UIManager>.Instance.Open(UIType.kShopPopup);
                break;
            case (int)ShortCutType.kUnitGacha:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                TMonoSingleton<UIManager>.Instance.Open(UIType.kCharacterGachaPopup);
                break;
            case (int)ShortCutType.kWeekend:
                TMonoSingleton<EventPopupManager>.Instance.SeStopNoticePopup();
                Close();
                UIMainState uiState = TMonoSingleton<UIManager>.Instance.GetUI<UIMainState>(UIType.kMainState);
                if (uiState != null)
                {
                    uiState.OnClickWeekendButton();
                }
                break;
        }

		TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched, true);
    }

    public void OnClickCancel()
    {
        Close();
    }

    /// <summary>
    /// Korean and Japanese use their own resource names, and every other language uses the default
    /// one; all are lowercased.
    /// </summary>
    private string GetResourceName()
    {
        switch (TMonoSingleton<LogicDataManager>.Instance.StringBagStorage.CurrentLanguage)
        {
            case SupportLanguage.kKorean:
                return m_data.resource_kr.ToLower();
            case SupportLanguage.kJapanese:
                return m_data.resource_jp.ToLower();
            default:
                return m_data.resource.ToLower();
        }
    }
}
