using System.Collections;
using System.Collections.Generic;
using PelbeLor.Library;
using UnityEngine;

/// <summary>
/// The login scene's part: it makes the managers the login screen and the login result use, and
/// logs the device's account in (joining one on the first run) each time the login scene opens.
/// </summary>
public class LoginManager : TMonoSingleton<LoginManager>
{
	/// <summary>
	/// Set when the first login went straight into the tutorial stage.
	/// </summary>
	public bool isFirstLogin;

	private const string m_kStageDataBundleName = "stagedata";

	public override void Initialize()
	{
		TMonoSingleton<SPASSNSManager>.Create();
		TMonoSingleton<BPNetworkManager>.Create();
		TMonoSingleton<MissionManager>.Create();
		TMonoSingleton<AchievementManager>.Create();
		TMonoSingleton<AttendanceManager>.Create();
		TMonoSingleton<NoticeManager>.Create();
		TMonoSingleton<GameCenterManager>.Create();
		TMonoSingleton<IAPManager>.Create();
		TMonoSingleton<BPNotificationManager>.Create();
		TMonoSingleton<StageManager>.Create();
		TMonoSingleton<GameManager>.Create();
		TMonoSingleton<SpriteManager>.Create();
		TMonoSingleton<TileSpriteManager>.Create();
		TMonoSingleton<NPCManager>.Create();
		TMonoSingleton<TutorialMananger>.Create();
		TMonoSingleton<WeeklyRankManager>.Create();
		TMonoSingleton<SpecialOfferManager>.Create();
	}

	public override void Destroy()
	{
	}

	/// <summary>
	/// Logs in again from the start, dropping the previous account's missions and achievements
	/// and any login still waited for.
	/// </summary>
	public void StartLogin()
	{
		StopAllCoroutines();
		StartCoroutine(login());
	}

	private IEnumerator login()
	{
		yield return StartCoroutine(loadAssetBundles());
		Debug.Log("Login: " + (TMonoSingleton<UserManager>.Instance.IsRecoverID() ? "recovering account " + TMonoSingleton<UserManager>.Instance.RecoverID
			: string.IsNullOrEmpty(TMonoSingleton<UserManager>.Instance.UserProperty.userID) ? "a new guest account" : "account " + TMonoSingleton<UserManager>.Instance.UserProperty.userID));
		TMonoSingleton<MissionManager>.Instance.ResetAll();
		TMonoSingleton<AchievementManager>.Instance.ResetAll();
		TMonoSingleton<BPNetworkManager>.Instance.IsLoggedIn = false;
		// With the Facebook session live (a link from the main screen comes back here, its client
		// data deleted), the platform is joined again with the friends' ids, which loads their info.
		bool isSignedIn = TMonoSingleton<SPASSNSManager>.Instance.IsLogin;
		TMonoSingleton<BPNetworkManager>.Instance.initNetwork();
		yield return StartCoroutine(LoginCheck());

		if (isSignedIn && TMonoSingleton<SPASSNSManager>.Instance.IsLogin)
		{
			bool isJoined = false;
			TMonoSingleton<SPASSNSManager>.Instance.GetUserFriendsInfo(() =>
			{
				List<string> friendIds = new List<string>(TMonoSingleton<SPASSNSManager>.Instance.FriendsInfoDict.Keys);
				TMonoSingleton<BPNetworkManager>.Instance.JoinPlatform(false, () => isJoined = true, (type, message) => isJoined = true, friendIds, true);
			});
			yield return new WaitUntil(() => isJoined);
			Debug.Log("Login: friends " + ClientDataManager.Instance.ClientCashingData.FriendsInfoDict.Count);
		}
	}

	/// <summary>
	/// On the first login, checks the bundle versions on the bundle server, downloads the bundles
	/// (or takes them from the cache) and makes the stage managers that read the stage data
	/// bundle; the login screen's version shows the stage data's version.
	/// </summary>
	private IEnumerator loadAssetBundles()
	{
		AssetBundleDownLoader downLoader = TMonoSingleton<AssetBundleDownLoader>.Instance;
		if (downLoader == null)
		{
			downLoader = TMonoSingleton<AssetBundleDownLoader>.Create();
			downLoader.SetURL(NetworkConfig.AssetBundleUrl, NetworkConfig.AssetBundleUrl2);
			yield return StartCoroutine(downLoader.CheckNewVersion((isNewVersion) => Debug.Log("Bundles: " + (isNewVersion ? "new version" : "up to date"))));
			yield return StartCoroutine(downLoader.Download((info) => Debug.Log(string.Format("Bundles: {0}/{1} {2:0}%", info.current, info.total, info.currentProgress * 100f))));

			TMonoSingleton<BonusStageManager>.Create();
			TMonoSingleton<EventStageManager>.Create();
			TMonoSingleton<WeekendStageManager>.Create();
		}

		UILogin uiLogin = TMonoSingleton<UIManager>.Instance.GetUI<UILogin>(UIType.kLoginBase);
		uiLogin.UpdateVersionText(downLoader.GetBundleVersion(m_kStageDataBundleName));
	}

	/// <summary>
	/// Waits until the login has been answered and ClientDataManager holds the user.
	/// </summary>
	public IEnumerator LoginCheck()
	{
		while (!TMonoSingleton<BPNetworkManager>.Instance.IsLoggedIn)
		{
			yield return null;
		}
		ClientDataManager data = ClientDataManager.Instance;
		Debug.Log(string.Format("Logged in: user {0}, gold {1}, cash {2}, lives {3}, last cleared stage {4}, friends {5}", data.UserUID, data.Gold, data.Cash, data.LifeInfo.Value, data.LastClearedStage, data.ClientCashingData.FriendsInfoDict.Count));
		// The login screen shows the buttons for the account now logged in (a Facebook link hid
		// them while it logged in again).
		UILogin uiLogin = TMonoSingleton<UIManager>.Instance.GetUI<UILogin>(UIType.kLoginBase);
		if (uiLogin != null && uiLogin.gameObject.activeSelf)
		{
			uiLogin.Open();
		}
	}
}
