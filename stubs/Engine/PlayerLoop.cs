// A plain stand-in for Unity's player loop: the host calls Frame once a frame and Clear for a fresh
// scene. Messages (Awake, Start, Update, LateUpdate, Invoke targets) are found by name, private
// methods included, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class PlayerLoop {
		internal class Timer {
			public MonoBehaviour owner;
			public string method;
			public float due;
			public float repeat;
		}

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Object> destroyQueue = new List<Object> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		internal static List<Timer> timers = new List<Timer> ();
		static Dictionary<string, MethodInfo[]> methods = new Dictionary<string, MethodInfo[]> ();
		static int frameCount;

		// Runs one frame of the given length: starts, updates, coroutines and timers, late updates,
		// end-of-frame work and destroys.
		public static void Frame (float seconds) {
			frameCount++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			Starts ();
			Send ("Update");
			Starts ();
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (Ready (co)) {
					Step (co);
				}
			}
			foreach (Timer t in timers.ToArray ()) {
				if (t.due <= Time.time && timers.Contains (t) && t.owner) {
					if (t.repeat < 0) {
						timers.Remove (t);
					} else {
						t.due += t.repeat;
					}
					Call (t.owner, t.method);
				}
			}
			Starts ();
			Send ("LateUpdate");
			foreach (Coroutine co in coroutines.ToArray ()) {
				if (co.wait is WaitForEndOfFrame && coroutines.Contains (co)) {
					Step (co);
				}
			}
			EndOfFrameDestroys ();
		}

		// Clears every object, timer, coroutine and resource for a fresh scene.
		public static void Clear () {
			foreach (GameObject go in objects) {
				go.destroyed = true;
			}
			objects.Clear ();
			destroyQueue.Clear ();
			coroutines.Clear ();
			timers.Clear ();
			Resources.assets.Clear ();
			Time.time = 0;
		}

		static List<MonoBehaviour> Behaviours () {
			List<MonoBehaviour> list = new List<MonoBehaviour> ();
			foreach (GameObject go in objects.ToArray ()) {
				if (!go.asset && go.activeInHierarchy) {
					foreach (Component c in go.components.ToArray ()) {
						if (c is MonoBehaviour && ((MonoBehaviour)c).enabled && !c.removed) {
							list.Add ((MonoBehaviour)c);
						}
					}
				}
			}
			return list;
		}

		static void Starts () {
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (!mb.started && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Call (mb, "Start");
				}
			}
		}

		static void Send (string message) {
			foreach (MonoBehaviour mb in Behaviours ()) {
				if (mb.started && !mb.removed && mb.enabled && mb.gameObject.activeInHierarchy) {
					Call (mb, message);
				}
			}
		}

		// Calls a method by name, with one argument when the method takes one.
		internal static void Call (object target, string name, object value = null) {
			Type type = target.GetType ();
			string key = type.FullName + ":" + name;
			MethodInfo[] found;
			if (!methods.TryGetValue (key, out found)) {
				List<MethodInfo> list = new List<MethodInfo> ();
				for (Type t = type; t != null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters ().Length <= 1) {
							list.Add (m);
						}
					}
				}
				found = methods [key] = list.ToArray ();
			}
			foreach (MethodInfo m in found) {
				bool one = m.GetParameters ().Length == 1;
				if (one == (value != null) || found.Length == 1) {
					try {
						m.Invoke (target, one ? new object[] { value } : null);
					} catch (TargetInvocationException e) {
						Debug.LogException (e.InnerException);
					}
					return;
				}
			}
		}

		static bool Ready (Coroutine co) {
			if (!coroutines.Contains (co)) {
				return false;
			}
			if (!co.owner || !co.owner.gameObject.activeInHierarchy) {
				coroutines.Remove (co);
				return false;
			}
			if (co.wait is WaitForEndOfFrame || co.frame == frameCount) {
				return false;
			}
			if (co.wait is WaitForSeconds) {
				return Time.time - co.since >= ((WaitForSeconds)co.wait).seconds;
			}
			if (co.wait is WWW) {
				return ((WWW)co.wait).isDone;
			}
			return true;
		}

		internal static void Step (Coroutine co) {
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek ();
				bool more;
				try {
					more = top.MoveNext ();
				} catch (Exception e) {
					Debug.LogException (e);
					break;
				}
				if (!more) {
					co.stack.Pop ();
				} else if (top.Current is IEnumerator) {
					co.stack.Push ((IEnumerator)top.Current);
				} else {
					co.wait = top.Current;
					co.frame = frameCount;
					co.since = Time.time;
					return;
				}
			}
			coroutines.Remove (co);
		}

		static void EndOfFrameDestroys () {
			while (destroyQueue.Count > 0) {
				Object obj = destroyQueue [0];
				destroyQueue.RemoveAt (0);
				if (obj is GameObject) {
					GameObject go = (GameObject)obj;
					if (go.transform.parent != null) {
						go.transform.parent.children.Remove (go.transform);
					}
					DestroyTree (go);
				} else if (obj is Component) {
					Component c = (Component)obj;
					c.removed = true;
					c.destroyed = true;
					c.gameObject.components.Remove (c);
					Forget (c);
				}
			}
		}

		static void DestroyTree (GameObject go) {
			go.destroyed = true;
			objects.Remove (go);
			foreach (Component c in go.components) {
				c.destroyed = true;
				c.removed = true;
				Forget (c);
			}
			foreach (Transform child in go.transform.children) {
				DestroyTree (child.gameObject);
			}
		}

		static void Forget (Component c) {
			timers.RemoveAll (t => t.owner == (object)c);
			coroutines.RemoveAll (co => co.owner == (object)c);
		}
	}
}
