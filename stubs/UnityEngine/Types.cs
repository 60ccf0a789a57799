// Stand-in for the Unity engine, not Unity itself: values, time, input, settings, the application,
// sprites, triggers, sound, animation, the web and OnGUI, with only the members that are called.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 operator * (Vector2 v, float f) { return new Vector2 (v.x * f, v.y * f); }
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z = 0)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3 (0, 0, 0); } }
		public static Vector3 one { get { return new Vector3 (1, 1, 1); } }
		public static Vector3 up { get { return new Vector3 (0, 1, 0); } }
		public static Vector3 right { get { return new Vector3 (1, 0, 0); } }
		public static Vector3 operator + (Vector3 a, Vector3 b) { return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator - (Vector3 a, Vector3 b) { return new Vector3 (a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator * (Vector3 v, float f) { return new Vector3 (v.x * f, v.y * f, v.z * f); }
		public static Vector3 operator * (float f, Vector3 v) { return v * f; }
		public static Vector3 operator / (Vector3 v, float f) { return new Vector3 (v.x / f, v.y / f, v.z / f); }
	}

	public struct Quaternion
	{
		/// <summary>
		/// identity is a default value with no fields here, unlike Unity, where it is the rotation
		/// (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity { get { return new Quaternion (); } }
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color (float r, float g, float b, float a = 1)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white { get { return new Color (1, 1, 1); } }
	}

	public struct Bounds
	{
		public Vector3 center, size;

		public Bounds (Vector3 center, Vector3 size)
		{
			this.center = center;
			this.size = size;
		}

		public Vector3 extents { get { return size / 2; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect (float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)Math.PI / 180;
		public static float Abs (float f) { return Math.Abs (f); }
		public static int Min (int a, int b) { return Math.Min (a, b); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random ();

		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}

		/// <summary>
		/// max is never returned here, since NextDouble stays below 1, unlike Unity's float Range,
		/// which includes max.
		/// </summary>
		public static float Range (float min, float max)
		{
			return min + (float)random.NextDouble () * (max - min);
		}
	}

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { Escape }

	public struct Touch
	{
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		internal static readonly HashSet<string> keys = new HashSet<string> ();

		public static int touchCount { get { return touches.Length; } }

		public static bool GetKeyDown (KeyCode key)
		{
			return GetKeyDown (key.ToString ());
		}

		/// <summary>
		/// Names are matched in lower case, so KeyCode.Escape is looked up as escape; an unknown
		/// name just gives false here, where Unity throws an ArgumentException.
		/// </summary>
		public static bool GetKeyDown (string name)
		{
			return keys.Contains (name.ToLowerInvariant ());
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}

		public static void LogError (object message)
		{
			Console.WriteLine ("Error: " + message);
		}
	}

	// Kept in the file that PLAYERPREFS names (playerprefs.txt in the working folder), a line a key.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string file;

		public static string path {
			get { return file ?? Environment.GetEnvironmentVariable ("PLAYERPREFS") ?? "playerprefs.txt"; }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = File.Exists (path) ? File.ReadAllLines (path).Select (l => l.Split ('\t')).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
				}
				return values;
			}
		}

		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		/// <summary>
		/// A stored value that is not an integer makes int.Parse throw here, where Unity returns
		/// the default.
		/// </summary>
		public static int GetInt (string key, int defaultValue = 0) { return HasKey (key) ? int.Parse (Values [key]) : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return HasKey (key) ? Values [key] : defaultValue; }
		public static void SetInt (string key, int value) { SetString (key, value.ToString ()); }

		/// <summary>
		/// Each set rewrites the whole file at once, whereas Unity writes to disk only on Save or
		/// when the application quits.
		/// </summary>
		public static void SetString (string key, string value)
		{
			Values [key] = value;
			Save ();
		}

		public static void DeleteAll ()
		{
			Values.Clear ();
			Save ();
		}

		public static void Save ()
		{
			File.WriteAllLines (path, Values.Select (p => p.Key + "\t" + p.Value));
		}
	}

	public enum SystemLanguage { English, Italian, Spanish }

	public static class Application
	{
		public static int loadedLevel, targetFrameRate;
		public static string identifier = "com.example.game";

		/// <summary>
		/// Taken from the LANG environment variable rather than the device settings as in Unity;
		/// anything but it or es gives English.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				string lang = Environment.GetEnvironmentVariable ("LANG") ?? "";
				return lang.StartsWith ("it") ? SystemLanguage.Italian : lang.StartsWith ("es") ? SystemLanguage.Spanish : SystemLanguage.English;
			}
		}

		public static void LoadLevel (int index)
		{
			Host.levelToLoad = index;
		}

		public static void Quit ()
		{
			Host.Quit ();
		}

		// A blank grey PNG of the screen's size times superSize.
		public static void CaptureScreenshot (string filename, int superSize)
		{
			int w = Screen.width * superSize, h = Screen.height * superSize;
			MemoryStream raw = new MemoryStream ();
			using (var z = new System.IO.Compression.ZLibStream (raw, System.IO.Compression.CompressionLevel.Fastest, true)) {
				byte[] row = Enumerable.Repeat ((byte)128, w + 1).ToArray ();
				row [0] = 0;
				for (int i = 0; i < h; i++) {
					z.Write (row);
				}
			}
			byte[] header = new byte[13];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian (header, w);
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian (header.AsSpan (4), h);
			header [8] = 8;
			using (FileStream f = File.Create (filename)) {
				f.Write (new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
				Chunk (f, "IHDR", header);
				Chunk (f, "IDAT", raw.ToArray ());
				Chunk (f, "IEND", new byte[0]);
			}
			Debug.Log ("Screenshot saved: " + filename);
		}

		static void Chunk (Stream s, string type, byte[] data)
		{
			byte[] body = System.Text.Encoding.ASCII.GetBytes (type).Concat (data).ToArray ();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body) {
				crc ^= b;
				for (int k = 0; k < 8; k++) {
					crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
				}
			}
			byte[] n = new byte[4], c = new byte[4];
			System.Buffers.Binary.BinaryPrimitives.WriteInt32BigEndian (n, data.Length);
			System.Buffers.Binary.BinaryPrimitives.WriteUInt32BigEndian (c, ~crc);
			s.Write (n);
			s.Write (body);
			s.Write (c);
		}
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier {
			get {
				string id = File.Exists ("/etc/machine-id") ? File.ReadAllText ("/etc/machine-id").Trim () : Environment.MachineName;
				return Convert.ToHexString (System.Security.Cryptography.SHA1.HashData (System.Text.Encoding.UTF8.GetBytes (id))).ToLowerInvariant ();
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 by 1280 size in settable fields; Unity reports the real display through
		/// read-only properties.
		/// </summary>
		public static int width = 720, height = 1280;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main {
			get {
				GameObject g = GameObject.FindGameObjectWithTag ("MainCamera");
				return g == null ? null : g.GetComponent<Camera> ();
			}
		}
	}

	// Art is a blank placeholder: a name and a size in world units.
	public class Sprite : Object
	{
		public string name;
		public Vector2 size;

		public Sprite (string name, float width, float height)
		{
			this.name = name;
			size = new Vector2 (width, height);
		}
	}

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;

		public Bounds bounds {
			get { return transform.WorldBox (sprite == null ? new Vector2 () : sprite.size, new Vector2 ()); }
		}
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size;

		public Bounds bounds { get { return transform.WorldBox (size, offset); } }
	}

	// Triggers: when two colliders' world boxes start to overlap, each object and its parents hear of it.
	public static class Physics2D
	{
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)> ();

		/// <summary>
		/// Unlike Unity, no isTrigger flag or Rigidbody2D is needed and only BoxCollider2D is
		/// checked; a pair that keeps overlapping is entered once, and no exit or stay message is
		/// ever sent.
		/// </summary>
		internal static void Step ()
		{
			List<BoxCollider2D> all = Host.Active ().SelectMany (g => g.components.OfType<BoxCollider2D> ()).ToList ();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)> ();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Bounds a = all [i].bounds, b = all [j].bounds;
					if (a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y) {
						now.Add ((all [i], all [j]));
						if (!touching.Contains ((all [i], all [j]))) {
							Enter (all [i], all [j]);
							Enter (all [j], all [i]);
						}
					}
				}
			}
			touching = now;
		}

		static void Enter (Collider2D self, Collider2D other)
		{
			for (Transform t = self.transform; t != null; t = t.parent) {
				foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour> ().ToList ()) {
					Host.Send (b, "OnTriggerEnter2D", other);
				}
			}
		}
	}

	public class AudioClip : Object
	{
		public string name;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, isPlaying;

		/// <summary>
		/// Play only sets isPlaying; no sound is made and the flag never drops when a clip ends,
		/// unlike Unity.
		/// </summary>
		public void Play () { isPlaying = true; }
		public void Stop () { isPlaying = false; }
	}

	public class Animator : Behaviour
	{
		public string trigger;
		public readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public void SetTrigger (string name) { trigger = name; }
		public void SetBool (string name, bool value) { bools [name] = value; }
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	// A real GET through HttpClient, which follows http_proxy; frames go on while it is out.
	public class WWW
	{
		static readonly HttpClient client = new HttpClient ();
		internal static int pending;
		readonly Task<string> request;
		public readonly string url;

		public WWW (string url)
		{
			this.url = url;
			Interlocked.Increment (ref pending);
			request = client.GetStringAsync (url);
			request.ContinueWith (t => Interlocked.Decrement (ref pending));
		}

		public bool isDone { get { return request.IsCompleted; } }
		public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
	}

	public static class JsonUtility
	{
		public static T FromJson<T> (string json)
		{
			return JsonSerializer.Deserialize<T> (json, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	public enum TextAnchor { MiddleCenter }

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;

		public GUIStyle ()
		{
		}

		public GUIStyle (GUIStyle other)
		{
			fontSize = other.fontSize;
			alignment = other.alignment;
		}
	}

	public class GUISkin
	{
		public GUIStyle window = new GUIStyle (), button = new GUIStyle (), label = new GUIStyle ();
	}

	public class Event
	{
		public static Event current = new Event ();

		/// <summary>
		/// Does nothing here; in Unity it marks the event as used so later GUI code skips it.
		/// </summary>
		public void Use ()
		{
		}
	}

	// What OnGUI draws is kept in drawn for the host; a button is true in the frame the host presses it.
	public static class GUI
	{
		public delegate void WindowFunction (int id);
		public static GUISkin skin = new GUISkin ();
		public static readonly List<string> drawn = new List<string> ();
		internal static string pressed;

		public static Rect Window (int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			drawn.Add ("window: " + text);
			func (id);
			return clientRect;
		}

		public static void Label (Rect position, string text, GUIStyle style)
		{
			drawn.Add ("label: " + text);
		}

		public static bool Button (Rect position, string text, GUIStyle style)
		{
			drawn.Add ("button: " + text);
			return pressed == text;
		}
	}
}
