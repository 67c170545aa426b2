using System.Collections;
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
		TMonoSingleton<EventStageManager>.Create();
		TMonoSingleton<GameManager>.Create();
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
		Debug.Log("Login: " + (TMonoSingleton<UserManager>.Instance.IsRecoverID() ? "recovering account " + TMonoSingleton<UserManager>.Instance.RecoverID
			: string.IsNullOrEmpty(TMonoSingleton<UserManager>.Instance.UserProperty.userID) ? "a new guest account" : "account " + TMonoSingleton<UserManager>.Instance.UserProperty.userID));
		TMonoSingleton<MissionManager>.Instance.ResetAll();
		TMonoSingleton<AchievementManager>.Instance.ResetAll();
		TMonoSingleton<BPNetworkManager>.Instance.IsLoggedIn = false;
		TMonoSingleton<BPNetworkManager>.Instance.initNetwork();
		StartCoroutine(LoginCheck());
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
		Debug.Log(string.Format("Logged in: user {0}, gold {1}, cash {2}, lives {3}, last cleared stage {4}", data.UserUID, data.Gold, data.Cash, data.LifeInfo.Value, data.LastClearedStage));
	}
}
