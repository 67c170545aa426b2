extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using BPProtocol;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;
using static TestHost;

/// <summary>
/// The login and the network session against the stand-in server, started in the test.
/// </summary>
public class LoginTests : IDisposable
{
	private readonly string m_stateFile = Path.Combine(TestHost.NewSaveFolder(), "server.json");
	private GameServer m_server;

	public LoginTests()
	{
		m_server = StartServer(m_stateFile);
	}

	public void Dispose()
	{
		m_server.Stop();
	}

	private int serverUserCount()
	{
		return File.ReadAllText(m_stateFile).Split("\"Id\":").Length - 1;
	}

	[Fact]
	public void AFirstRunJoinsAndLogsInAndASecondRunLogsTheSameUserIntoTheMainScene()
	{
		string saveFolder = TestHost.NewSaveFolder();
		BootAndLogin(saveFolder);
		Assert.Contains("m_termPanel: on", ScreenText());
		Assert.Contains("m_textVersion: on \"v1.0.0.1\"", ScreenText());
		string uid = ClientDataManager.Instance.UserUID;
		Assert.Equal(1001, ClientDataManager.Instance.CurrentCharacter.m_id);

		// The first login goes into the tutorial stage.
		Live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kGame, 10f));

		BootAndLogin(saveFolder);
		Assert.Equal(uid, ClientDataManager.Instance.UserUID);
		Assert.Equal(1, serverUserCount());
		Live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kMain && Live<UICurrency>() != null, 10f));
		string screen = ScreenText();
		Assert.Contains("m_textGold: on \"1000\"", screen);
		Assert.Contains("m_textCash: on \"20\"", screen);
		Assert.Contains("m_textLife: on \"4\"", screen);
	}

	[Fact]
	public void AfterAServerRestartARequestLogsInAgainAndWithTheServerDownThreeTriesGoBackToTheLoginScene()
	{
		BootAndLogin(TestHost.NewSaveFolder());
		string oldSessionKey = ClientDataManager.Instance.LastSessionKey;
		m_server.Stop();
		m_server = StartServer(m_stateFile);

		bool entered = false;
		BPNetworkManager.Instance.SendStageEnter(1, PlayType.Normal, new List<ItemInfo>(), () => entered = true, (type, error) => { });
		Assert.True(EngineHost.RunUntil(() => entered, 10f));
		Assert.NotEqual(oldSessionKey, ClientDataManager.Instance.LastSessionKey);

		m_server.Stop();
		UILogin login = Live<UILogin>();
		BPNetworkManager.Instance.SendStageEnter(1, PlayType.Normal, new List<ItemInfo>(), () => entered = false, (type, error) => { });
		foreach (string message in new[] { "error.message.network1", "error.message.network1", "error.message.network2" })
		{
			EngineHost.RunFrames(30);
			Assert.Contains("m_textDescription: on \"" + Text(message) + "\"", ScreenText());
			Live<UIMessagePopUp>().OnClickOk();
		}
		Assert.True(EngineHost.RunUntil(() => login == null && Live<UILogin>() != null, 10f));
		Assert.True(entered);
	}

	[Fact]
	public void RecoveringWithAnAccountsIdAndPasswordLogsThatAccountIn()
	{
		BootAndLogin(TestHost.NewSaveFolder());
		string id = UserManager.Instance.UserProperty.userID;
		string password = UserManager.Instance.UserProperty.userPW;
		string uid = ClientDataManager.Instance.UserUID;

		BootAndLogin(TestHost.NewSaveFolder());
		Assert.NotEqual(uid, ClientDataManager.Instance.UserUID);
		Live<UILogin>().OnClickRecoverAccount();
		RecoverAccountPanel panel = Live<RecoverAccountPanel>();
		panel.OnEndEditID(id);
		panel.OnEndEditPassword(password);
		panel.OnClickRecover();

		Assert.True(EngineHost.RunUntil(() => BPNetworkManager.Instance.IsLoggedIn && ClientDataManager.Instance.UserUID == uid, 10f));
		Assert.Equal(id, UserManager.Instance.UserProperty.userID);
		Assert.False(UserManager.Instance.IsRecoverID());
	}

	[Fact]
	public void RequestsAreAnsweredOneAtATimeInTheOrderMade()
	{
		BootAndLogin(TestHost.NewSaveFolder());
		List<string> answered = new List<string>();
		NetworkManager.Instance.RequestMessage<PostDataRequestMessage, PostDataResultMessage>(new PostDataRequestMessage(), result => answered.Add("post"), error => { });
		NetworkManager.Instance.RequestMessage<MissionInfoRequest, MissionInfoResult>(new MissionInfoRequest(), result => answered.Add("mission"), error => { });
		NetworkManager.Instance.RequestMessage<DailyRewardRefreshRequest, DailyRewardRefreshResult>(new DailyRewardRefreshRequest(), result => answered.Add("daily"), error => { });
		Assert.Empty(answered);

		Assert.True(EngineHost.RunUntil(() => answered.Count == 3, 10f));
		Assert.Equal(new[] { "post", "mission", "daily" }, answered);
	}

	[Fact]
	public void AListedErrorGoesBackToTheCallerAndAnyOtherShowsAMessageThatLeadsToTheLoginScene()
	{
		BootAndLogin(TestHost.NewSaveFolder());
		string failed = null;
		BPNetworkManager.Instance.GetDailyReward(true, (reward, result) => { }, (type, error) => failed = "unused");
		BPNetworkManager.Instance.GetDailyReward(true, (reward, result) => { }, (type, error) => failed = error);
		Assert.True(EngineHost.RunUntil(() => failed != null, 10f));
		Assert.Equal(RequestErrorType.NotInApplicableTime.ToString(), failed);

		// The stand-in store and server know no purchase: the server's iap_key error is not one the
		// caller handles.
		UILogin login = Live<UILogin>();
		bool called = false;
		IAPManager.Instance.RequestIAPValidation(new IAPValidationRequest(), (error, result) => called = true);
		Assert.True(EngineHost.RunUntil(() => Live<UIMessagePopUp>() != null, 10f));
		Assert.Contains("m_textDescription: on \"" + Text("error.message.network2") + "\"", ScreenText());
		Live<UIMessagePopUp>().OnClickOk();
		Assert.True(EngineHost.RunUntil(() => login == null && Live<UILogin>() != null, 10f));
		Assert.False(called);
	}
}
