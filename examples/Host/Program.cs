// The Unity host's part, as a console program: it builds the scene, runs the player loop in real
// time (about 30 frames a second) and takes the player's touches from standard input, one a line,
// printing what show prints. Options: --web URL (the server list's web address, MyGlobal.web_addr;
// the stand-in's http://127.0.0.1:33380/), --data DIR (Application.persistentDataPath; a folder
// of the user's local application data).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using UnityEngine;

class Program {
	static void Main (string[] args) {
		MyGlobal.web_addr = "http://127.0.0.1:33380/";
		string data = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "MudClient");
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args [i] == "--web") {
				MyGlobal.web_addr = args [i + 1];
			} else if (args [i] == "--data") {
				data = args [i + 1];
			}
		}
		Directory.CreateDirectory (data);
		Application.persistentDataPath = data;
		Scene.Build ();

		BlockingCollection<string> touches = new BlockingCollection<string> ();
		new Thread (() => {
			string line;
			while ((line = Console.ReadLine ()) != null) {
				touches.Add (line);
			}
			touches.CompleteAdding ();
		}) { IsBackground = true }.Start ();

		// One touch at most a frame, so what it opened has started before the next.
		while (!Touch.Quit && !touches.IsCompleted) {
			string line;
			if (touches.TryTake (out line)) {
				string said = Touch.Do (line);
				if (said != string.Empty) {
					Console.WriteLine (said);
				}
			}
			PlayerLoop.Frame (1 / 30f);
			Thread.Sleep (1000 / 30);
		}
	}
}
