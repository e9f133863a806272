// Stand-in for the game's HTTP server: run alone, it serves on 127.0.0.1 until Ctrl+C.
using System;
using System.Threading;

namespace GameServerStandIn
{
	public static class Program
	{
		/// <summary>
		/// Argument: the port (default 18080).
		/// </summary>
		public static int Main(string[] args)
		{
			int port = GameServer.DefaultPort;
			if (args.Length > 0 && !int.TryParse(args[0], out port))
			{
				Console.Error.WriteLine("usage: GameServer [port]");
				return 2;
			}
			using (var server = new GameServer(port))
			{
				server.Start();
				Console.WriteLine("[GameServer] stand-in for the game's server listening on {0}", server.Url);
				var stop = new ManualResetEventSlim();
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
				stop.Wait();
			}
			return 0;
		}
	}
}
