/*
 * Exercises login, account recovery and the network session against a server started per test on a
 * state file that outlives restarts. A restart is Stop followed by StartServer on the same file,
 * so users persist while sessions do not, which is what drives the client's relogin and resend
 * paths. Failures are checked through message popups and a return to the login scene. The requests
 * queue is checked for one-at-a-time answers in order, and the split between errors handed back to
 * callers and errors that end the session.
 */
extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BPProtocol;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;

/// <summary>
/// The login and the network session against the stand-in server, started in the test on a free
/// loopback port; the game finds it through its own setting (NetworkConfig.txt in a copy of
/// StreamingAssets).
/// </summary>
public class LoginTests : IDisposable
{
	/// <summary>
	/// Kept as a field so a restarted server reads back the same users.
	/// </summary>
	private readonly string m_stateFile = Path.Combine(TestHost.NewSaveFolder(), "server.json");
	private GameServer m_server;

	public LoginTests()
	{
		// Not readonly, since tests replace the server on restart.
		m_server = TestHost.StartServer(m_stateFile);
	}

	public void Dispose()
	{
		m_server.Stop();
	}

	private int serverUserCount()
	{
		// Counts one user per "Id": key in the saved JSON. Split gives one more part than there
		// are keys, so one user gives 2 parts and a result of 1.
		return File.ReadAllText(m_stateFile).Split("\"Id\":").Length - 1;
	}

	[Fact]
	public void AFirstRunJoinsAndLogsInAndASecondRunLogsTheSameUserIntoTheMainScene()
	{
		string saveFolder = TestHost.NewSaveFolder();
		// Booting twice on the same save folder makes the second boot reuse the stored account.
		TestHost.BootAndLogin(saveFolder);
		Assert.Contains("m_termPanel: on", TestHost.ScreenText());
		Assert.Contains("m_textVersion: on \"v1.0.0.2\"", TestHost.ScreenText());
		string uid = ClientDataManager.Instance.UserUID;
		// A new user starts with character 1001.
		Assert.Equal(1001, ClientDataManager.Instance.CurrentCharacter.m_id);

		// The first login goes into the tutorial stage.
		TestHost.Live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kGame, 10f));

		TestHost.BootAndLogin(saveFolder);
		Assert.Equal(uid, ClientDataManager.Instance.UserUID);
		// The second boot logged in without joining again, so the server still holds one user.
		Assert.Equal(1, serverUserCount());
		TestHost.Live<UILogin>().OnClickLogin();
		// Waits for both the main scene and its currency bar before reading the screen.
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kMain && TestHost.Live<UICurrency>() != null, 10f));
		string screen = TestHost.ScreenText();
		Assert.Contains("m_textGold: on \"1000\"", screen);
		Assert.Contains("m_textCash: on \"20\"", screen);
		// Four hearts, because the first login's tutorial enter took one.
		Assert.Contains("m_textLife: on \"4\"", screen);
	}

	[Fact]
	public void AfterAServerRestartARequestLogsInAgainAndWithTheServerDownThreeTriesGoBackToTheLoginScene()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		// Kept to show that the request below needed a new session.
		string oldSessionKey = ClientDataManager.Instance.LastSessionKey;
		m_server.Stop();
		m_server = TestHost.StartServer(m_stateFile);

		bool entered = false;
		BPNetworkManager.Instance.SendStageEnter(1, PlayType.Normal, new List<ItemInfo>(), () => entered = true, (type, error) => { });
		Assert.True(EngineHost.RunUntil(() => entered, 10f));
		// The restarted server refused the old session, so the client logged in again, got a new
		// key and still completed the enter.
		Assert.NotEqual(oldSessionKey, ClientDataManager.Instance.LastSessionKey);

		m_server.Stop();
		UILogin login = TestHost.Live<UILogin>();
		// On success this would reset entered to false, so the later check that it is still true
		// shows this request never succeeded.
		BPNetworkManager.Instance.SendStageEnter(1, PlayType.Normal, new List<ItemInfo>(), () => entered = false, (type, error) => { });
		// Each OK retries the request: two failures show network1, and the third shows network2,
		// whose OK leads back to login.
		foreach (string message in new[] { "error.message.network1", "error.message.network1", "error.message.network2" })
		{
			// Thirty frames let the request fail and its popup open.
			EngineHost.RunFrames(30);
			Assert.Contains("m_textDescription: on \"" + TestHost.Text(message) + "\"", TestHost.ScreenText());
			TestHost.Live<UIMessagePopUp>().OnClickOk();
		}
		// The old UILogin compares equal to null once destroyed, as Unity objects do, so this
		// waits for the login scene to be loaded again with a new login screen.
		Assert.True(EngineHost.RunUntil(() => login == null && TestHost.Live<UILogin>() != null, 10f));
		Assert.True(entered);
	}

	[Fact]
	public void AfterAServerRestartTheRelogInResendsTheRequestThatFailedAndAppliesItsProgress()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		bool fetched = false;
		// Fetching first makes the client hold daily missions whose progress is checked later.
		BPNetworkManager.Instance.TryGetNewDailyMission(() => fetched = true);
		Assert.True(EngineHost.RunUntil(() => fetched, 10f));
		m_server.Stop();
		m_server = TestHost.StartServer(m_stateFile);

		// A login queued behind the refused request needs no session; the refused one is resent.
		MissionInfoResult missions = null;
		UserLoginResultMessage login = null;
		// Sent with the session the restart made stale, so the server refuses it.
		NetworkManager.Instance.RequestMessage<MissionInfoRequest, MissionInfoResult>(new MissionInfoRequest(), result => missions = result, error => { });
		// A login request carries its own credentials, so it goes through without a session even
		// while queued behind the refused request.
		NetworkManager.Instance.RequestMessage<UserLoginRequestMessage, UserLoginResultMessage>(new UserLoginRequestMessage { ID = UserManager.Instance.UserProperty.userID, Password = UserManager.Instance.UserProperty.userPW }, result => login = result, error => { });
		Assert.True(EngineHost.RunUntil(() => missions != null && login != null, 10f));
		// The refused mission request was resent after the relogin and answered with four
		// missions.
		Assert.Equal(4, missions.MissionInfoList.Count);

		// The resent stage enter's progress counts: the first daily mission is to play stages.
		m_server.Stop();
		m_server = TestHost.StartServer(m_stateFile);
		bool entered = false;
		BPNetworkManager.Instance.SendStageEnter(1, PlayType.Normal, new List<ItemInfo>(), () => entered = true, (type, error) => { });
		Assert.True(EngineHost.RunUntil(() => entered, 10f));
		// The stage enter resent after the relogin counted toward mission 1.
		Assert.Equal(1, MissionManager.Instance.MissionItemDataList.Find(x => x.MissionData.ID == 1).CurrentMissionProgress);
	}

	[Fact]
	public void RecoveringWithAnAccountsIdAndPasswordLogsThatAccountIn()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		string id = UserManager.Instance.UserProperty.userID;
		string password = UserManager.Instance.UserProperty.userPW;
		string uid = ClientDataManager.Instance.UserUID;

		// A second fresh folder joins a second, different user.
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		Assert.NotEqual(uid, ClientDataManager.Instance.UserUID);
		TestHost.Live<UILogin>().OnClickRecoverAccount();
		RecoverAccountPanel panel = TestHost.Live<RecoverAccountPanel>();
		panel.OnEndEditID(id);
		panel.OnEndEditPassword(password);
		// Recovery with the first account's id and password switches the client to that account.
		panel.OnClickRecover();

		Assert.True(EngineHost.RunUntil(() => BPNetworkManager.Instance.IsLoggedIn && ClientDataManager.Instance.UserUID == uid, 10f));
		Assert.Equal(id, UserManager.Instance.UserProperty.userID);
		// Once recovered, the client reports no recovery in progress.
		Assert.False(UserManager.Instance.IsRecoverID());
	}

	[Fact]
	public void RequestsAreAnsweredOneAtATimeInTheOrderMade()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		List<string> answered = new List<string>();
		NetworkManager.Instance.RequestMessage<PostDataRequestMessage, PostDataResultMessage>(new PostDataRequestMessage(), result => answered.Add("post"), error => { });
		NetworkManager.Instance.RequestMessage<MissionInfoRequest, MissionInfoResult>(new MissionInfoRequest(), result => answered.Add("mission"), error => { });
		NetworkManager.Instance.RequestMessage<DailyRewardRefreshRequest, DailyRewardRefreshResult>(new DailyRewardRefreshRequest(), result => answered.Add("daily"), error => { });
		// No answer arrives while the requests are being made; callbacks run only in later frames.
		Assert.Empty(answered);

		Assert.True(EngineHost.RunUntil(() => answered.Count == 3, 10f));
		// Answers come back in the order the requests were made.
		Assert.Equal(new[] { "post", "mission", "daily" }, answered);
	}

	[Fact]
	public void AListedErrorGoesBackToTheCallerAndAnyOtherShowsAMessageThatLeadsToTheLoginScene()
	{
		TestHost.BootAndLogin(TestHost.NewSaveFolder());
		string failed = null;
		// Had this first claim failed, failed would hold "unused" and the check below would not
		// pass.
		BPNetworkManager.Instance.GetDailyReward(true, (reward, result) => { }, (type, error) => failed = "unused");
		// The second claim is refused with NotInApplicableTime, which reaches this caller's own
		// error handler.
		BPNetworkManager.Instance.GetDailyReward(true, (reward, result) => { }, (type, error) => failed = error);
		Assert.True(EngineHost.RunUntil(() => failed != null, 10f));
		Assert.Equal(RequestErrorType.NotInApplicableTime.ToString(), failed);

		// The stand-in store and server know no purchase: the server's iap_key error is not one the
		// caller handles.
		UILogin login = TestHost.Live<UILogin>();
		bool called = false;
		// Its iap_key error is not one handed back to callers, so called must stay false.
		IAPManager.Instance.RequestIAPValidation(new IAPValidationRequest(), (error, result) => called = true);
		Assert.True(EngineHost.RunUntil(() => TestHost.Live<UIMessagePopUp>() != null, 10f));
		Assert.Contains("m_textDescription: on \"" + TestHost.Text("error.message.network2") + "\"", TestHost.ScreenText());
		TestHost.Live<UIMessagePopUp>().OnClickOk();
		Assert.True(EngineHost.RunUntil(() => login == null && TestHost.Live<UILogin>() != null, 10f));
		Assert.False(called);
	}
}
