using System;
using System.IO;

/// <summary>
/// Starts the game's scripts the way the Unity player would: Player [SCENE] [--input FILE]
/// [--data DIR]. Input lines come from the file or standard input; the run ends at "quit" or at
/// the end of the input.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		string scene = PlayerHost.BootScene;
		string inputFile = null;
		string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PelbeLor");
		for (int i = 0; i < args.Length; ++i)
		{
			if (args[i] == "--input" && i + 1 < args.Length)
			{
				inputFile = args[++i];
			}
			else if (args[i] == "--data" && i + 1 < args.Length)
			{
				dataDir = args[++i];
			}
			else
			{
				scene = args[i];
			}
		}

		PlayerHost.Start(PlayerHost.FindDataPath(AppContext.BaseDirectory), Path.GetFullPath(dataDir), scene);
		TextReader input = inputFile != null ? new StreamReader(inputFile) : Console.In;
		string line;
		while ((line = input.ReadLine()) != null)
		{
			if (!PlayerHost.Run(line, Console.Out))
			{
				break;
			}
		}
		return 0;
	}
}
