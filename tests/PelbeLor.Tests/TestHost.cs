extern alias gameserver;

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Player does, on a save folder of the test's own; with the stand-in
/// server on a free loopback port, found through the game's own setting (NetworkConfig.txt in a
/// copy of StreamingAssets).
/// </summary>
public static class TestHost
{
	public static readonly string ServerUrl = "http://127.0.0.1:" + freePort() + "/";
	private static string s_serverDataPath;

	public static string DataPath
	{
		get { return PlayerHost.FindDataPath(AppContext.BaseDirectory); }
	}

	public static string NewSaveFolder()
	{
		string path = Path.Combine(Path.GetTempPath(), "pelbelor-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(path);
		return path;
	}

	/// <summary>
	/// ClientDataManager and the server time are plain statics: a new run of the game starts
	/// without the one and with the device's time in the other, as a new process would.
	/// </summary>
	private static void newRun()
	{
		typeof(ClientDataManager).GetField("m_instance", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, null);
		BPCore.Data.TimeUtility.SetServerBaseTime(DateTime.UtcNow);
	}

	public static void Start(string scene, string saveFolder = null)
	{
		newRun();
		PlayerHost.Start(DataPath, saveFolder ?? NewSaveFolder(), scene);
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
	/// The game's folder with the real Resources and a StreamingAssets whose server URLs are ServerUrl.
	/// </summary>
	public static string ServerDataPath
	{
		get
		{
			if (s_serverDataPath != null)
			{
				return s_serverDataPath;
			}
			string dataPath = NewSaveFolder();
			string streamingAssets = Path.Combine(dataPath, "StreamingAssets");
			Directory.CreateDirectory(streamingAssets);
			foreach (string file in Directory.GetFiles(Path.Combine(DataPath, "StreamingAssets")))
			{
				File.Copy(file, Path.Combine(streamingAssets, Path.GetFileName(file)));
			}
			string config = Path.Combine(streamingAssets, "NetworkConfig.txt");
			File.WriteAllText(config, Regex.Replace(File.ReadAllText(config), "http://127.0.0.1:[0-9]+/", ServerUrl));
			Directory.CreateSymbolicLink(Path.Combine(dataPath, "Resources"), Path.Combine(DataPath, "Resources"));
			return s_serverDataPath = dataPath;
		}
	}

	public static GameServer StartServer(string stateFile)
	{
		GameServer server = new GameServer(ServerUrl, stateFile);
		server.Start();
		return server;
	}

	public static T Live<T>() where T : MonoBehaviour
	{
		return EngineHost.LiveBehaviours.OfType<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);
	}

	/// <summary>
	/// Boots on the save folder up to the login scene's finished login.
	/// </summary>
	public static void BootAndLogin(string saveFolder)
	{
		newRun();
		PlayerHost.Start(ServerDataPath, saveFolder, PlayerHost.BootScene);
		Assert.True(EngineHost.RunUntil(() => BPNetworkManager.Instance != null && BPNetworkManager.Instance.IsLoggedIn && Live<UILogin>() != null, 20f));
	}

	/// <summary>
	/// A new user past the first login's tutorial stage, in the main scene, with the notice
	/// banners and attendance rewards of the first visit taken (unless takeFirstVisitPopups is
	/// false); lastClearedStage gives it progress as far as the client's screens go.
	/// </summary>
	public static void EnterMainScene(bool takeFirstVisitPopups = true, int lastClearedStage = 0)
	{
		string saveFolder = NewSaveFolder();
		BootAndLogin(saveFolder);
		Live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kGame, 10f));
		BootAndLogin(saveFolder);
		if (lastClearedStage > 0)
		{
			ClientDataManager.Instance.LastClearedStage = lastClearedStage;
		}
		Live<UILogin>().OnClickLogin();
		Assert.True(EngineHost.RunUntil(() => SceneManager.Instance.CurrentScene == SceneType.kMain && Live<UICurrency>() != null, 10f));
		if (takeFirstVisitPopups)
		{
			TakeAttendanceRewards();
		}
	}

	/// <summary>
	/// Closes the notice banners that a first visit of the main scene shows, then takes the two
	/// attendance rewards (new user, normal) that it offers one after the other.
	/// </summary>
	public static void TakeAttendanceRewards()
	{
		while (EngineHost.RunUntil(() => Live<UIEventPopup>() != null, 1f))
		{
			Live<UIEventPopup>().OnClickCancel();
			EngineHost.Step();
		}
		for (int i = 0; i < 2; i++)
		{
			Assert.True(EngineHost.RunUntil(() => Live<UIMessagePopUp>() != null, 10f));
			Live<UIMessagePopUp>().OnClickOk();
			EngineHost.RunSeconds(1f);
		}
	}

	public static string ScreenText()
	{
		StringWriter writer = new StringWriter();
		PlayerHost.Screen(writer);
		return writer.ToString();
	}

	public static string Text(string key)
	{
		return LogicDataManager.Instance.StringBagStorage.GetString(key);
	}
}
