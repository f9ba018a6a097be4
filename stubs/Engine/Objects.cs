// A plain stand-in for Unity's scene objects (Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform): only what the scripts call. PlayerLoop runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string m_Name = string.Empty;
		internal bool destroyed;

		public virtual string name {
			get { return m_Name; }
			set { m_Name = value; }
		}

		static bool IsNull (Object o) {
			return ReferenceEquals (o, null) || o.destroyed;
		}

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator == (Object a, Object b) {
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return !IsNull (o);
		}

		// Takes effect at the end of the frame.
		public static void Destroy (Object obj) {
			if (!IsNull (obj)) {
				PlayerLoop.destroyQueue.Add (obj);
			}
		}

		public static Object Instantiate (Object original) {
			return Clone.Of (original, null);
		}

		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			T copy = (T)Clone.Of (original, null);
			Clone.GameObjectOf (copy).transform.position = position;
			return copy;
		}

		public static T[] FindObjectsOfType<T> () where T : Object {
			List<T> list = new List<T> ();
			foreach (GameObject go in PlayerLoop.objects) {
				if (go.activeInHierarchy && !go.asset) {
					list.AddRange (go.components.FindAll (c => c is T && !c.removed).ConvertAll (c => (T)(Object)c));
				}
			}
			return list.ToArray ();
		}

		public static T Instantiate<T> (T original) where T : Object {
			return (T)Clone.Of (original, null);
		}

		public static T Instantiate<T> (T original, Transform parent) where T : Object {
			return (T)Clone.Of (original, parent);
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool asset;
		bool m_Active = true;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject (string name) {
			this.name = name;
			transform = new Transform ();
			Attach (transform);
			PlayerLoop.objects.Add (this);
		}

		public GameObject gameObject {
			get { return this; }
		}

		public bool activeSelf {
			get { return m_Active; }
		}

		public bool activeInHierarchy {
			get { return m_Active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			m_Active = value;
		}

		internal void Attach (Component c) {
			c.gameObject = this;
			components.Add (c);
		}

		public T AddComponent<T> () where T : Component, new() {
			return (T)AddComponent (typeof (T));
		}

		public Component AddComponent (Type type) {
			Component c = (Component)Activator.CreateInstance (type, true);
			Attach (c);
			if (!asset && c is MonoBehaviour) {
				PlayerLoop.Call (c, "Awake");
			}
			return c;
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T && !c.removed) {
					return (T)(object)c;
				}
			}
			return default (T);
		}

		public T[] GetComponentsInChildren<T> () {
			List<T> list = new List<T> ();
			Collect (list);
			return list.ToArray ();
		}

		void Collect<T> (List<T> list) {
			if (!activeSelf) {
				return;
			}
			foreach (Component c in components) {
				if (c is T && !c.removed) {
					list.Add ((T)(object)c);
				}
			}
			foreach (Transform child in transform.children) {
				child.gameObject.Collect (list);
			}
		}

		// Calls the method of that name on every behaviour of this object, private ones included.
		public void SendMessage (string methodName, object value = null) {
			foreach (Component c in components.ToArray ()) {
				if (c is MonoBehaviour && !c.removed) {
					PlayerLoop.Call (c, methodName, value);
				}
			}
		}
	}

	public class Component : Object {
		internal bool removed;
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public override string name {
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public string tag {
			get { return gameObject.tag; }
			set { gameObject.tag = value; }
		}

		public T GetComponent<T> () {
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class Coroutine {
		internal Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal MonoBehaviour owner;
		internal object wait;
		internal int frame;
		internal float since;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public Coroutine StartCoroutine (IEnumerator routine) {
			Coroutine co = new Coroutine { owner = this };
			co.stack.Push (routine);
			PlayerLoop.coroutines.Add (co);
			PlayerLoop.Step (co);
			return co;
		}

		public void StopAllCoroutines () {
			PlayerLoop.coroutines.RemoveAll (co => co.owner == (object)this);
		}

		public void Invoke (string methodName, float time) {
			InvokeRepeating (methodName, time, -1);
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate) {
			PlayerLoop.timers.Add (new PlayerLoop.Timer { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
		}

		public void CancelInvoke () {
			PlayerLoop.timers.RemoveAll (t => t.owner == (object)this);
		}

		public void CancelInvoke (string methodName) {
			PlayerLoop.timers.RemoveAll (t => t.owner == (object)this && t.method == methodName);
		}
	}

	public class Transform : Component, IEnumerable {
		internal List<Transform> children = new List<Transform> ();
		Transform m_Parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Vector3 position {
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}

		// Keeps the world position, as Unity does.
		public Transform parent {
			get { return m_Parent; }
			set {
				Vector3 world = position;
				if (m_Parent != null) {
					m_Parent.children.Remove (this);
				}
				m_Parent = value;
				if (value != null) {
					value.children.Add (this);
				}
				position = world;
			}
		}

		public void DetachChildren () {
			foreach (Transform child in children.ToArray ()) {
				child.parent = null;
			}
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			if (index < 0 || index >= children.Count) {
				throw new ArgumentOutOfRangeException ("index", "Transform child out of bounds");
			}
			return children [index];
		}

		public Transform Find (string name) {
			foreach (Transform child in children) {
				if (child.name == name) {
					return child;
				}
			}
			return null;
		}

		public Transform FindChild (string name) {
			return Find (name);
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}
	}

	// Copies a hierarchy with its components and their field values. References to objects inside
	// the copied hierarchy point at their copies; delegates are not copied, as Unity serializes none.
	static class Clone {
		internal static GameObject GameObjectOf (Object o) {
			return o is Component ? ((Component)o).gameObject : (GameObject)o;
		}

		internal static Object Of (Object original, Transform parent) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject copy = Copy (GameObjectOf (original), map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
				}
			}
			if (parent != null) {
				Vector3 local = copy.transform.localPosition;
				copy.transform.parent = parent;
				copy.transform.localPosition = local;
			}
			foreach (Object o in map.Values) {
				if (o is MonoBehaviour) {
					PlayerLoop.Call (o, "Awake");
				}
			}
			return map [original];
		}

		static GameObject Copy (GameObject source, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (map.Count == 0 ? source.name + "(Clone)" : source.name);
			map [source] = copy;
			map [source.transform] = copy.transform;
			copy.tag = source.tag;
			copy.SetActive (source.activeSelf);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform) && !c.removed) {
					Component cc = (Component)Activator.CreateInstance (c.GetType (), true);
					copy.Attach (cc);
					map [c] = cc;
				}
			}
			foreach (Transform child in source.transform.children) {
				GameObject cc = Copy (child.gameObject, map);
				cc.transform.parent = copy.transform;
				cc.transform.localPosition = child.localPosition;
			}
			return copy;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType (); t != typeof (MonoBehaviour) && t != typeof (Behaviour) && t != typeof (Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!typeof (Delegate).IsAssignableFrom (f.FieldType)) {
						f.SetValue (to, Remap (f.GetValue (from), map));
					}
				}
			}
			if (to is Behaviour) {
				((Behaviour)to).enabled = ((Behaviour)from).enabled;
			}
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			if (value is Object && map.ContainsKey ((Object)value)) {
				return map [(Object)value];
			}
			if (value is Array) {
				Array a = (Array)((Array)value).Clone ();
				for (int i = 0; i < a.Length; i++) {
					a.SetValue (Remap (a.GetValue (i), map), i);
				}
				return a;
			}
			if (value is IList && value.GetType ().IsGenericType) {
				IList list = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in (IList)value) {
					list.Add (Remap (item, map));
				}
				return list;
			}
			return value;
		}
	}
}
