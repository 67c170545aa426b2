extern alias gameserver;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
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
	private static readonly string s_url = "http://127.0.0.1:" + freePort() + "/";
	private static readonly string s_dataPath = dataPathFor(s_url);

	private readonly string m_stateFile = Path.Combine(TestHost.NewSaveFolder(), "server.json");
	private GameServer m_server;

	public LoginTests()
	{
		m_server = new GameServer(s_url, m_stateFile);
		m_server.Start();
	}

	public void Dispose()
	{
		m_server.Stop();
	}

	private static int freePort()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	/// <summary>
	/// The game's folder with the real Resources and a StreamingAssets whose server URLs are url.
	/// </summary>
	private static string dataPathFor(string url)
	{
		string dataPath = TestHost.NewSaveFolder();
		string streamingAssets = Path.Combine(dataPath, "StreamingAssets");
		Directory.CreateDirectory(streamingAssets);
		foreach (string file in Directory.GetFiles(Path.Combine(TestHost.DataPath, "StreamingAssets")))
		{
			File.Copy(file, Path.Combine(streamingAssets, Path.GetFileName(file)));
		}
		string config = Path.Combine(streamingAssets, "NetworkConfig.txt");
		File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:18080/", url));
		Directory.CreateSymbolicLink(Path.Combine(dataPath, "Resources"), Path.Combine(TestHost.DataPath, "Resources"));
		return dataPath;
	}

	private static T live<T>() where T : MonoBehaviour
	{
		return EngineHost.LiveBehaviours.OfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Boots on the save folder up to the login scene's finished login.
	/// </summary>
	private static void bootAndLogin(string saveFolder)
	{
		PlayerHost.Start(s_dataPath, saveFolder, PlayerHost.BootScene);
		Assert.True(EngineHost.RunUntil(() => BPNetworkManager.Instance != null && BPNetworkManager.Instance.IsLoggedIn && live<UILogin>() != null, 20f));
	}

	private static string screenText()
	{
		StringWriter writer = new StringWriter();
		PlayerHost.Screen(writer);
		return writer.ToString();
	}

	private static string text(string key)
	{
		return LogicDataManager.Instance.StringBagStorage.GetString(key);
	}

	private int serverUserCount()
	{
		return File.ReadAllText(m_stateFile).Split("\"Id\":").Length - 1;
	}

	[Fact]
	public void AFirstRunJoinsAndLogsInAndASecondRunLogsTheSameUserIntoTheMainScene()
	{
		string saveFolder = TestHost.NewSaveFolder();
		bootAndLogin(saveFolder);
		Assert.Contains("m_termPanel: on", screenText());
		Assert.Contains("m_textVersion: on \"v1.0.0.1\"", screenText());
		string uid = ClientDataManager.Instance.UserUID;
		Assert.Equal(1001, ClientDataManager.Instance.CurrentCharacter.m_id);

		// The first login goes into the tutorial stage.
		live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kGame, 10f));

		bootAndLogin(saveFolder);
		Assert.Equal(uid, ClientDataManager.Instance.UserUID);
		Assert.Equal(1, serverUserCount());
		live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kMain && live<UICurrency>() != null, 10f));
		string screen = screenText();
		Assert.Contains("m_textGold: on \"1000\"", screen);
		Assert.Contains("m_textCash: on \"20\"", screen);
		Assert.Contains("m_textLife: on \"4\"", screen);
	}

	[Fact]
	public void AfterAServerRestartARequestLogsInAgainAndWithTheServerDownThreeTriesGoBackToTheLoginScene()
	{
		bootAndLogin(TestHost.NewSaveFolder());
		string oldSessionKey = ClientDataManager.Instance.LastSessionKey;
		m_server.Stop();
		m_server = new GameServer(s_url, m_stateFile);
		m_server.Start();

		bool entered = false;
		BPNetworkManager.Instance.SendStageEnter(1, PlayType.Normal, new List<ItemInfo>(), () => entered = true, (type, error) => { });
		Assert.True(EngineHost.RunUntil(() => entered, 10f));
		Assert.NotEqual(oldSessionKey, ClientDataManager.Instance.LastSessionKey);

		m_server.Stop();
		UILogin login = live<UILogin>();
		BPNetworkManager.Instance.SendStageEnter(1, PlayType.Normal, new List<ItemInfo>(), () => entered = false, (type, error) => { });
		foreach (string message in new[] { "error.message.network1", "error.message.network1", "error.message.network2" })
		{
			EngineHost.RunFrames(30);
			Assert.Contains("m_textDescription: on \"" + text(message) + "\"", screenText());
			live<UIMessagePopUp>().OnClickOk();
		}
		Assert.True(EngineHost.RunUntil(() => login == null && live<UILogin>() != null, 10f));
		Assert.True(entered);
	}

	[Fact]
	public void RecoveringWithAnAccountsIdAndPasswordLogsThatAccountIn()
	{
		bootAndLogin(TestHost.NewSaveFolder());
		string id = UserManager.Instance.UserProperty.userID;
		string password = UserManager.Instance.UserProperty.userPW;
		string uid = ClientDataManager.Instance.UserUID;

		bootAndLogin(TestHost.NewSaveFolder());
		Assert.NotEqual(uid, ClientDataManager.Instance.UserUID);
		live<UILogin>().OnClickRecoverAccount();
		RecoverAccountPanel panel = live<RecoverAccountPanel>();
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
		bootAndLogin(TestHost.NewSaveFolder());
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
		bootAndLogin(TestHost.NewSaveFolder());
		string failed = null;
		BPNetworkManager.Instance.GetDailyReward(true, (reward, result) => { }, (type, error) => failed = "unused");
		BPNetworkManager.Instance.GetDailyReward(true, (reward, result) => { }, (type, error) => failed = error);
		Assert.True(EngineHost.RunUntil(() => failed != null, 10f));
		Assert.Equal(RequestErrorType.NotInApplicableTime.ToString(), failed);

		// The stand-in store and server know no purchase: the server's iap_key error is not one the
		// caller handles.
		UILogin login = live<UILogin>();
		bool called = false;
		IAPManager.Instance.RequestIAPValidation(new IAPValidationRequest(), (error, result) => called = true);
		Assert.True(EngineHost.RunUntil(() => live<UIMessagePopUp>() != null, 10f));
		Assert.Contains("m_textDescription: on \"" + text("error.message.network2") + "\"", screenText());
		live<UIMessagePopUp>().OnClickOk();
		Assert.True(EngineHost.RunUntil(() => login == null && live<UILogin>() != null, 10f));
		Assert.False(called);
	}
}
