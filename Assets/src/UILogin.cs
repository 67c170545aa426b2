/*
 * Runs the login screen. Open hides the loading indicator, shows the terms panel until the
 * TermAgree preference is set, and offers Facebook login and account recovery only while
 * SPASSNSManager is not logged in. The plain login button first settles any stored purchase
 * validation request, then goes to the main scene or, for a new player, straight into stage 1.
 * Facebook login joins the network, hides both login buttons, resets missions and achievements and
 * runs the login check again in a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PelbeLor.Library;

public class UILogin : UIBase
{
    [SerializeField]
    private GameObject m_buttonLogin;

    [SerializeField]
    private GameObject m_buttonFBLogin;

    [SerializeField]
    private GameObject m_buttonRecoverAccount;

    [SerializeField]
    private RecoverAccountPanel m_recoverAccountPanel;

    [SerializeField]
    private TermPanel m_termPanel;

    [SerializeField]
    private GameObject m_loadingTextImageGo;

    /// <summary>
    /// PlayerPrefs key that is set to 1 once the first stage has been entered, so the tutorial
    /// start happens only once.
    /// </summary>
    private const string m_kFirstLoginFlag = "FirstLoginFlag";
    private const int m_kStartTutorialFirstStageNum = 1;

    [SerializeField]
    private Transform m_bottomTransform;

    [SerializeField]
    private Transform m_topTransform;

    [SerializeField]
    private Transform m_recoverAccountButtonTransform;

    [SerializeField]
    private TMPro.TextMeshProUGUI m_textVersion;

    public override void Close()
    {
    }

    public override void Dispose()
    {
    }
    
    void Start()
    {
        // Screen height divided by width. Example: 1125 by 2436 gives about 2.165, which is above
        // 1.78, so the reference resolution becomes 750 by about 1624; 1080 by 1920 gives about
        // 1.778 and leaves the resolution as it was set.
        float expansionRatio = (float)Screen.height / (float)Screen.width;
        m_textVersion.text = string.Format("v{0}", ApplicationMain.ClientVersion);

        if (expansionRatio > 1.78f)
        {
            //1.778 is 16:9
            CanvasScaler cs = transform.parent.GetComponent<CanvasScaler>();
            // The width stays 750 while the reference height follows the screen's ratio.
            cs.referenceResolution = new Vector2(750, 750 * expansionRatio);
        }
    }

    public override UIType GetUIType()
    {
        return UIType.kLoginBase;
    }

    public override void Initialize()
    {
        // The top, bottom and recover button transforms go through UIManager's iPhone X check; the
        // flag is true only for the top one.
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_topTransform, true);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_bottomTransform, false);
        TMonoSingleton<UIManager>.Instance.CheckIphoneXTransform(m_recoverAccountButtonTransform, false);
    }

    public override void Open()
    {
        TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
        TMonoSingleton<UIManager>.Instance.TouchEnable();
        m_loadingTextImageGo.SetActive(false);

        // A value of 0 means the terms are not yet agreed; a missing key also yields 0, so a first
        // launch shows the terms panel.
        if (PlayerPrefs.GetInt("TermAgree", 0) == 0)
        {
            m_termPanel.Initialize();
            m_termPanel.gameObject.SetActive(true);
        }
        else
        {
            m_termPanel.gameObject.SetActive(false);
        }
        m_buttonLogin.SetActive(true);
        m_buttonFBLogin.SetActive(!TMonoSingleton<SPASSNSManager>.Instance.IsLogin);
        m_recoverAccountPanel.gameObject.SetActive(false);

        if (!TMonoSingleton<SPASSNSManager>.Instance.IsLogin)
        {
            m_buttonRecoverAccount.SetActive(true);
        }
        else
        {
            m_buttonRecoverAccount.SetActive(false);
        }
    }

    public void OnClickLogin()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);

        // Any pending purchase validation is settled before leaving the login screen;
        // moveMainScene runs once that is done.
        checkIAPValidationRequestData(moveMainScene);
    }

    private void checkIAPValidationRequestData(System.Action taskDone)
    {
        string clientUserUid = ClientDataManager.Instance.UserUID;
        BPProtocol.IAPValidationRequest validationRequestData = TMonoSingleton<IAPManager>.Instance.GetValidationRequestMessage(clientUserUid);

        // With no stored request, login continues at once without a server call.
        if (validationRequestData == null)
        {
            if (taskDone != null)
                taskDone();
            return;
        }

        TMonoSingleton<IAPManager>.Instance.RequestIAPValidation(validationRequestData,
            (error, result) =>
            {
                // The stored request is cleared on success or on any of the listed key errors; on
                // any other error it is kept, so the next login sends it again. In every case the
                // login continues.
                if (string.IsNullOrEmpty(error))
                {
                    TMonoSingleton<IAPManager>.Instance.ClearValidationRequestMessage(clientUserUid);
                }
                else if (error == BPProtocol.RequestErrorType.iap_key_is_not_present.ToString()
                    || error == BPProtocol.RequestErrorType.iap_key_is_in_state_consumed.ToString()
                    || error == BPProtocol.RequestErrorType.iap_key_is_not_unclean_state.ToString()
                    || error == BPProtocol.RequestErrorType.iap_key_is_in_state_invalidated.ToString()
                    || error == BPProtocol.RequestErrorType.iap_key_is_in_state_validated.ToString()
                    || error == BPProtocol.RequestErrorType.iap_key_is_not_user_uid.ToString()
                    || error == BPProtocol.RequestErrorType.iap_key_is_not_match.ToString())
                {
                    TMonoSingleton<IAPManager>.Instance.ClearValidationRequestMessage(clientUserUid);
                }

                if (taskDone != null)
                    taskDone();
            }
            );
    }

    private void moveMainScene()
    {
        // The tutorial start needs both no cleared stage and the flag unset; a player who has
        // already cleared a stage goes to the main scene even when the flag is unset.
        if (ClientDataManager.Instance.LastClearedStage == 0 && PlayerPrefs.GetInt(m_kFirstLoginFlag, 0) == 0)
        {
            changeStageEnterGameScene(m_kStartTutorialFirstStageNum);
        }
        else
        {
            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kMain, null, false, SceneTransitionAnimationType.kFadeInOut);
        }
    }

    public void OnClickFaceBookLogin()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);
        TMonoSingleton<UIManager>.Instance.OnLoadingActive(true);
        TMonoSingleton<BPNetworkManager>.Instance.FacebookJoinNework(() =>
            {
                m_buttonLogin.SetActive(false);
                m_buttonFBLogin.SetActive(false);
                // The loading indicator turned on above stays visible through the coroutine, until
                // LoginCheck finishes.
                StartCoroutine(fbReloadLogin());
            },
            (resultType, resultMessage) =>
            {
                // On failure an error message opens, and the login buttons stay visible.
                TMonoSingleton<UIManager>.Instance.OpenErrorMessage(resultType, resultMessage);
            });
    }

    private IEnumerator fbReloadLogin()
    {
        // Each manager instance is checked for null before use; when one exists, its progress is
        // reset before logging in again.
        if (TMonoSingleton<MissionManager>.Instance != null)
            TMonoSingleton<MissionManager>.Instance.ResetAll();
        if (TMonoSingleton<AchievementManager>.Instance != null)
            TMonoSingleton<AchievementManager>.Instance.ResetAll();

        // IsLoggedIn is cleared before the network is initialised again and LoginCheck is awaited;
        // the loading indicator goes off only after LoginCheck finishes.
        TMonoSingleton<BPNetworkManager>.Instance.IsLoggedIn = false;
        TMonoSingleton<BPNetworkManager>.Instance.initNetwork();
        yield return StartCoroutine(TMonoSingleton<LoginManager>.Instance.LoginCheck());
        TMonoSingleton<UIManager>.Instance.OnLoadingActive(false);
    }

    private void changeStageEnterGameScene(int stageNum)
    {
        // No boost items are used for the first stage.
        System.Collections.Generic.List<BPProtocol.ItemInfo> boostItemList = new System.Collections.Generic.List<BPProtocol.ItemInfo>();

        TMonoSingleton<StageManager>.Instance.SetCurrentStageNum(BPProtocol.PlayType.Normal, stageNum);
        TMonoSingleton<BPNetworkManager>.Instance.SendStageEnter(TMonoSingleton<StageManager>.Instance.CurrentStageNum, TMonoSingleton<StageManager>.Instance.CurrentStageType, boostItemList, () =>
        {
            // Runs only after the server accepts the stage entry: the first-login flag is stored,
            // the three start items are switched off and the game scene loads. If entry fails, the
            // flag stays 0 and the next login tries the tutorial start again.
            TMonoSingleton<LoginManager>.Instance.isFirstLogin = true;
            PlayerPrefs.SetInt(m_kFirstLoginFlag, 1);
            TMonoSingleton<GameManager>.Instance.m_useStartItemMissile = false;
            TMonoSingleton<GameManager>.Instance.m_useStartItemBomb = false;
            TMonoSingleton<GameManager>.Instance.m_useStartItemColorCube = false;
            TMonoSingleton<SceneManager>.Instance.ChangeScene(SceneType.kGame, null, false, SceneTransitionAnimationType.kFadeInOut);
        }, (resultMessage, errorType) =>
        {
            // Any error other than server maintenance opens an error message whose callback
            // retries the same stage; on maintenance, nothing more happens here.
            if (!errorType.Equals(BPProtocol.RequestErrorType.server_maintenance.ToString()))
            {
                TMonoSingleton<UIManager>.Instance.OpenErrorMessage(resultMessage, errorType, string.Empty, () =>
                {
                    changeStageEnterGameScene(stageNum);
                });
            }
        }, false);
    }

    public void Achievements()
    {
        // Unity's Social API shows the platform's achievements screen.
        Social.ShowAchievementsUI();
    }

    public void Leaderboards()
    {
        Social.ShowLeaderboardUI();
    }

    public void OnClickRecoverAccount()
    {
        TMonoSingleton<SoundManager>.Instance.PlayFX(SoundType.UIButtonTouched);

        m_recoverAccountPanel.Open();
    }

    public override bool OnBackPressed()
    {
        // The back press closes the recover panel first if it is open and reports the press as
        // handled; otherwise the base class decides.
        if (m_recoverAccountPanel.gameObject.activeSelf)
        {
            m_recoverAccountPanel.Close();
            return true;
        }
        return base.OnBackPressed();
    }

    public void UpdateVersionText(string assetBundleVersion)
    {
        // Appends to whatever the label already holds. Example: "v1.4" with bundle version 12
        // becomes "v1.4.12", and a second call appends again.
        m_textVersion.text = string.Format("{0}.{1}", m_textVersion.text, assetBundleVersion);
    }

}
