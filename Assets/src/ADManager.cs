/*
 * Loads and shows Google AdMob rewarded video ads through a singleton, and runs the caller's
 * reward callback only once the ad has both rewarded and closed while the app is in the
 * foreground. Start initializes the SDK, subscribes the ad event handlers and requests the first
 * ad. ShowRewardBasedVideoAd stores the callback and shows the ad, or shows a toast when no ad is
 * loaded. The rewarded handler, the closed handler and OnApplicationPause each update a flag and
 * call StartRewardAction, which runs the callback when the last condition becomes true. A new ad
 * is requested whenever one closes or a readiness check finds none loaded.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;
using PelbeLor.Library;

public class ADManager : TMonoSingleton<ADManager>
{
    #region ADMOB
    private const string AdMobAppID = "ca-app-pub-0000000000000000~0000000000";

    private const string AdMobUnitID_RewardVideo = "ca-app-pub-0000000000000000/0000000000";
    #endregion
    /// <summary>
    /// Callback for the ad now showing; ShowRewardBasedVideoAd sets it, and StartRewardAction runs
    /// it at most once and then clears it.
    /// </summary>
    System.Action m_rewardActionOnSuccess;


    bool m_IsAdRemoved;
    public bool IsAdRemoved
    {
        get
        {
            return m_IsAdRemoved;
        }

        set
        {
            m_IsAdRemoved = value;
        }
    }

    public bool IsAlreadyShowAD;
    public int PlayADCount ;
    DateTime m_adShownTime;

    const int m_kNoAdLevel = 15;

    public override void Destroy()
    {
    }

    public override void Initialize()
    {
    }

    #region GoogleMobileAd

    private bool IsInitialized;
    private RewardBasedVideoAd rewardBasedVideo;

    void Start()
    {
        // On iOS this asks the SDK to pause the app while an ad is up, and that pause reaches
        // OnApplicationPause below.
        MobileAds.SetiOSAppPauseOnBackground(true);

        // Initialize the Google Mobile Ads SDK.
        MobileAds.Initialize(AdMobAppID);
        ManualInitialize();

        m_adShownTime = DateTime.UtcNow;
    }

    private  AdRequest MakeAdRequest()
    {
        // Create an empty ad request.
        return new AdRequest.Builder().Build();
    }

    //GlobalGameStateManager에서 initialize가 먼저 일어나기 때문에 사용
    public void ManualInitialize()
    {
        InitRewardVideoAd();
    }

    private void InitRewardVideoAd()
    {
        // RewardBasedVideoAd.Instance is one shared object, so the handlers added below receive
        // the events for every rewarded ad this class shows.
        rewardBasedVideo = RewardBasedVideoAd.Instance;

        // Called when an ad request has successfully loaded.
        rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
        // Called when an ad request failed to load.
        rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;
        // Called when an ad is shown.
        rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;
        // Called when the ad starts to play.
        rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;
        // Called when the user should be rewarded for watching a video.
        rewardBasedVideo.OnAdRewarded += SCBRewardBasedVideoRewarded;
        // Called when the ad is closed.
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        // Called when the ad click caused the user to leave the application.
        rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

        // Load a video ad.
        rewardBasedVideo.LoadAd(MakeAdRequest(), AdMobUnitID_RewardVideo);

        // Set only after the first load request, so ShowRewardBasedVideoAd does nothing if it is
        // called before Start has run.
        IsInitialized = true;
    }

    private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs e)
    {
    }

    private int m_showAbleADCount = 3;

    private bool m_isRewardBasedVideoClosed;
    private bool m_isRewardBasedVideoRewarded;
    private void HandleRewardBasedVideoClosed(object sender, EventArgs e)
    {
        // The next ad is requested as soon as this one closes, so that a later show can find it
        // loaded.
        rewardBasedVideo.LoadAd(this.MakeAdRequest(), AdMobUnitID_RewardVideo);

        m_isRewardBasedVideoClosed = true;
        StartRewardAction();
    }

    private void SCBRewardBasedVideoRewarded(object sender, Reward reward)
    {
        m_isRewardBasedVideoRewarded = true;
        StartRewardAction();
    }

    private void HandleRewardBasedVideoStarted(object sender, EventArgs e)
    {
        
    }

    private void HandleRewardBasedVideoOpened(object sender, EventArgs e)
    {
        
    }

    private void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {
    }

    private void HandleRewardBasedVideoLoaded(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Returns whether an ad is ready. When none is, it starts a new load and still returns false,
    /// so a later call can succeed once that load finishes.
    /// </summary>
    public bool CanShowRewardBasedVideoAd()
    {
        bool isLoaded = rewardBasedVideo.IsLoaded();
        if (!isLoaded)
        {
            rewardBasedVideo.LoadAd(this.MakeAdRequest(), AdMobUnitID_RewardVideo);
        }
        return isLoaded;
    }
    
    public void ShowRewardBasedVideoAd(string placementName, Action onSuccess)
    {
        if (!IsInitialized)
        {
            return;
        }

        // Both flags are cleared before showing, so flags left over from an earlier ad that closed
        // without a reward can't release this ad's callback.
        m_isRewardBasedVideoClosed = false;
        m_isRewardBasedVideoRewarded = false;

        bool isLoaded = CanShowRewardBasedVideoAd();

        if (!isLoaded)
        {
            // The toast text is looked up by key in the string bag, so LogicDataManager and
            // UIManager must already exist.
            UIManager.Instance.ShowToastMessage(LogicDataManager.Instance.StringBagStorage.GetString("error.message.adnotready"));
        }
        else
        {
            m_isRewardBasedVideoRewarded = false;
            m_rewardActionOnSuccess = onSuccess;
            rewardBasedVideo.Show();
        }
    }

    /// <summary>
    /// Runs the callback only when the ad was rewarded, has closed and the app is in the
    /// foreground. All three events call this method, so whichever comes last triggers it. For
    /// example, if the reward arrives and the ad then closes while the app is paused, the resume
    /// completes it.
    /// </summary>
    private void StartRewardAction()
    {
        if (!m_isRewardBasedVideoRewarded)
        {
            return;
        }
        else if (!m_isForeground)
        {
            return;
        }
        else if (!m_isRewardBasedVideoClosed)
        {
            return;
        }

        if (m_rewardActionOnSuccess != null)
        {
            m_rewardActionOnSuccess();
            m_rewardActionOnSuccess = null;
        }

        // Clearing the flags afterwards keeps a later close or resume from running the callback
        // again.
        m_isRewardBasedVideoRewarded = false;
        m_isRewardBasedVideoClosed = false;
    }

    private bool m_isForeground = true;

    /// <summary>
    /// Unity calls this on pause and on resume. Resuming retries the reward in case the reward and
    /// close events came while the app was in the background.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        m_isForeground = !pauseStatus;
        StartRewardAction();
    }
    #endregion
}
