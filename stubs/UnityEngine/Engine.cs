// Stand-in for the Unity engine's player loop, with the host's part: the frame loop, scene builders,
// prefabs and a reset for tests. Also Time, Debug, Application, Screen, Input, SceneManager, PlayerPrefs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public float due, rate; }

		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<(Object obj, float due)> destroyQueue = new List<(Object, float)> ();
		internal static List<Invocation> invokes = new List<Invocation> ();
		internal static List<Coroutine> coroutines = new List<Coroutine> ();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action> ();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();
		static string pendingScene;
		static GameObject pressed;
		static int frame;

		/// <summary>Seconds of game time one Frame() advances.</summary>
		public static float frameTime = 1f / 30f;
		internal static bool quit;
		/// <summary>Exceptions thrown by the game's messages, logged and kept, as the engine goes on.</summary>
		public static readonly List<Exception> errors = new List<Exception> ();

		// ---------- host ----------
		public static void Reset ()
		{
			foreach (GameObject go in objects.ToArray ()) MarkDestroyed (go);
			objects.Clear (); destroyQueue.Clear (); invokes.Clear (); coroutines.Clear (); scenes.Clear (); errors.Clear ();
			pendingScene = null; pressed = null; quit = false; frame = 0;
			SceneManager.active = "";
			Time.time = Time.fixedTime = 0f; Time.deltaTime = frameTime;
			Physics.Reset ();
			Application.openedURLs.Clear ();
			Input.Reset ();
			PlayerPrefs.Use (null);
		}

		/// <summary>Registers the code that lays out what the scene of this name holds.</summary>
		public static void AddScene (string name, Action build) { scenes[name] = build; }

		/// <summary>Opens the first scene, as the player does at launch (no OnLevelWasLoaded).</summary>
		public static void Open (string name)
		{
			SceneManager.active = name;
			// A name with no builder becomes the active scene with nothing built, so a LoadScene
			// to it still clears the old scene, whereas Unity refuses to load a scene that is not
			// in the build and keeps the current one.
			if (scenes.TryGetValue (name, out Action build)) build ();
		}

		/// <summary>A GameObject kept outside every scene, as a prefab asset: no messages, not found.</summary>
		public static GameObject Prefab (string name) { return new GameObject (name) { prefab = true }; }

		public static void Run (float seconds)
		{
			float end = Time.time + seconds - frameTime / 2;
			while (Time.time < end && !quit) Frame ();
		}

		public static void Frame ()
		{
			float target = Time.time + frameTime;
			while (Time.fixedTime + Time.fixedDeltaTime <= target + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.time = Time.fixedTime;
				Time.deltaTime = Time.fixedDeltaTime;
				RunStarts ();
				Broadcast ("FixedUpdate");
				Physics.Step ();
				RunCoroutines (true);
			}
			Time.time = target;
			Time.deltaTime = frameTime;
			RunStarts ();
			MouseEvents ();
			Broadcast ("Update");
			RunInvokes ();
			RunCoroutines (false);
			Broadcast ("LateUpdate");
			EndOfFrame ();
			frame++;
		}

		// ---------- messages ----------
		internal static MethodInfo Method (Type type, string name)
		{
			if (methods.TryGetValue ((type, name), out MethodInfo m)) return m;
			for (Type t = type; m == null && t != null && t != typeof (MonoBehaviour); t = t.BaseType)
				m = t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where (x => x.Name == name && x.GetParameters ().Length <= 1).OrderByDescending (x => x.GetParameters ().Length).FirstOrDefault ();
			return methods[(type, name)] = m;
		}

		internal static object Call (Behaviour b, string name, object arg)
		{
			MethodInfo m = Method (b.GetType (), name);
			if (m == null) return null;
			try
			{
				return m.Invoke (b, m.GetParameters ().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				errors.Add (e.InnerException);
				Debug.LogError (e.InnerException);
				return null;
			}
		}

		internal static void Send (Behaviour b, string name, object arg = null) { if (b is MonoBehaviour) Call (b, name, arg); }

		/// <summary>Sends a message to the behaviours of one object (trigger and mouse events).</summary>
		internal static void SendTo (GameObject go, string name, object arg, bool enabledOnly)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray ())
				if (c is Behaviour b && !b.destroyed && b.awoken && (b.enabled || !enabledOnly)) Send (b, name, arg);
		}

		static List<Behaviour> Running ()
		{
			List<Behaviour> list = new List<Behaviour> ();
			foreach (GameObject go in objects)
				if (go.inScene && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Behaviour b && b.enabled && !b.destroyed) list.Add (b);
			return list;
		}

		internal static void Broadcast (string name, object arg = null)
		{
			foreach (Behaviour b in Running ())
				if (!b.destroyed && b.enabled && b.started && b.gameObject.activeInHierarchy) Send (b, name, arg);
		}

		static void RunStarts ()
		{
			foreach (Behaviour b in Running ())
				if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Send (b, "Start"); }
		}

		/// <summary>Behaviours in go's hierarchy that are on active scene objects now.</summary>
		internal static List<Behaviour> Live (GameObject go)
		{
			List<Behaviour> list = new List<Behaviour> ();
			foreach (Component c in Descendants (go, true))
				if (c is Behaviour b && c.gameObject.activeInHierarchy && c.gameObject.inScene) list.Add (b);
			return list;
		}

		/// <summary>After an activation change: Awake/OnEnable to what came alive, OnDisable to what went.</summary>
		internal static void Switch (GameObject go, List<Behaviour> before)
		{
			List<Behaviour> after = Live (go);
			foreach (Behaviour b in before)
				if (!after.Contains (b))
				{
					coroutines.ForEach (c => { if (c.owner == (object)b) c.done = true; });
					if (b.enabled) Send (b, "OnDisable");
				}
			foreach (Behaviour b in after) if (!before.Contains (b)) Wake (b);
		}

		static void Wake (Behaviour b)
		{
			if (!b.awoken) { b.awoken = true; Send (b, "Awake"); }
			if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy) Send (b, "OnEnable");
		}

		internal static void Added (Component c)
		{
			if (c is Behaviour b && c.gameObject.activeInHierarchy && c.gameObject.inScene) Wake (b);
		}

		internal static IEnumerable<Component> Descendants (GameObject go, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) yield break;
			foreach (Component c in go.components.ToArray ()) if (!c.destroyed) yield return c;
			foreach (Transform child in go.transform.children.ToArray ())
				foreach (Component c in Descendants (child.gameObject, includeInactive)) yield return c;
		}

		internal static List<GameObject> Scene () { return objects.FindAll (g => g.inScene && g.activeInHierarchy); }

		// ---------- invokes and coroutines ----------
		static void RunInvokes ()
		{
			foreach (Invocation i in invokes.Where (i => i.due <= Time.time + 1e-5f).OrderBy (i => i.due).ToList ())
			{
				if (!invokes.Contains (i)) continue;
				if (i.rate > 0) i.due += i.rate; else invokes.Remove (i);
				if (i.owner) Call (i.owner, i.method, null); else invokes.Remove (i);
			}
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, method = name, root = routine };
			c.stack.Push (routine);
			coroutines.Add (c);
			Step (c);
			return c;
		}

		static void Step (Coroutine c)
		{
			c.frame = frame;
			c.wait = null;
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek ();
				bool moved;
				try { moved = top.MoveNext (); }
				catch (Exception e) { errors.Add (e); Debug.LogError (e); c.done = true; return; }
				if (!moved)
				{
					c.stack.Pop ();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				if (top.Current is IEnumerator nested) { c.stack.Push (nested); continue; }
				c.wait = top.Current;
				if (c.wait is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void RunCoroutines (bool fixedStep)
		{
			foreach (Coroutine c in coroutines.ToArray ())
			{
				if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
				if (c.done) continue;
				bool ready = fixedStep ? c.wait is WaitForFixedUpdate
					: !(c.wait is WaitForFixedUpdate) && c.frame < frame
						&& (!(c.wait is WaitForSeconds) || Time.time >= c.resumeAt - 1e-5f)
						&& (!(c.wait is Coroutine other) || other.done);
				if (ready) Step (c);
			}
			coroutines.RemoveAll (c => c.done);
		}

		// ---------- mouse, destroy, scenes ----------
		static void MouseEvents ()
		{
			// Only OnMouseDown, OnMouseDrag, OnMouseUp and OnMouseOver are sent here, whereas
			// Unity also sends OnMouseEnter, OnMouseExit and OnMouseUpAsButton.
			Camera cam = Camera.main;
			GameObject over = null;
			if (cam && Physics.Raycast (cam.ScreenPointToRay (Input.mousePosition), out RaycastHit hit, Mathf.Infinity, ~(1 << 2)))
				over = hit.collider.gameObject;
			if (Input.GetMouseButtonDown (0) && over) { pressed = over; SendTo (over, "OnMouseDown", null, true); }
			else if (Input.GetMouseButton (0) && pressed) SendTo (pressed, "OnMouseDrag", null, true);
			if (Input.GetMouseButtonUp (0) && pressed) { SendTo (pressed, "OnMouseUp", null, true); pressed = null; }
			if (over) SendTo (over, "OnMouseOver", null, true);
		}

		static void EndOfFrame ()
		{
			DestroyDue ();
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject go in objects.ToArray ())
					if (go.inScene && go.transform.parent == null && !go.keepOnLoad) DestroyNow (go);
				Open (name);
				// The level number passed is the scene's place among the names given to AddScene,
				// whereas Unity passes the scene's build index.
				foreach (Behaviour b in Running ()) Send (b, "OnLevelWasLoaded", scenes.Keys.ToList ().IndexOf (name));
				DestroyDue (); // duplicates that destroy themselves on load go before they start
			}
			Input.EndFrame ();
		}

		static void DestroyDue ()
		{
			foreach (var d in destroyQueue.Where (d => d.due <= Time.time + 1e-5f || !d.obj).ToList ())
			{
				destroyQueue.Remove (d);
				DestroyNow (d.obj);
			}
		}

		internal static void LoadScene (string name) { pendingScene = name; }

		/// <summary>
		/// Sends OnDisable but never OnDestroy, for single components and whole objects alike,
		/// whereas Unity also sends OnDestroy to each destroyed behaviour that has awoken.
		/// </summary>
		internal static void DestroyNow (Object obj)
		{
			if (!obj) return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				if (c is Transform) return;
				if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy && c.gameObject.inScene) Send (b, "OnDisable");
				c.gameObject.components.Remove (c);
				MarkDestroyed (c);
				return;
			}
			foreach (Behaviour b in Live (go)) if (b.enabled) Send (b, "OnDisable");
			if (go.transform.parent != null) go.transform.parent.children.Remove (go.transform);
			MarkDestroyed (go);
		}

		static void MarkDestroyed (Object obj)
		{
			obj.destroyed = true;
			invokes.RemoveAll (i => i.owner == (object)obj);
			coroutines.ForEach (c => { if (c.owner == (object)obj) c.done = true; });
			if (obj is GameObject go)
			{
				objects.Remove (go);
				if (go == pressed) pressed = null;
				foreach (Component c in go.components) MarkDestroyed (c);
				foreach (Transform child in go.transform.children.ToArray ()) MarkDestroyed (child.gameObject);
			}
		}

		internal static void Quit ()
		{
			foreach (Behaviour b in Running ()) Send (b, "OnApplicationQuit");
			PlayerPrefs.Save ();
			quit = true;
		}

		// ---------- Instantiate ----------
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object> (ReferenceEqualityComparer.Instance);
			GameObject copy = CloneTree (source, null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<object, object> pair in map.ToList ())
				if (pair.Key is Component) CopyFields (pair.Key, pair.Value, map);
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			foreach (Behaviour b in Live (copy)) Wake (b);
			return (Object)map[original];
		}

		static GameObject CloneTree (GameObject source, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject (source.name, source.transform is RectTransform ? new[] { typeof (RectTransform) } : Type.EmptyTypes);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActiveFlag (source.activeSelf);
			map[source] = copy;
			map[source.transform] = copy.transform;
			if (parent != null) parent.AdoptCopy (copy.transform);
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed) map[c] = copy.Attach ((Component)Activator.CreateInstance (c.GetType ()));
			foreach (Transform child in source.transform.children) CloneTree (child.gameObject, copy.transform, map);
			return copy;
		}

		static void CopyFields (object from, object to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType (); t != null && t != typeof (Object) && t != typeof (object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool engine = t.Assembly == typeof (Object).Assembly;
					if (f.IsDefined (typeof (NonSerializedAttribute)) || (!engine && !f.IsPublic && !f.IsDefined (typeof (SerializeField))) || !Serialized (f.FieldType)) continue;
					f.SetValue (to, CopyValue (f.GetValue (from), map));
				}
		}

		static bool Serialized (Type t)
		{
			if (t.IsArray) return Serialized (t.GetElementType ());
			if (t.IsGenericType && t.GetGenericTypeDefinition () == typeof (List<>)) return Serialized (t.GetGenericArguments ()[0]);
			// Any struct counts as copied here, whereas Unity copies a custom struct only when it
			// is marked Serializable.
			return t.IsPrimitive || t.IsEnum || t == typeof (string) || t.IsValueType || typeof (Object).IsAssignableFrom (t) || t.IsDefined (typeof (SerializableAttribute), false);
		}

		static object CopyValue (object value, Dictionary<object, object> map)
		{
			if (value == null || value is string || value.GetType ().IsValueType) return value;
			if (value is Object o) return map.TryGetValue (o, out object mapped) ? mapped : o;
			if (value is Array array)
			{
				Array copy = Array.CreateInstance (array.GetType ().GetElementType (), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue (CopyValue (array.GetValue (i), map), i);
				return copy;
			}
			if (value is IList list)
			{
				IList copy = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in list) copy.Add (CopyValue (item, map));
				return copy;
			}
			object plain = Activator.CreateInstance (value.GetType (), true);
			CopyFields (value, plain, map);
			return plain;
		}
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { public float seconds; public WaitForSeconds (float seconds) { this.seconds = seconds; } }
	public class WaitForFixedUpdate : YieldInstruction { }
	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string method;
		internal IEnumerator root;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal object wait;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float fixedDeltaTime = 0.02f;
		internal static float fixedTime;
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogError (object message) { Console.Error.WriteLine (message); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer, LinuxPlayer }

	public static class Application
	{
		/// <summary>
		/// Setting this changes nothing here, since each frame advances Time.time by
		/// Engine.frameTime, whereas Unity paces its frames by it.
		/// </summary>
		public static int targetFrameRate = -1;
		/// <summary>
		/// A settable field that starts as Android, whereas in Unity it is read-only and reports
		/// the platform the player runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		/// <summary>Addresses the game asked to open (nothing is opened here).</summary>
		public static readonly List<string> openedURLs = new List<string> ();
		public static void OpenURL (string url) { openedURLs.Add (url); Debug.Log ("OpenURL " + url); }
		public static void Quit () { Engine.Quit (); }
	}

	/// <summary>
	/// Does nothing here, whereas Unity prepares the shaders that are loaded.
	/// </summary>
	public static class Shader { public static void WarmupAllShaders () { } }

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 unless a test assigns them, whereas Unity reports the real screen
		/// and does not let code assign these.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public enum KeyCode { None, Space, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

	/// <summary>Input as the host feeds it; Down and Up hold for the one frame after a change.</summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static Vector3 acceleration;
		static bool held, wasHeld;
		static Vector3 lastMouse;
		static HashSet<KeyCode> keys = new HashSet<KeyCode> (), lastKeys = new HashSet<KeyCode> ();

		public static void SetMouseButton (bool down) { held = down; }
		public static void SetKey (KeyCode key, bool down) { if (down) keys.Add (key); else keys.Remove (key); }

		/// <summary>
		/// Only button 0 is ever seen as held, whereas Unity also reports the right and middle
		/// buttons.
		/// </summary>
		public static bool GetMouseButton (int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown (int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && !held && wasHeld; }
		public static bool GetKey (KeyCode key) { return keys.Contains (key); }
		public static bool GetKeyDown (KeyCode key) { return keys.Contains (key) && !lastKeys.Contains (key); }
		public static float GetAxis (string axis)
		{
			// Every axis except Mouse X and Mouse Y reads 0 here, whereas Unity reads the axes set
			// up in its Input Manager, such as Horizontal from the arrow keys.
			return axis == "Mouse X" ? (mousePosition.x - lastMouse.x) * 0.1f : axis == "Mouse Y" ? (mousePosition.y - lastMouse.y) * 0.1f : 0f;
		}

		internal static void EndFrame () { wasHeld = held; lastKeys = new HashSet<KeyCode> (keys); lastMouse = mousePosition; }
		internal static void Reset () { held = wasHeld = false; keys.Clear (); lastKeys.Clear (); mousePosition = lastMouse = acceleration = Vector3.zero; }
	}

	/// <summary>Kept in memory; Save writes them to a file that a later process reads back.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file;

		/// <summary>Host: the file to read and save (null: a PlayerPrefs.json in the working folder).</summary>
		public static void Use (string path)
		{
			file = path ?? Path.Combine (Environment.CurrentDirectory, "PlayerPrefs.json");
			values = new Dictionary<string, object> ();
			if (!File.Exists (file)) return;
			foreach (var pair in System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (file)))
			{
				string v = pair.Value.Substring (1);
				values[pair.Key] = pair.Value[0] == 'i' ? int.Parse (v) : pair.Value[0] == 'f' ? float.Parse (v, System.Globalization.CultureInfo.InvariantCulture) : (object)v;
			}
		}

		static Dictionary<string, object> Values { get { if (values == null) Use (file); return values; } }

		public static void SetInt (string key, int value) { Values[key] = value; }
		public static void SetFloat (string key, float value) { Values[key] = value; }
		public static void SetString (string key, string value) { Values[key] = value; }
		public static int GetInt (string key, int defaultValue = 0) { return Values.TryGetValue (key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0f) { return Values.TryGetValue (key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString (string key, string defaultValue = "") { return Values.TryGetValue (key, out object v) && v is string s ? s : defaultValue; }
		public static bool HasKey (string key) { return Values.ContainsKey (key); }
		public static void DeleteAll () { Values.Clear (); }
		public static void Save ()
		{
			Dictionary<string, string> stored = Values.ToDictionary (p => p.Key, p => p.Value is int i ? "i" + i
				: p.Value is float f ? "f" + f.ToString ("R", System.Globalization.CultureInfo.InvariantCulture) : "s" + p.Value);
			File.WriteAllText (file, System.Text.Json.JsonSerializer.Serialize (stored));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public string name; }

	public static class SceneManager
	{
		internal static string active = "";
		/// <summary>
		/// The scene carries only its name, whereas Unity's Scene also gives its build index, load
		/// state and root objects.
		/// </summary>
		public static Scene GetActiveScene () { return new Scene { name = active }; }
		public static void LoadScene (string sceneName) { Engine.LoadScene (sceneName); }
	}
}
