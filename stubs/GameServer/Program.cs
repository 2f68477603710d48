// Stands in for the game's server program: runs a GameServer until the process is stopped.
using System;
using System.Threading;

static class Program
{
	static void Main(string[] args)
	{
		GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 9009);
		server.Start();
		Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}
}
