// Stand-in for the game's server (not the real server): the command line start.
// dotnet run --project stubs/GameServer -- [--url http://127.0.0.1:18080/] [--state FILE]
using System;
using System.Threading;

namespace PelbeLor.GameServer
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			string url = null;
			string state = null;
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--url" && i + 1 < args.Length)
				{
					url = args[++i];
				}
				else if (args[i] == "--state" && i + 1 < args.Length)
				{
					state = args[++i];
				}
				else
				{
					Console.Error.WriteLine("usage: GameServer [--url http://127.0.0.1:PORT/] [--state FILE]");
					return 2;
				}
			}

			GameServer server = new GameServer(url, state);
			server.Start();
			Console.WriteLine("Stand-in game server listening on " + server.Url + " (state " + server.StateFile + "); Ctrl+C stops it.");

			ManualResetEventSlim stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			stop.Wait();
			server.Stop();
			return 0;
		}
	}
}
