// Plain stand-in for the game server (a game's server is not rebuilt): the console program.
// Options: --port N (33333), --web-port N (33380), --world PATH (world.txt beside the program).
// Each line typed, MESSAGE<TAB>FIELD<TAB>... (\n and \e escapes), is sent to the clients as it is.
using System;
using System.IO;
using System.Threading;

class Program {
	static void Main (string[] args) {
		int port = 33333;
		int webPort = 33380;
		string world = Path.Combine(AppContext.BaseDirectory, "world.txt");
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args[i] == "--port") {
				port = int.Parse(args[i + 1]);
			} else if (args[i] == "--web-port") {
				webPort = int.Parse(args[i + 1]);
			} else if (args[i] == "--world") {
				world = args[i + 1];
			}
		}
		GameServer server = new GameServer(File.ReadAllText(world));
		server.Start(port, webPort);
		Console.WriteLine("game server on 127.0.0.1:" + server.Port + ", server list on http://127.0.0.1:" +
			server.WebPort + "/get_server_list/token/any");
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim() != "") {
				server.Send(GameServer.Unescape(line).Split('\t'));
			}
		}
		// End of input: keep serving until killed.
		Thread.Sleep(Timeout.Infinite);
	}
}
