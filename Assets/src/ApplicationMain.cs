/*
 * Boots the game from the first scene. Its Start coroutine sets the platform, starts the analytics
 * and tween libraries, and creates the manager singletons in a fixed order. It then asks native
 * code for the referrer and country codes, reads the client version, creates the ad manager, plays
 * the logo fades and finally changes to the login scene. Awake subscribes to the native events
 * before Start asks for the values, and OnDestroy removes the same handlers. Country codes arrive
 * through callbacks that keep the best source by priority (Network, then Sim, then Device) in
 * public static fields that other code reads.
 */
using BPProtocol;
using DG.Tweening;
using PelbeLor.Library;
using PelbeLor.Native;
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class ApplicationMain : MonoBehaviour
{
	/// <summary>
	/// The declared order is the priority: a lower value means a better source, and the setters
	/// compare with &gt;= against the source already recorded.
	/// </summary>
	private enum CountryCodeType : int
	{
		Network,
		Sim,
		Device,
		Nothing
	}

	public static string ClientVersion = null;
    public static string CountryCode = null;

    public Image[] m_logos;
    public bool ResetUserData;

    /// <summary>
    /// Stays kUnknown until Start runs.
    /// </summary>
    public static DevicePlatformType Platform = DevicePlatformType.kUnknown;

    public static string Referrer = null;

	public float	m_logoFadeInTime	= 1.0f; 	/// 로고의 Fade In 시간
	public float	m_logoShowTime		= 1.0f;		/// 로고 보여지는데 유지되는 시간
	public float	m_logoFadeOutTime	= 1.0f;		/// 로고의 Fade Out 시간

	private CountryCodeType m_countryCodeType = CountryCodeType.Nothing;

    /// <summary>
    /// 게임 초기화
    /// 데이터를 읽어들이고 게임에 필요한 각종 매니저들을 로딩한다.
    /// </summary>
    /// <returns></returns>
    private IEnumerator Start()
    {

        // Every platform other than iPhone, the editor included, is recorded as Android.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Platform = DevicePlatformType.kiOS;
        }
        else
        {
            Platform = DevicePlatformType.kAndroid;
        }

        Input.multiTouchEnabled = false;

        // Initialize AppsFlyer
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setIsDebug(true);
        AppsFlyer.setAppID("YOUR_APPSFLYER_APP_ID");
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY", "AppsFlyerTrackerCallbacks");

        Input.multiTouchEnabled = false;

        //DOTween 초기화
        DOTween.Init(true, true, LogBehaviour.Default)
          .SetCapacity(200, 1);

        //Localization 초기화
        LocalizationManager.Instance.Create();

        // QualityManager 초기화 
        QualityManager.Instance.Create();
        QualityManager.Instance.ApplyFramerate(Quality.Default);

        // ResourceManager 초기화
        ResourceManager.Instance.Create();

        // UserManager 초기화
        UserManager.Instance.Create();
        if (this.ResetUserData)
        {
            // Runs right after UserManager is created, before any later manager is created.
            UserManager.Instance.ResetUserData();
        }

        // LogicDataManager 초기화
        LogicDataManager.Instance.Create();

        // UpdateManager 초기화
        UpdateManager.Instance.Create();

        // SystemManager 초기화
        SystemManager.Instance.Create();

        // SceneManager 초기화
        SceneManager.Instance.Create();

        // ScreenManager 초기화
        ScreenManager.Instance.Create();


        // SoundManager 초기화
        SoundManager.Instance.Create();

        // UIManager 초기화
        UIManager.Instance.Create();

        // SetCountryCode only issues the native requests and waits one frame, so codes that native
        // code delivers later may still be unset when the following steps run.
        yield return StartCoroutine(SetCountryCode());


        // Read Version
        {
            yield return StartCoroutine(ReadClientVersion());

            // If the version file could not be read, ClientVersion is still null when it is sent.
            OneSignal.SendTag("client_version", ClientVersion);
        }
        // Created after UIManager and LogicDataManager, which ADManager uses for its "ad not
        // ready" toast.
        ADManager.Instance.Create();

        // 로고 이미지가 존재하지 않으면 그냥 패스한다.
        if (m_logos == null || m_logos.Length == 0)
        {
            // With no logos, the scene change still waits a fixed two seconds.
            yield return Yielders.WaitForSeconds(2);
        }
        else
        {
            // 로고 이미지를 가져온다.
			for (int i = 0; i < m_logos.Length; ++i)
			{
				if (m_logos[i] != null)
				{
					// Every logo is made transparent first, so later logos stay hidden while
					// earlier ones fade.
					m_logos[i].color = new Color(1f, 1f, 1f, 0f);
				}
			}

			for (int i = 0; i < m_logos.Length; ++i)
			{
				if (m_logos[i] != null)
				{
					// Each fade runs to completion before the next logo starts, so the logos play
					// one after another.
					yield return StartCoroutine(FadeAction(m_logoFadeInTime, m_logoShowTime, m_logoFadeOutTime, m_logos[i]));
				}
			}
        }

        // Scene 전환을 한다.
        SceneManager.Instance.ChangeScene(SceneType.kLogin);
    }

    private void Awake()
    {
        // Awake runs before Start, so these handlers are in place before SetCountryCode makes its
        // requests.
        SpasNative.Init();
        SpasNative.Instance.OnRefferrerEvent += setReferrer;
        SpasNative.Instance.OnNetworkContryIsoEvent += setNetworkCountryIso;
        SpasNative.Instance.OnSimCountryIsoEvent += setSimCountryIsoEvent;
        SpasNative.Instance.OnDeviceCountryIsoEvent += setDeviceCountryIsoEvent;
    }

    private void OnDestroy()
    {
        SpasNative.Instance.OnRefferrerEvent -= setReferrer;
        SpasNative.Instance.OnNetworkContryIsoEvent -= setNetworkCountryIso;
        SpasNative.Instance.OnSimCountryIsoEvent -= setSimCountryIsoEvent;
        SpasNative.Instance.OnDeviceCountryIsoEvent -= setDeviceCountryIsoEvent;
    }

    private IEnumerator SetCountryCode()
    {
        // OS레벨에서 체크업을 할 때는 비동기 호출 후 콜백 혹은 Refferrer 사용
        // OS레벨에서 체크업을 하지 않을 경우 아래의 코드 사용
        SpasNative.Instance.GetReferrer();
        SpasNative.Instance.GetNetworkContryIso();
        SpasNative.Instance.GetSimCountryIso();
        SpasNative.Instance.GetDeviceCountryIso();
        yield return null;
    }

    /// <summary>
    /// A network code always replaces the current one, since Network has the highest priority.
    /// </summary>
    private void setNetworkCountryIso(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return;
        }

        CountryCode = code.ToUpper();
        m_countryCodeType = CountryCodeType.Network;
    }

    private void setSimCountryIsoEvent(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return;
        }

        // 더 높은 우선 순위 CountryCodeType가 있다면 변경하지 않는다.
        if (m_countryCodeType >= CountryCodeType.Sim)
        {
            CountryCode = code.ToUpper();
            m_countryCodeType = CountryCodeType.Sim;
        }
    }

    private void setDeviceCountryIsoEvent(string code)
    {
        if (string.IsNullOrEmpty(code))
        {
            return;
        }

        // 더 높은 우선 순위 CountryCodeType가 있다면 변경하지 않는다.
        if (m_countryCodeType >= CountryCodeType.Nothing)
        {
            CountryCode = code.ToUpper();
            m_countryCodeType = CountryCodeType.Device;
        }
    }

    private void setReferrer(string referrer)
    {
        // Empty referrers are ignored; the last non-empty one wins.
        if (string.IsNullOrEmpty(referrer))
        {
            return;
        }

        Referrer = referrer;
    }

    private IEnumerator ReadClientVersion()
    {
        string filePath;
        if (Application.platform == RuntimePlatform.Android)
        {
            filePath = "jar:file://" + Application.dataPath + "!/assets/Version.txt";
        }
        else
        {
            filePath = "file://" + Path.Combine(Application.streamingAssetsPath, "Version.txt");
        }

        WWW localFile = new WWW(filePath);
        yield return localFile;

        // On error, ClientVersion keeps its previous value, which is null at startup.
        if (string.IsNullOrEmpty(localFile.error))
        {
            ClientVersion = localFile.text;
        }
        localFile.Dispose();
    }

	/// <summary>
	/// 로고를 Fade In Out 시킨다.
	/// </summary>
	/// <returns>The action.</returns>
	/// <param name="fadeInTime">Fade in time.</param>
	/// <param name="showTime">Show time.</param>
	/// <param name="fadeOutTime">Fade out time.</param>
	private IEnumerator FadeAction(float fadeInTime, float showTime, float fadeOutTime, Image logo)
	{
		// A zero time would divide by zero in the step below, so it becomes one second.
		if (Mathf.Approximately (fadeInTime, 0.0f))
		{
			fadeInTime = 1.0f;
		}

		if (Mathf.Approximately (fadeOutTime, 0.0f))
		{
			fadeOutTime = 1.0f;
		}

		float alpha = 0.0f;

		while (alpha < 1.0f)
		{
			// Alpha rises by deltaTime/fadeInTime each frame. For example, with fadeInTime 1 at 60
			// fps it grows by about 0.0167 per frame and reaches 1 after about 60 frames.
			alpha += 1f / fadeInTime * Time.deltaTime;
			logo.color = new Color (logo.color.r, logo.color.g, logo.color.b, alpha);
			yield return null;
		}

		// The logo holds at full alpha for showTime seconds before fading out at the same
		// per-frame rate, using fadeOutTime.
		yield return Yielders.WaitForSeconds (showTime);

		while (alpha > 0.0f)
		{
			alpha -= 1f / fadeOutTime * Time.deltaTime;
			logo.color = new Color (logo.color.r, logo.color.g, logo.color.b, alpha);
			yield return null;
		}
	}

}
