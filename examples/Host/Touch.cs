// The Unity host's part: the player's touches, one typed line each, delivered to the scene as NGUI
// delivers them; show prints that part of the screen. The program and the tests use it.
using System;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Touch {

	// Set by quit.
	public static bool Quit;

	// click PATH, type PATH TEXT, pick PATH VALUE, slide PATH VALUE, drag PATH ONTO-PATH,
	// wait SECONDS, show PATH, quit. Returns what it prints: empty for most.
	public static string Do (string line) {
		string[] w = line.Trim ().Split (' ', 2);
		string rest = w.Length > 1 ? w [1] : string.Empty;
		string[] pv = rest.Split (' ', 2);
		string value = pv.Length > 1 ? pv [1] : string.Empty;
		try {
			switch (w [0]) {
			case "":
				return string.Empty;
			case "quit":
				Quit = true;
				return string.Empty;
			case "wait":
				int frames = (int)Math.Round (float.Parse (rest, CultureInfo.InvariantCulture) * 30);
				for (int i = 0; i < frames; i++) {
					PlayerLoop.Frame (1 / 30f);
					Thread.Sleep (1000 / 30);
				}
				return string.Empty;
			case "click":
				UICamera.Notify (Get (rest), "OnClick", null);
				return string.Empty;
			case "show":
				StringBuilder sb = new StringBuilder ();
				Show (Get (rest).transform, 0, sb);
				return sb.ToString ().TrimEnd ('\n');
			case "type":
				Get<UIInput> (pv [0]).value = value;
				return string.Empty;
			case "pick":
				Get<UIPopupList> (pv [0]).value = value;
				return string.Empty;
			case "slide":
				Get<UIProgressBar> (pv [0]).value = float.Parse (value, CultureInfo.InvariantCulture);
				return string.Empty;
			case "drag":
				Get<UIDragDropItem> (pv [0]).DropOn (Get (value));
				return string.Empty;
			}
			return "unknown touch: " + line;
		} catch (Exception e) {
			return e.Message;
		}
	}

	static GameObject Get (string path) {
		GameObject go = Scene.Find (path);
		if (go == null) {
			throw new ArgumentException ("no object " + path);
		}
		return go;
	}

	static T Get<T> (string path) {
		T c = Get (path).GetComponent<T> ();
		if (c == null) {
			throw new ArgumentException ("no " + typeof (T).Name + " on " + path);
		}
		return c;
	}

	static void Show (Transform t, int depth, StringBuilder sb) {
		GameObject go = t.gameObject;
		if (!go.activeInHierarchy) {
			return;
		}
		Vector3 p = t.localPosition;
		// Adding 0 turns -0 into 0.
		sb.Append (' ', depth * 2).Append (go.name).Append (string.Format (CultureInfo.InvariantCulture, " ({0:0.#}, {1:0.#}, {2:0.#})", p.x + 0f, p.y + 0f, p.z + 0f));
		UILabel label = go.GetComponent<UILabel> ();
		if (label != null) {
			sb.Append (" text=\"").Append (label.text.Replace ("\n", "\\n")).Append ('"');
		}
		UISprite sprite = go.GetComponent<UISprite> ();
		if (sprite != null) {
			sb.Append (" sprite=").Append (sprite.spriteName);
		}
		UIInput input = go.GetComponent<UIInput> ();
		if (input != null) {
			sb.Append (" input=\"").Append (input.value).Append ('"');
		}
		UIProgressBar bar = go.GetComponent<UIProgressBar> ();
		if (bar != null) {
			sb.Append (" value=").Append (bar.value.ToString ("0.##", CultureInfo.InvariantCulture));
		}
		UIToggle toggle = go.GetComponent<UIToggle> ();
		if (toggle != null) {
			sb.Append (" toggle=").Append (toggle.value);
		}
		HUDText hud = go.GetComponent<HUDText> ();
		if (hud != null && hud.shown.Count > 0) {
			sb.Append (" hud=[").Append (string.Join (", ", hud.shown.ConvertAll (e => e.text))).Append (']');
		}
		sb.Append ('\n');
		foreach (Transform c in t) {
			Show (c, depth + 1, sb);
		}
	}
}
