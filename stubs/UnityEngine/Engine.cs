// Stand-in for the Unity engine, not Unity itself: objects, components, transforms, messages,
// coroutines, triggers and levels, with only the members that the game and the other stand-ins
// call. Host is the host's side (what the Unity player does): levels, frames and input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public static bool operator == (Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		/// <summary>
		/// Only a GameObject can be copied here and the rotation argument is ignored, while Unity
		/// also clones a component's object and applies the rotation.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			Host.building++;
			GameObject copy = Clone ((GameObject)original, null);
			Host.building--;
			copy.name += "(Clone)";
			copy.transform.position = position;
			Host.Activate (copy);
			return copy;
		}

		static GameObject Clone (GameObject source, Transform parent)
		{
			GameObject copy = new GameObject (source.name) { tag = source.tag, layer = source.layer };
			copy.activeSelf = source.activeSelf;
			copy.transform.SetParent (parent, false);
			copy.transform.Copy (source.transform);
			foreach (Component c in source.components.Skip (1)) {
				// This is a shallow copy, so a component field pointing into the original keeps
				// pointing there, while Unity repoints such references at the matching copy.
				Component k = (Component)c.MemberwiseClone ();
				k.gameObject = copy;
				if (k is MonoBehaviour m) {
					m.awoken = m.started = m.enabledNow = false;
				}
				copy.components.Add (k);
			}
			foreach (Transform child in source.transform.children) {
				Clone (child.gameObject, copy.transform);
			}
			return copy;
		}

		public static void Destroy (Object obj)
		{
			Host.doomed.Add (obj);
		}

		public static void DontDestroyOnLoad (Object target)
		{
			((GameObject)target).transform.Root ().gameObject.kept = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			return Host.Active ().SelectMany (g => g.components).FirstOrDefault (type.IsInstanceOfType);
		}
	}

	public class GameObject : Object
	{
		public string name;
		/// <summary>
		/// Any tag string is accepted here, unlike Unity, which throws when a tag that is not
		/// defined is set.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf = true;
		internal bool kept, prefab;
		internal readonly List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			components.Add (new Transform { gameObject = this });
			Host.roots.Add (transform);
		}

		public Transform transform { get { return (Transform)components [0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return activeSelf && !prefab && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T GetComponent<T> ()
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add (c);
			Host.Activate (this);
			return c;
		}

		public void SetActive (bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (was && !activeInHierarchy) {
				Host.Deactivate (this);
			} else if (!was) {
				Host.Activate (this);
			}
		}

		/// <summary>
		/// Only the name is matched here, while Unity's Find also takes a path with slashes.
		/// </summary>
		public static GameObject Find (string name)
		{
			return Host.Active ().FirstOrDefault (g => g.name == name);
		}

		public static GameObject FindGameObjectWithTag (string tag)
		{
			return Host.Active ().FirstOrDefault (g => g.tag == tag);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}
	}

	public class Behaviour : Component
	{
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string method;
		internal float at, rate = -1;
		internal int frame;
		internal WWW www;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, enabledNow;

		public static void print (object message)
		{
			Debug.Log (message);
		}

		public Coroutine StartCoroutine (string methodName)
		{
			IEnumerator routine = (IEnumerator)GetType ().GetMethod (methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke (this, null);
			Coroutine c = StartCoroutine (routine);
			c.method = methodName;
			return c;
		}

		public Coroutine StartCoroutine (IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			Host.routines.Add (c);
			Host.Step (c);
			return c;
		}

		public void StopCoroutine (string methodName)
		{
			Host.routines.RemoveAll (c => c.owner == this && c.method == methodName && c.routine != null);
		}

		public void Invoke (string methodName, float time)
		{
			Host.routines.Add (new Coroutine { owner = this, method = methodName, at = Time.time + time });
		}

		public void InvokeRepeating (string methodName, float time, float repeatRate)
		{
			Host.routines.Add (new Coroutine { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		}

		public void CancelInvoke ()
		{
			Host.routines.RemoveAll (c => c.owner == this && c.routine == null);
		}
	}

	public class Transform : Component
	{
		internal Transform parentNode;
		internal readonly List<Transform> children = new List<Transform> ();
		Vector3 local;
		/// <summary>
		/// Only a turn about z is kept, unlike Unity's full 3D rotation.
		/// </summary>
		float angle;
		Vector3 scale = Vector3.one;

		public Transform parent {
			get { return parentNode; }
			set { SetParent (value, true); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild (int index)
		{
			return children [index];
		}

		/// <summary>
		/// Only direct children are matched here, while Unity's Transform.Find also follows a path
		/// such as a/b.
		/// </summary>
		public Transform Find (string name)
		{
			return children.FirstOrDefault (c => c.gameObject.name == name);
		}

		internal Transform Root ()
		{
			return parentNode == null ? this : parentNode.Root ();
		}

		internal void Copy (Transform other)
		{
			local = other.local;
			angle = other.angle;
			scale = other.scale;
		}

		public void SetParent (Transform newParent, bool worldPositionStays)
		{
			Vector3 p = position, s = LossyScale ();
			float a = eulerAngles.z;
			if (parentNode != null) {
				parentNode.children.Remove (this);
			} else {
				Host.roots.Remove (this);
			}
			parentNode = newParent;
			if (newParent != null) {
				newParent.children.Add (this);
			} else if (!gameObject.prefab) {
				Host.roots.Add (this);
			}
			if (worldPositionStays) {
				Vector3 ps = newParent == null ? Vector3.one : newParent.LossyScale ();
				position = p;
				eulerAngles = new Vector3 (0, 0, a);
				scale = new Vector3 (s.x / ps.x, s.y / ps.y, s.z / ps.z);
			}
		}

		// The world matrix [a c x; b d y] of this transform: the parent's, then move, turn about z, scale.
		internal float[] Matrix ()
		{
			float r = angle * Mathf.Deg2Rad, cos = (float)Math.Cos (r), sin = (float)Math.Sin (r);
			float[] m = { cos * scale.x, sin * scale.x, -sin * scale.y, cos * scale.y, local.x, local.y };
			return parentNode == null ? m : Multiply (parentNode.Matrix (), m);
		}

		static float[] Multiply (float[] p, float[] m)
		{
			return new float[] {
				p [0] * m [0] + p [2] * m [1], p [1] * m [0] + p [3] * m [1],
				p [0] * m [2] + p [2] * m [3], p [1] * m [2] + p [3] * m [3],
				p [0] * m [4] + p [2] * m [5] + p [4], p [1] * m [4] + p [3] * m [5] + p [5]
			};
		}

		// The world box around a local box of the given size and centre.
		internal Bounds WorldBox (Vector2 size, Vector2 offset)
		{
			float[] m = Matrix ();
			float minX = float.MaxValue, minY = float.MaxValue, maxX = float.MinValue, maxY = float.MinValue;
			for (int i = 0; i < 4; i++) {
				float x = offset.x + (i % 2 == 0 ? -size.x : size.x) / 2, y = offset.y + (i < 2 ? -size.y : size.y) / 2;
				float wx = m [0] * x + m [2] * y + m [4], wy = m [1] * x + m [3] * y + m [5];
				minX = Math.Min (minX, wx);
				maxX = Math.Max (maxX, wx);
				minY = Math.Min (minY, wy);
				maxY = Math.Max (maxY, wy);
			}
			return new Bounds (new Vector3 ((minX + maxX) / 2, (minY + maxY) / 2, position.z), new Vector3 (maxX - minX, maxY - minY, 0));
		}

		Vector3 LossyScale ()
		{
			Vector3 p = parentNode == null ? Vector3.one : parentNode.LossyScale ();
			return new Vector3 (p.x * scale.x, p.y * scale.y, p.z * scale.z);
		}

		public Vector3 position {
			get {
				float[] m = Matrix ();
				return new Vector3 (m [4], m [5], parentNode == null ? local.z : parentNode.position.z + local.z);
			}
			set {
				if (parentNode == null) {
					local = value;
					return;
				}
				float[] m = parentNode.Matrix ();
				float det = m [0] * m [3] - m [2] * m [1], x = value.x - m [4], y = value.y - m [5];
				local = new Vector3 ((m [3] * x - m [2] * y) / det, (m [0] * y - m [1] * x) / det, value.z - parentNode.position.z);
			}
		}

		public Vector3 localPosition {
			get { return local; }
			set { local = value; }
		}

		public Vector3 localScale {
			get { return scale; }
			set { scale = value; }
		}

		public Vector3 eulerAngles {
			// The angle is returned unwrapped, so it can be negative or above 360, while Unity's
			// eulerAngles gives values from 0 up to 360.
			get { return new Vector3 (0, 0, angle + (parentNode == null ? 0 : parentNode.eulerAngles.z)); }
			set { angle = value.z - (parentNode == null ? 0 : parentNode.eulerAngles.z); }
		}

		public void Translate (Vector3 translation)
		{
			// This moves along world axes, while Unity's Translate without a Space argument moves
			// along the object's own axes.
			position += translation;
		}
	}

	// The host's side: levels, frames, input, buttons and the application's pause and quit.
	public static class Host
	{
		internal static readonly List<Transform> roots = new List<Transform> ();
		internal static readonly List<Object> doomed = new List<Object> ();
		internal static readonly List<Coroutine> routines = new List<Coroutine> ();
		static readonly Dictionary<int, Action> builders = new Dictionary<int, Action> ();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		internal static int building, frameCount, levelToLoad = -1;
		public static bool quit;
		public static event Action onFrame;

		public static void Register (int level, Action build)
		{
			builders [level] = build;
		}

		// Starts anew at a level, as a fresh start of the app would.
		public static void Start (int level)
		{
			foreach (Transform root in roots.ToList ()) {
				root.gameObject.kept = false;
			}
			Time.time = 0;
			Time.timeScale = 1;
			quit = false;
			Load (level);
		}

		// Keeps an object out of the level, to be copied by Instantiate.
		public static GameObject Prefab (GameObject g)
		{
			g.prefab = true;
			roots.Remove (g.transform);
			return g;
		}

		public static IEnumerable<GameObject> All ()
		{
			return roots.ToList ().SelectMany (r => Tree (r.gameObject));
		}

		static IEnumerable<GameObject> Tree (GameObject g)
		{
			return new [] { g }.Concat (g.transform.children.ToList ().SelectMany (c => Tree (c.gameObject)));
		}

		internal static IEnumerable<GameObject> Active ()
		{
			return All ().Where (g => g.activeInHierarchy);
		}

		static IEnumerable<MonoBehaviour> Behaviours ()
		{
			return Active ().SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		}

		// Calls a message by name, as Unity does: the class's own method, else its nearest base class's.
		internal static void Send (MonoBehaviour b, string message, params object[] args)
		{
			if (!b.destroyed && b.gameObject.activeInHierarchy) {
				Call (b, message, args);
			}
		}

		static void Call (MonoBehaviour b, string message, params object[] args)
		{
			(Type, string) key = (b.GetType (), message);
			if (!methods.TryGetValue (key, out MethodInfo m)) {
				for (Type t = key.Item1; m == null && t != typeof (MonoBehaviour); t = t.BaseType) {
					m = t.GetMethod (message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				}
				methods [key] = m;
			}
			if (m != null) {
				Run (() => m.Invoke (b, m.GetParameters ().Length == 0 ? null : args));
			}
		}

		internal static void Run (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Exception x = e is TargetInvocationException ? e.InnerException : e;
				Debug.LogError (x.GetType ().Name + ": " + x.Message + "\n" + x.StackTrace.Split ('\n').FirstOrDefault (l => l.Contains (".cs:")));
			}
		}

		internal static void Activate (GameObject g)
		{
			if (building > 0 || !g.activeInHierarchy) {
				return;
			}
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToList ()) {
				if (!b.awoken) {
					b.awoken = true;
					Send (b, "Awake");
				}
				if (!b.enabledNow) {
					b.enabledNow = true;
					Send (b, "OnEnable");
				}
			}
			foreach (Transform child in g.transform.children.ToList ()) {
				Activate (child.gameObject);
			}
		}

		internal static void Deactivate (GameObject g)
		{
			foreach (MonoBehaviour b in Tree (g).SelectMany (o => o.components.OfType<MonoBehaviour> ())) {
				if (b.enabledNow) {
					b.enabledNow = false;
					Call (b, "OnDisable");
				}
			}
		}

		public static void Frame ()
		{
			frameCount++;
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			foreach (MonoBehaviour b in Behaviours ()) {
				if (!b.started && b.gameObject.activeInHierarchy) {
					b.started = true;
					Send (b, "Start");
				}
			}
			Physics2D.Step ();
			foreach (MonoBehaviour b in Behaviours ()) {
				Send (b, "Update");
			}
			foreach (Coroutine c in routines.ToList ()) {
				if (c.owner == null || (c.routine != null && !c.owner.gameObject.activeInHierarchy)) {
					routines.Remove (c);
				} else if (c.frame != frameCount && Time.time >= c.at && (c.www == null || c.www.isDone)) {
					if (c.routine != null) {
						Step (c);
					} else {
						Send (c.owner, c.method);
						c.at += c.rate;
						if (c.rate < 0) {
							routines.Remove (c);
						}
					}
				}
			}
			onFrame?.Invoke ();
			GUI.drawn.Clear ();
			foreach (MonoBehaviour b in Behaviours ()) {
				Send (b, "OnGUI");
			}
			GUI.pressed = null;
			EndOfFrame ();
			Input.touches = new Touch[0];
			Input.keys.Clear ();
		}

		internal static void Step (Coroutine c)
		{
			c.frame = frameCount;
			c.www = null;
			bool more = false;
			Run (() => more = c.routine.MoveNext ());
			if (!more) {
				routines.Remove (c);
			} else {
				object y = c.routine.Current;
				// Any other yielded value, a nested coroutine included, resumes on the next frame,
				// while Unity waits for a yielded coroutine to end.
				c.at = y is WaitForSeconds w ? Time.time + w.seconds : 0;
				c.www = y as WWW;
			}
		}

		static void EndOfFrame ()
		{
			while (doomed.Count > 0) {
				Object o = doomed [0];
				doomed.RemoveAt (0);
				if (o.destroyed) {
					continue;
				}
				// Destroyed behaviours get OnDisable but no OnDestroy, unlike Unity, which also
				// sends OnDestroy.
				if (o is GameObject g) {
					Deactivate (g);
					g.transform.SetParent (null, false);
					roots.Remove (g.transform);
					foreach (GameObject d in Tree (g)) {
						d.destroyed = true;
						d.components.ForEach (c => c.destroyed = true);
					}
				} else if (o is Component c) {
					if (c is MonoBehaviour b && b.enabledNow) {
						b.enabledNow = false;
						Call (b, "OnDisable");
					}
					c.destroyed = true;
					c.gameObject.components.Remove (c);
				}
			}
			if (levelToLoad >= 0) {
				Load (levelToLoad);
			}
		}

		static void Load (int level)
		{
			levelToLoad = -1;
			doomed.AddRange (roots.Where (r => !r.gameObject.kept).Select (r => r.gameObject));
			EndOfFrame ();
			Application.loadedLevel = level;
			List<Transform> before = roots.ToList ();
			building++;
			builders [level] ();
			building--;
			foreach (Transform root in roots.Except (before).ToList ()) {
				Activate (root.gameObject);
			}
		}

		public static void Run (float seconds)
		{
			for (int i = 0; i < Math.Round (seconds * 60) && !quit; i++) {
				Frame ();
			}
		}

		// Runs frames while a web request is out, at most five seconds of the clock.
		public static void Settle ()
		{
			DateTime end = DateTime.Now.AddSeconds (5);
			while (WWW.pending > 0 && DateTime.Now < end && !quit) {
				System.Threading.Thread.Sleep (5);
				Frame ();
			}
		}

		public static void Touch (TouchPhase phase)
		{
			Input.touches = new [] { new Touch { phase = phase } };
		}

		public static void Key (string name)
		{
			Input.keys.Add (name.ToLowerInvariant ());
		}

		// Presses the active button of that name, or the OnGUI button of that label in the next frame.
		public static bool Press (string name)
		{
			UI.Button button = Active ().Where (g => string.Equals (g.name, name, StringComparison.OrdinalIgnoreCase))
				.Select (g => g.GetComponent<UI.Button> ()).FirstOrDefault (b => b != null);
			if (button != null) {
				button.onClick.Invoke ();
				return true;
			}
			GUI.pressed = GUI.drawn.Contains ("button: " + name) ? name : null;
			return GUI.pressed != null;
		}

		public static void Pause (bool paused)
		{
			foreach (MonoBehaviour b in Behaviours ()) {
				Send (b, "OnApplicationPause", paused);
			}
		}

		internal static void Quit ()
		{
			foreach (MonoBehaviour b in Behaviours ()) {
				Send (b, "OnApplicationQuit");
			}
			quit = true;
		}
	}
}
