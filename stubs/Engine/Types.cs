// A plain stand-in for Unity's value types, assets and services that the scripts call: vectors,
// colours, Random, Time, Screen, Application, Resources, audio, textures, materials, WWW, yield
// instructions, Debug and the Android device class. No rendering and no sound are made.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;

		public Vector2 (float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero {
			get { return new Vector2 (0, 0); }
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero {
			get { return new Vector3 (0, 0, 0); }
		}

		public static Vector3 one {
			get { return new Vector3 (1, 1, 1); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b) {
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator - (Vector3 a, Vector3 b) {
			return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator - (Vector3 a) {
			return new Vector3 (-a.x, -a.y, -a.z);
		}

		public static Vector3 operator * (Vector3 a, float d) {
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static float Distance (Vector3 a, Vector3 b) {
			Vector3 d = a - b;
			return (float)Math.Sqrt (d.x * d.x + d.y * d.y + d.z * d.z);
		}
	}

	public struct Quaternion {
		public static Quaternion identity {
			get { return new Quaternion (); }
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color red { get { return new Color (1, 0, 0); } }
		public static Color green { get { return new Color (0, 1, 0); } }
		public static Color blue { get { return new Color (0, 0, 1); } }
		public static Color white { get { return new Color (1, 1, 1); } }
		public static Color yellow { get { return new Color (1, 0.92f, 0.016f); } }
		public static Color gray { get { return new Color (0.5f, 0.5f, 0.5f); } }

		public static bool operator == (Color x, Color y) {
			return Math.Abs (x.r - y.r) + Math.Abs (x.g - y.g) + Math.Abs (x.b - y.b) + Math.Abs (x.a - y.a) < 1e-3f;
		}

		public static bool operator != (Color x, Color y) {
			return !(x == y);
		}
	}

	public struct Color32 {
		public byte r, g, b, a;

		public Color32 (byte r, byte g, byte b, byte a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static implicit operator Color (Color32 c) {
			return new Color (c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
	}

	public static class Random {
		static System.Random rng = new System.Random ();

		// The int form excludes its upper bound.
		public static int Range (int min, int max) {
			return max <= min ? min : rng.Next (min, max);
		}

		public static float Range (float min, float max) {
			return min + (float)rng.NextDouble () * (max - min);
		}
	}

	public static class Time {
		public static float deltaTime;
		public static float time;
	}

	public static class Screen {
		public static int width = 1080;
		public static int height = 1920;
		public static bool fullScreen = true;
		public static int sleepTimeout;

		public static void SetResolution (int width, int height, bool fullscreen) {
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
	}

	public enum RuntimePlatform {
		LinuxPlayer,
		Android,
		IPhonePlayer,
		WindowsPlayer
	}

	public static class Application {
		public static string version = "1.0";
		public static string persistentDataPath = ".";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool runInBackground;
		public static string openedURL;

		// Only records and prints the address.
		public static void OpenURL (string url) {
			openedURL = url;
			Console.WriteLine ("OpenURL: " + url);
		}
	}

	// Load serves what the host registered with Add.
	public static class Resources {
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object> ();

		public static void Add (string path, Object asset) {
			if (asset is GameObject) {
				MarkAsset ((GameObject)asset);
			}
			assets [path] = asset;
		}

		static void MarkAsset (GameObject go) {
			go.asset = true;
			PlayerLoop.objects.Remove (go);
			foreach (Transform child in go.transform.children) {
				MarkAsset (child.gameObject);
			}
		}

		public static Object Load (string path) {
			Object asset;
			return assets.TryGetValue (path, out asset) ? asset : null;
		}

		public static Object Load (string path, Type type) {
			Object asset = Load (path);
			return type.IsInstanceOfType (asset) ? asset : null;
		}

		public static T Load<T> (string path) where T : Object {
			return Load (path) as T;
		}

		public static void UnloadUnusedAssets () {
		}
	}

	public class AudioClip : Object {
	}

	public class Texture : Object {
	}

	public class Material : Object {
		public int renderQueue;
	}

	public class AudioSource : Behaviour {
		public float volume = 1;
		public AudioClip clip;
		public bool isPlaying;
		public AudioClip oneShotClip;

		public void Play () {
			isPlaying = clip != null;
		}

		public void PlayOneShot (AudioClip clip) {
			oneShotClip = clip;
		}

		// Ends what the source plays, its one-shot included.
		public void Stop () {
			isPlaying = false;
			oneShotClip = null;
		}
	}

	public class Renderer : Component {
		public Material[] materials = new Material[0];
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public class WaitForEndOfFrame {
	}

	public class WWWForm {
	}

	// A real HTTP request; a coroutine that yields it resumes when it is done.
	public class WWW {
		static HttpClient client = new HttpClient ();
		Task<string> task;

		public WWW (string url) {
			task = Fetch (client.GetAsync (url));
		}

		public WWW (string url, WWWForm form) {
			task = Fetch (client.PostAsync (url, new FormUrlEncodedContent (new Dictionary<string, string> ())));
		}

		static async Task<string> Fetch (Task<HttpResponseMessage> request) {
			HttpResponseMessage response = await request;
			response.EnsureSuccessStatusCode ();
			return await response.Content.ReadAsStringAsync ();
		}

		public bool isDone {
			get { return task.IsCompleted; }
		}

		public string text {
			get { return task.IsCompletedSuccessfully ? task.Result : string.Empty; }
		}

		public string error {
			get { return task.IsFaulted ? task.Exception.InnerException.Message : null; }
		}
	}

	public enum LogType {
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}

		public static void LogException (Exception e) {
			Console.Error.WriteLine (e);
		}
	}

	// A device stand-in: the build fields of a phone that is no emulator.
	public class AndroidJavaClass {
		public AndroidJavaClass (string className) {
		}

		public T GetStatic<T> (string fieldName) {
			object value = fieldName == "FINGERPRINT" ? "standin/phone/phone:10/1/1:user/release-keys" : (object)default (T);
			return (T)value;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class TooltipAttribute : Attribute {
		public TooltipAttribute (string tooltip) {
		}
	}
}
