// Stand-in for the Unity engine: the part of UnityEngine that the game's scripts call, with its
// object lifecycle (Awake, OnEnable, Start, Update, FixedUpdate, OnDisable, OnDestroy), coroutines,
// Invoke, scene loading and PlayerPrefs. Nothing is drawn and there is no physics. Members marked
// "stand-in's own" are not Unity's: the example host uses them to play frames, press keys, tilt and
// build the scenes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		[NonSerialized] internal bool destroyed;

		public string name
		{
			get { return this is Component c ? c.gameObject._name : _name; }
			set { if (this is Component c) c.gameObject._name = value; else _name = value; }
		}

		static bool Alive(Object o) { return (object)o != null && !o.destroyed; }
		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? (object)a == b : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// Only a GameObject is destroyed, and at once; Unity also removes a component passed to
		/// it, and it destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { if (obj is GameObject g) Engine.Destroy(g); }
		/// <summary>
		/// This sets the flag on any object, while Unity applies it to roots only; here a kept
		/// child still goes with its root, since a load checks roots alone.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((target as Component)?.gameObject ?? (GameObject)target).kept = true; }
		public static GameObject Instantiate(GameObject original) { return Engine.Clone(original, null); }
		public static GameObject Instantiate(GameObject original, Transform parent) { return Engine.Clone(original, parent); }

		/// <summary>Components of type T on active objects.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		internal bool active = true, kept;
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = Attach(new Transform());
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; Engine.Sync(this); }
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T AddComponent<T>() where T : Component, new()
		{
			var c = Attach(new T());
			Engine.Sync(this);
			return c;
		}

		internal T Attach<T>(T c) where T : Component { c.go = this; components.Add(c); return c; }

		/// <summary>Calls the method on every script of this object, private ones too.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			var found = false;
			foreach (var b in components.OfType<MonoBehaviour>().ToList())
			{
				var m = b.GetType().GetMethod(methodName, Engine.Any);
				if (m == null) continue;
				found = true;
				m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
			}
			if (!found) Debug.Log("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }

		/// <summary>Components of type T on this object and its active children.</summary>
		public T[] GetComponentsInChildren<T>()
		{
			return Engine.Tree(go).Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled { get { return _enabled; } set { _enabled = value; Engine.Sync(go); } }
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform _parent;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		/// <summary>Keeps the local position and rotation, so the object moves with its new parent.</summary>
		public void SetParent(Transform p)
		{
			// The local values stay and the world position changes, unlike Unity's parent setter
			// and one-argument SetParent, which keep the world position.
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			Engine.Sync(go);
		}

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }

		public void LookAt(Transform target)
		{
			var d = target.position - position;
			rotation = Quaternion.From(N.Quaternion.CreateFromYawPitchRoll(MathF.Atan2(d.x, d.z), -MathF.Atan2(d.y, MathF.Sqrt(d.x * d.x + d.z * d.z)), 0));
		}
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, on, started;
		[NonSerialized] internal List<Routine> routines = new List<Routine>();
		[NonSerialized] internal List<KeyValuePair<string, double>> invokes = new List<KeyValuePair<string, double>>();

		internal class Routine { public IEnumerator body; public string name; public double until; public bool real; public int frame; }

		/// <summary>Runs the coroutine to its first yield at once.</summary>
		public void StartCoroutine(IEnumerator routine) { Begin(routine, null); }
		public void StartCoroutine(string methodName) { Begin((IEnumerator)Engine.Call(this, methodName), methodName); }
		public void StopCoroutine(string methodName) { routines.RemoveAll(r => r.name == methodName); }
		public void StopCoroutine(IEnumerator routine) { routines.RemoveAll(r => r.body == routine); }

		/// <summary>Calls the method after the delay in scaled time, so not while Time.timeScale is 0.</summary>
		public void Invoke(string methodName, float time) { invokes.Add(new KeyValuePair<string, double>(methodName, Engine.time + time)); }

		void Begin(IEnumerator body, string name)
		{
			var r = new Routine { body = body, name = name };
			routines.Add(r);
			Advance(r);
		}

		void Advance(Routine r)
		{
			if (!r.body.MoveNext()) { routines.Remove(r); return; }
			r.frame = Engine.frame;
			r.real = r.body.Current is WaitForSecondsRealtime;
			// Any other yielded value, null or a nested IEnumerator, waits one frame; Unity runs a
			// yielded IEnumerator to its end first.
			r.until = (r.real ? Engine.realtime : Engine.time) + ((r.body.Current as WaitForSeconds)?.seconds ?? (r.body.Current as WaitForSecondsRealtime)?.seconds ?? 0);
		}

		internal void Tick()
		{
			foreach (var i in invokes.Where(i => i.Value <= Engine.time + 1e-6).ToList())
			{
				invokes.Remove(i);
				if (!destroyed) Engine.Call(this, i.Key);
			}
			foreach (var r in routines.ToList())
				if (routines.Contains(r) && r.frame < Engine.frame && (r.real ? Engine.realtime : Engine.time) >= r.until - 1e-6) Advance(r);
		}
	}

	public sealed class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public sealed class WaitForSecondsRealtime { internal float seconds; public WaitForSecondsRealtime(float time) { seconds = time; } }

	/// <summary>The frame loop and the lifecycle messages.</summary>
	static class Engine
	{
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		internal static double time, realtime;
		internal static int frame;
		internal static string scene = "", pending;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static object Call(object target, string name)
		{
			var key = (target.GetType(), name);
			if (!methods.TryGetValue(key, out var m)) methods[key] = m = target.GetType().GetMethod(name, Any, null, Type.EmptyTypes, null);
			return m?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		internal static IEnumerable<GameObject> Tree(GameObject g)
		{
			return new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));
		}

		/// <summary>
		/// Brings every script under g in line with its object's state: Awake the first time the
		/// object is active, then OnEnable or OnDisable as it turns on or off. The whole hierarchy
		/// counts as active before the first Awake runs.
		/// </summary>
		internal static void Sync(GameObject g)
		{
			if (loading || (object)g == null) return;
			foreach (var b in Tree(g).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
			{
				var live = b.go.activeInHierarchy;
				if (live && !b.awoken) { b.awoken = true; Call(b, "Awake"); live = b.go.activeInHierarchy; }
				var on = live && b.enabled && !b.destroyed;
				if (on == b.on) continue;
				b.on = on;
				if (!live) b.routines.Clear();
				Call(b, on ? "OnEnable" : "OnDisable");
			}
		}

		internal static void Destroy(GameObject g)
		{
			if (!g) return;
			g.destroyed = true;
			Sync(g);
			foreach (var o in Tree(g).ToList())
			{
				foreach (var b in o.components.OfType<MonoBehaviour>()) if (b.awoken) Call(b, "OnDestroy");
				o.destroyed = true;
				o.components.ForEach(c => c.destroyed = true);
				objects.Remove(o);
			}
			g.transform._parent?.children.Remove(g.transform);
		}

		/// <summary>Copies the object, its children and its components' fields; references inside it point into the copy.</summary>
		internal static GameObject Clone(GameObject original, Transform parent)
		{
			var map = new Dictionary<Object, Object>();
			var copy = Copy(original, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)))
				for (var t = pair.Key.GetType(); t != typeof(Object); t = t.BaseType)
					foreach (var f in t.GetFields(Any | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized))
					{
						var v = f.GetValue(pair.Key);
						// Every field not marked NonSerialized is copied, private ones too, and
						// arrays and lists are shared with the original, with only direct Object
						// references remapped. Unity's Instantiate copies serialized fields only,
						// and copies arrays and lists as well.
						f.SetValue(pair.Value, v is Object o && map.ContainsKey(o) ? map[o] : v);
					}
			copy.transform.SetParent(parent);
			return copy;
		}

		static GameObject Copy(GameObject o, Dictionary<Object, Object> map)
		{
			var g = new GameObject(o.name) { active = o.active };
			map[o] = g;
			map[o.transform] = g.transform;
			g.transform.localPosition = o.transform.localPosition;
			g.transform.localRotation = o.transform.localRotation;
			foreach (var c in o.components.Where(c => !(c is Transform)))
				map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (var child in o.transform.children)
			{
				var gc = Copy(child.gameObject, map);
				gc.transform._parent = g.transform;
				g.transform.children.Add(gc.transform);
			}
			return g;
		}

		static void Load()
		{
			if (pending == null) return;
			foreach (var g in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) Destroy(g);
			scene = pending;
			pending = null;
			loading = true;
			try { SceneManagement.SceneManager.sceneBuilder?.Invoke(scene); }
			finally { loading = false; }
			foreach (var g in objects.Where(o => o.transform.parent == null).ToList()) Sync(g);
		}

		/// <summary>One frame: a pending scene load, Start, FixedUpdate while time runs, Update, then Invokes and coroutines.</summary>
		internal static void Step()
		{
			Load();
			frame++;
			// Each frame is exactly one fixed step, so it gets one FixedUpdate while time runs; in
			// Unity the frame length varies, and a frame may hold several FixedUpdates or none.
			time += Time.fixedDeltaTime * Time.timeScale;
			realtime += Time.fixedDeltaTime;
			var live = objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.on).ToList();
			foreach (var b in live.Where(b => b.on && !b.started).ToList()) { b.started = true; Call(b, "Start"); }
			if (Time.timeScale > 0) foreach (var b in live.Where(b => b.on).ToList()) Call(b, "FixedUpdate");
			foreach (var b in live.Where(b => b.on).ToList()) Call(b, "Update");
			foreach (var b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList()) b.Tick();
			Input.down.Clear();
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;

		/// <summary>Stand-in's own: plays frames of fixedDeltaTime for the given seconds, one frame at least.</summary>
		public static void Play(float seconds)
		{
			// At a fixedDeltaTime of 0.02, 1 second gives 50 frames and 0 seconds gives 1 frame,
			// which is how each command plays a single frame.
			var frames = Math.Max(1, (int)Math.Round(seconds / fixedDeltaTime));
			for (var i = 0; i < frames; i++) Engine.Step();
		}
	}

	public enum KeyCode { Return, LeftControl, RightControl }

	public static class Input
	{
		internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// A pressed key counts only during the next frame, for GetKey as for GetKeyDown; Unity's
		/// GetKey stays true for as long as the key is held.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }

		/// <summary>The setter is the stand-in's own: it tilts the device.</summary>
		public static Vector3 acceleration { get; set; }

		/// <summary>Stand-in's own: holds the key down during the next frame.</summary>
		public static void PressKey(KeyCode key) { down.Add(key); }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }
		internal static Vector3 From(N.Vector3 v) { return new Vector3(v.X, v.Y, v.Z); }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return From(a.n + b.n); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return From(a.n - b.n); }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity { get { return From(N.Quaternion.Identity); } }
		N.Quaternion n { get { return new N.Quaternion(x, y, z, w); } }
		internal static Quaternion From(N.Quaternion q) { return new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W }; }

		/// <summary>Degrees; z first, then x, then y, as in Unity.</summary>
		public static Quaternion Euler(Vector3 euler)
		{
			const float rad = MathF.PI / 180;
			return From(N.Quaternion.CreateFromYawPitchRoll(euler.y * rad, euler.x * rad, euler.z * rad));
		}

		public static Quaternion Inverse(Quaternion q) { return From(N.Quaternion.Inverse(q.n)); }
		public static Quaternion operator *(Quaternion a, Quaternion b) { return From(a.n * b.n); }
		public static Vector3 operator *(Quaternion q, Vector3 v) { return Vector3.From(N.Vector3.Transform(v.n, q.n)); }
	}

	public static class Mathf
	{
		public static float Abs(float f) { return Math.Abs(f); }
		/// <summary>
		/// Math.Clamp throws when min is above max; Unity's Mathf.Clamp does not throw.
		/// </summary>
		public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) { return random.Next(minInclusive, maxExclusive); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application
	{
		public static event Action quitting;
		public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }
		public static void Quit() { Console.WriteLine("Application.Quit"); quitting?.Invoke(); }
	}

	public static class QualitySettings
	{
		static int level;
		public static void SetQualityLevel(int index) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	/// <summary>Kept in the file PlayerPrefs.txt in the working folder, one "key=type:value" a line.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> All
		{
			get
			{
				if (prefs == null)
					prefs = File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return prefs;
			}
		}

		static void Set(string key, string value)
		{
			All[key] = value;
			// Each change is written to the file at once; Unity writes on Save or on quit.
			Save();
		}

		static void Save() { File.WriteAllLines(file, All.Select(p => p.Key + "=" + p.Value)); }

		static string Get(string key, char type)
		{
			return All.TryGetValue(key, out var v) && v[0] == type ? v.Substring(2) : null;
		}

		public static bool HasKey(string key) { return All.ContainsKey(key); }
		public static void DeleteKey(string key) { All.Remove(key); Save(); }
		public static void DeleteAll() { All.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static int GetInt(string key, int defaultValue = 0) { var v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v); }
		public static float GetFloat(string key, float defaultValue = 0) { var v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// This takes the first enabled camera with no tag check; Unity's Camera.main needs the
		/// MainCamera tag.
		/// </summary>
		public static Camera main { get { return FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled); } }
	}

	public class Animator : Behaviour
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
	}

	/// <summary>Prints what it plays.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool mute;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// There is no clip length here, so isPlaying stays true until Pause; in Unity it turns
		/// false when the clip ends.
		/// </summary>
		public void Play() { isPlaying = true; Console.WriteLine(name + " plays"); }
		public void Pause() { isPlaying = false; Console.WriteLine(name + " pauses"); }
		public void PlayOneShot(AudioClip clip) { Console.WriteLine(name + " plays " + clip.name); }
	}

	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class HideInInspectorAttribute : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name { get; internal set; } }

	public static class SceneManager
	{
		/// <summary>Stand-in's own: builds the named scene's objects when it loads.</summary>
		public static Action<string> sceneBuilder;

		/// <summary>Takes effect at the start of the next frame.</summary>
		public static void LoadScene(string sceneName) { Engine.pending = sceneName; }
		public static Scene GetActiveScene() { return new Scene { name = Engine.scene }; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void Invoke() { foreach (var c in calls.ToList()) c(); }
	}

	public class UnityEvent<T0>
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (var c in calls.ToList()) c(arg0); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public struct SpriteState { public Sprite pressedSprite; }

	public class Button : Behaviour
	{
		public UnityEvent onClick = new UnityEvent();
		public SpriteState spriteState;
	}

	public class Image : Behaviour { public Sprite sprite; }
	public class Text : Behaviour { public string text = ""; }

	/// <summary>onValueChanged fires only when the value changes.</summary>
	public class Slider : Behaviour
	{
		float _value;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		/// <summary>
		/// The value has no range here; Unity's Slider clamps it to its minimum and maximum, 0 to 1
		/// by default.
		/// </summary>
		public float value { get { return _value; } set { if (_value == value) return; _value = value; onValueChanged.Invoke(value); } }
	}
}
