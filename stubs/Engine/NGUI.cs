// A plain stand-in for the NGUI widgets and helpers that the scripts call, in the global namespace as
// NGUI has them. Nothing is drawn: the widgets only hold their state, and the host delivers touches
// through UICamera.Notify.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public class UIEventListener : MonoBehaviour {
	public delegate void VoidDelegate (GameObject go);

	public VoidDelegate onClick;

	public static UIEventListener Get (GameObject go) {
		UIEventListener listener = go.GetComponent<UIEventListener> ();
		return listener != null ? listener : go.AddComponent<UIEventListener> ();
	}

	void OnClick () {
		if (onClick != null) {
			onClick (gameObject);
		}
	}
}

public static class UICamera {
	// How a touch reaches an object: the message goes to every behaviour on it, if it is active.
	public static void Notify (GameObject go, string funcName, object obj) {
		if (NGUITools.GetActive (go)) {
			go.SendMessage (funcName, obj);
		}
	}
}

// A method of a behaviour called by name, its argument read from another object's field.
public class EventDelegate {
	public class Parameter {
		public Object obj;
		public string field;

		public Parameter (Object obj, string field) {
			this.obj = obj;
			this.field = field;
		}

		public object value {
			get {
				Type t = obj.GetType ();
				PropertyInfo p = t.GetProperty (this.field);
				return p != null ? p.GetValue (obj) : t.GetField (this.field).GetValue (obj);
			}
		}
	}

	public MonoBehaviour target;
	public string methodName;
	public Parameter[] parameters;

	public EventDelegate (MonoBehaviour target, string methodName, params Parameter[] parameters) {
		this.target = target;
		this.methodName = methodName;
		this.parameters = parameters;
	}

	public void Execute () {
		if (target) {
			PlayerLoop.Call (target, methodName, parameters.Length > 0 ? parameters [0].value : null);
		}
	}

	public static void Execute (List<EventDelegate> list) {
		foreach (EventDelegate del in list.ToArray ()) {
			del.Execute ();
		}
	}
}

public class UIDrawCall : Object {
	public int renderQueue;
}

public class UIAtlas : Object {
}

public class UIWidget : MonoBehaviour {
	public int height = 100;
	public Color color = Color.white;
	// Set by a renderer; here the host may set it.
	public UIDrawCall drawCall;

	public void MakePixelPerfect () {
	}
}

public class UILabel : UIWidget {
	public string text = string.Empty;
	public int fontSize = 25;
	public bool applyGradient;
}

public class UISprite : UIWidget {
	public UIAtlas atlas;
	public string spriteName = string.Empty;
	public float fillAmount = 1;
}

public class UITexture : UIWidget {
	public Texture mainTexture;
}

public class UIButton : MonoBehaviour {
	public Color defaultColor = Color.white;
	public string normalSprite = string.Empty;
	public List<EventDelegate> onClick = new List<EventDelegate> ();

	void OnClick () {
		EventDelegate.Execute (onClick);
	}
}

public class UIInput : MonoBehaviour {
	public string value = string.Empty;
}

public class UIPopupList : MonoBehaviour {
	public string value = string.Empty;
}

public class UIToggle : MonoBehaviour {
	public static UIToggle current;

	public int group;
	public List<EventDelegate> onChange = new List<EventDelegate> ();
	bool mValue;

	// A change runs onChange; one turned on in a group turns the others of the group off.
	public bool value {
		get { return mValue; }
		set {
			if (mValue == value) {
				return;
			}
			mValue = value;
			if (value && group != 0) {
				foreach (UIToggle other in Object.FindObjectsOfType<UIToggle> ()) {
					if (other != this && other.group == group) {
						other.value = false;
					}
				}
			}
			UIToggle before = current;
			current = this;
			EventDelegate.Execute (onChange);
			current = before;
		}
	}

	// A click flips it; in a group it only sets it.
	void OnClick () {
		value = group != 0 ? true : !value;
	}
}

public class UIProgressBar : MonoBehaviour {
	public static UIProgressBar current;

	public List<EventDelegate> onChange = new List<EventDelegate> ();
	float mValue;

	public float value {
		get { return mValue; }
		set {
			float v = Math.Clamp (value, 0f, 1f);
			if (v == mValue) {
				return;
			}
			mValue = v;
			UIProgressBar before = current;
			current = this;
			EventDelegate.Execute (onChange);
			current = before;
		}
	}
}

public class UISlider : UIProgressBar {
}

public class UIScrollBar : UISlider {
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
}

public class UIScrollView : MonoBehaviour {
	public UIPanel panel {
		get { return GetComponent<UIPanel> (); }
	}
}

// Tweens are not played: nothing is drawn.
public class UIPlayTween : MonoBehaviour {
	public void Play (bool forward) {
	}
}

public class UISpriteAnimation : MonoBehaviour {
	public bool loop = true;
	public int framesPerSecond = 30;
}

public class UIDragDropItem : MonoBehaviour {
	// The host's entry: the item is dropped on the surface.
	public void DropOn (GameObject surface) {
		OnDragDropRelease (surface);
	}

	protected virtual void OnDragDropRelease (GameObject surface) {
	}
}

public static class NGUITools {
	public static GameObject AddChild (GameObject parent, GameObject prefab) {
		GameObject go = prefab != null ? (GameObject)Object.Instantiate (prefab) : new GameObject ("GameObject");
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static UISprite AddSprite (GameObject go, UIAtlas atlas, string spriteName) {
		UISprite sprite = AddChild (go, null).AddComponent<UISprite> ();
		sprite.name = "Sprite";
		sprite.atlas = atlas;
		sprite.spriteName = spriteName;
		return sprite;
	}

	public static bool GetActive (GameObject go) {
		return go && go.activeInHierarchy;
	}
}

public static class NGUIDebug {
	public static void Log (string text) {
		Debug.Log (text);
	}
}
