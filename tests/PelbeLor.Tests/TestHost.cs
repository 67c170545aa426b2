extern alias gameserver;

using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;
using GameServer = gameserver::PelbeLor.GameServer.GameServer;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Player does, on a save folder of the test's own; with the stand-in
/// server started in the test on a free loopback port, which the game finds through its own
/// setting (NetworkConfig.txt in a copy of StreamingAssets).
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

	public static void Start(string scene, string saveFolder = null)
	{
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
	/// The game's folder with the real Resources and a StreamingAssets whose server URLs are
	/// ServerUrl.
	/// </summary>
	private static string serverDataPath()
	{
		if (s_serverDataPath == null)
		{
			s_serverDataPath = NewSaveFolder();
			string streamingAssets = Path.Combine(s_serverDataPath, "StreamingAssets");
			Directory.CreateDirectory(streamingAssets);
			foreach (string file in Directory.GetFiles(Path.Combine(DataPath, "StreamingAssets")))
			{
				File.Copy(file, Path.Combine(streamingAssets, Path.GetFileName(file)));
			}
			string config = Path.Combine(streamingAssets, "NetworkConfig.txt");
			File.WriteAllText(config, File.ReadAllText(config).Replace("http://127.0.0.1:18080/", ServerUrl));
			Directory.CreateSymbolicLink(Path.Combine(s_serverDataPath, "Resources"), Path.Combine(DataPath, "Resources"));
		}
		return s_serverDataPath;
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
		PlayerHost.Start(serverDataPath(), saveFolder, PlayerHost.BootScene);
		Assert.True(EngineHost.RunUntil(() => BPNetworkManager.Instance != null && BPNetworkManager.Instance.IsLoggedIn && Live<UILogin>() != null, 20f));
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
