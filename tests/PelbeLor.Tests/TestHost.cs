using System;
using System.IO;
using Xunit;

// The engine stand-in is one process-wide world, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Player does, on a save folder of the test's own.
/// </summary>
public static class TestHost
{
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
}
