// A plain stand-in for the plug-ins the scripts call: HUD Text (floating texts), iTween (moves and
// shakes) and AndroidStatusBar (the device's status bar). Nothing is drawn: they keep their state.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class HUDText : MonoBehaviour {
	public class Entry {
		public string text;
		public Color color;
		public float until;
	}

	List<Entry> list = new List<Entry> ();

	// Each text shows for its stay time.
	public void Add (object obj, Color c, float stayDuration) {
		list.Add (new Entry { text = obj.ToString (), color = c, until = Time.time + stayDuration });
	}

	// The texts showing now.
	public List<Entry> shown {
		get {
			list.RemoveAll (e => e.until < Time.time);
			return list;
		}
	}
}

// Run by an iTween component on the moving object, which goes when the move ends.
public class iTween : MonoBehaviour {
	public enum EaseType {
		easeInOutExpo
	}

	Hashtable args;
	Vector3 from, to, shake;
	float time, delay, elapsed;
	bool begun, stopped, local;

	public static void MoveTo (GameObject target, Hashtable args) {
		iTween tween = target.AddComponent<iTween> ();
		tween.args = args;
		tween.to = args.Contains ("position") ? (Vector3)args ["position"] : target.transform.position;
		tween.time = args.Contains ("time") ? Convert.ToSingle (args ["time"]) : 1;
		tween.delay = args.Contains ("delay") ? Convert.ToSingle (args ["delay"]) : 0;
		// With islocal the position is the local one.
		tween.local = args.Contains ("islocal") && (bool)args ["islocal"];
	}

	public static void ShakePosition (GameObject target, Vector3 amount, float time) {
		iTween tween = target.AddComponent<iTween> ();
		tween.args = new Hashtable ();
		tween.to = target.transform.position;
		tween.shake = amount;
		tween.time = time;
	}

	public static void Stop (GameObject target) {
		foreach (iTween tween in target.GetComponentsInChildren<iTween> ()) {
			if (tween.gameObject == target) {
				tween.stopped = true;
				Destroy (tween);
			}
		}
	}

	void Update () {
		if (stopped) {
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed < delay) {
			return;
		}
		if (!begun) {
			begun = true;
			from = local ? transform.localPosition : transform.position;
			// A speed sets the time from the distance.
			if (args.Contains ("speed")) {
				time = Vector3.Distance (from, to) / Convert.ToSingle (args ["speed"]);
			}
		}
		float p = time <= 0 ? 1 : Math.Min (1, (elapsed - delay) / time);
		Vector3 jitter = new Vector3 (Random.Range (-shake.x, shake.x), Random.Range (-shake.y, shake.y), 0) * (1 - p);
		if (local) {
			transform.localPosition = from + (to - from) * p + jitter;
		} else {
			transform.position = from + (to - from) * p + jitter;
		}
		Callback ("onupdate");
		if (p >= 1 && !stopped) {
			stopped = true;
			Destroy (this);
			Callback ("oncomplete");
		}
	}

	void Callback (string name) {
		if (args.Contains (name)) {
			GameObject target = args.Contains (name + "target") ? (GameObject)args [name + "target"] : gameObject;
			target.SendMessage ((string)args [name], args [name + "params"]);
		}
	}
}

// A device stand-in: it only keeps what the scripts set.
public static class AndroidStatusBar {
	public enum States {
		Unknown,
		Visible,
		VisibleOverContent,
		TranslucentOverContent,
		Hidden
	}

	public static bool dimmed;
	public static States statusBarState = States.Unknown;
}
