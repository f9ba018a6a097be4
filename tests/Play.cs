using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// Test helpers: the host's scene on a fresh data folder, the stand-in server on loopback with the
// world text a test needs, and the host's typed touches.
static class Play {
	public static GameServer Server;

	public static void Start (string world = null) {
		MyNetWork.GetInstance ().Close ();
		if (Server != null) {
			Server.Stop ();
		}
		foreach (FieldInfo f in typeof (MyGlobal).GetFields ()) {
			if (!f.IsInitOnly && f.Name != "addr" && f.Name != "web_addr" && f.Name != "token") {
				f.SetValue (null, f.FieldType == typeof (string) ? (object)string.Empty : 0);
			}
		}
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		Server = new GameServer (world ?? File.ReadAllText ("world.txt"));
		Server.Start (0, 0);
		MyGlobal.web_addr = "http://127.0.0.1:" + Server.WebPort + "/";
		MyGlobal.addr = "127.0.0.1:" + Server.Port;
		Scene.Build ();
		Do ("wait 0.05");
	}

	public static string Do (string line) {
		return Touch.Do (line);
	}

	// Runs frames until the condition holds, failing after a few seconds.
	public static void Until (Func<bool> condition, float seconds = 5) {
		for (float t = 0; t < seconds && !condition (); t += 0.05f) {
			Do ("wait 0.05");
		}
		Assert.True (condition ());
	}

	// Picks the stand-in's server, logs in as hero and waits for the game; drops what was sent.
	public static void Login () {
		Until (() => Scene.Find ("Login/SelServer/" + MyGlobal.addr) != null);
		Do ("click Login/SelServer/" + MyGlobal.addr);
		Do ("wait 0.05");
		Do ("type Login/Logind/Name hero");
		Do ("type Login/Logind/Password 123456");
		Do ("click Login/Logind/OK");
		Until (() => Scene.Find ("Game").activeSelf && MyGlobal.MapId != string.Empty);
		while (Sent (100) != null) {
		}
	}

	// The next command the client sent, or null.
	public static string Sent (int ms = 2000) {
		return Server.Next (ms);
	}

	// The next command the client sends, running frames until it comes.
	public static string Next () {
		string sent = null;
		Until (() => sent != null || (sent = Sent (0)) != null);
		return sent;
	}

	public static string Text (string path) {
		return Get<UILabel> (path).text;
	}

	public static bool Warned (string text) {
		return Get<HUDText> ("Back/Warning").shown.Exists (e => e.text == text);
	}

	public static T Get<T> (string path) {
		return Scene.Find (path).GetComponent<T> ();
	}
}
