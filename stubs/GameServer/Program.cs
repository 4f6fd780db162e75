// Starts the game server stand-in: dotnet run --project stubs/GameServer [port]
// The port defaults to the one in the game's settings (src/Resources/settings.json).
using System;
using System.IO;
using System.Threading;
using LitJson;

public static class Program
{
	public static void Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : GameServer.settingsPort();
		var server = new GameServer(port);
		server.start();
		Console.WriteLine("Game server stand-in listening on 127.0.0.1:" + port);
		Thread.Sleep(Timeout.Infinite);
	}
}
