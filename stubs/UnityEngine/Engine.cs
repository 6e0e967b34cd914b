// A plain stand-in for the Unity engine's player loop. The example and the tests play the engine's
// part through this class: they make the level's objects in code and advance the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, where Coroutine derives from YieldInstruction, this class stands alone; a
	/// routine that yields one waits through waitFor until that routine's done flag is set.
	/// </summary>
	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator> ();
		internal double waitUntil;
		internal int startFrame;
		internal Coroutine waitFor;
		internal bool done;
	}

	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<Coroutine> routines = new List<Coroutine> ();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>> ();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		internal static double now;

		/// <summary>Destroys every object and starts the clock again.</summary>
		public static void Reset ()
		{
			foreach (var go in objects.ToArray ())
				DestroyNow (go);
			objects.Clear ();
			routines.Clear ();
			destroyQueue.Clear ();
			now = 0;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			GUI.click = null;
			GUI.drawn.Clear ();
			Application.loadedLevelName = string.Empty;
			Application.loadedLevel = 0;
			Application.systemLanguage = SystemLanguage.English;
		}

		/// <summary>Points Application.dataPath at a new temporary copy of the data folder from.</summary>
		public static string CopyData (string from)
		{
			Application.dataPath = Path.Combine (Path.GetTempPath (), "game-data-" + Guid.NewGuid ().ToString ("N"));
			Copy (from, Application.dataPath);
			return Application.dataPath;
		}

		static void Copy (string from, string to)
		{
			Directory.CreateDirectory (to);
			if (!Directory.Exists (from))
				return;
			foreach (var file in Directory.GetFiles (from))
				File.Copy (file, Path.Combine (to, Path.GetFileName (file)));
			foreach (var dir in Directory.GetDirectories (from))
				Copy (dir, Path.Combine (to, Path.GetFileName (dir)));
		}

		/// <summary>One frame of dt seconds: Start, FixedUpdate, physics, Update, coroutines, LateUpdate, Destroy.</summary>
		public static void Step (float dt = 0.02f)
		{
			now += dt;
			Time.frameCount++;
			CallStarts ();
			// FixedUpdate runs exactly once per Step whatever dt is, unlike Unity, which runs it
			// zero or more times per frame on its fixed timestep.
			Broadcast ("FixedUpdate");
			Physics2D.Simulate (dt);
			CallStarts ();
			Broadcast ("Update");
			RunRoutines ();
			Broadcast ("LateUpdate");
			foreach (var d in destroyQueue.ToArray ()) {
				if (d.Value <= now + 1e-6) {
					destroyQueue.Remove (d);
					DestroyNow (d.Key);
				}
			}
		}

		public static void Run (float seconds, float dt = 0.02f)
		{
			double end = now + seconds - 1e-6;
			while (now < end)
				Step (dt);
		}

		/// <summary>Loads a level: the objects not kept by DontDestroyOnLoad go, makeObjects makes the new ones.</summary>
		public static void LoadLevel (string name, Action makeObjects)
		{
			foreach (var go in objects.ToArray ()) {
				if (go.transform.parent == null && !go.keep)
					DestroyNow (go);
			}
			Application.loadedLevelName = name;
			Application.loadedLevel++;
			if (makeObjects != null)
				makeObjects ();
			Broadcast ("OnLevelWasLoaded", false, Application.loadedLevel);
		}

		/// <summary>Sends OnGUI, with GUI.click as the pointer's click, which is used up once.</summary>
		public static void DrawGUI ()
		{
			GUI.drawn.Clear ();
			Broadcast ("OnGUI", false);
			GUI.click = null;
		}

		static void CallStarts ()
		{
			foreach (var b in Behaviours ()) {
				if (!b.started && b.isActiveAndEnabled) {
					b.started = true;
					Send (b, "Start");
				}
			}
		}

		static List<MonoBehaviour> Behaviours ()
		{
			var list = new List<MonoBehaviour> ();
			foreach (var go in objects.ToArray ()) {
				if (go.activeInHierarchy)
					list.AddRange (go.GetComponents<MonoBehaviour> ());
			}
			return list;
		}

		static void Broadcast (string message, bool startedOnly = true, params object[] args)
		{
			foreach (var b in Behaviours ()) {
				if (b.isActiveAndEnabled && (b.started || !startedOnly))
					Send (b, message, args);
			}
		}

		/// <summary>Calls the method of that name (any visibility, base classes too), if there is one.</summary>
		internal static void Send (Component target, string message, params object[] args)
		{
			var type = target.GetType ();
			string key = type.FullName + ":" + message;
			MethodInfo m;
			if (!methods.TryGetValue (key, out m)) {
				for (var t = type; t != null && m == null; t = t.BaseType) {
					foreach (var mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (mi.Name == message && mi.GetParameters ().Length == args.Length) {
							m = mi;
							break;
						}
					}
				}
				methods [key] = m;
			}
			if (m == null)
				return;
			try {
				m.Invoke (target, args);
			} catch (TargetInvocationException e) {
				ExceptionDispatchInfo.Capture (e.InnerException).Throw ();
			}
		}

		internal static void Activate (Component c)
		{
			if (!c.awoken) {
				c.awoken = true;
				Send (c, "Awake");
			}
			var b = c as Behaviour;
			if (b == null || b.enabled)
				Send (c, "OnEnable");
		}

		static void Deactivate (Component c)
		{
			var b = c as Behaviour;
			if (c.awoken && (b == null || b.enabled))
				Send (c, "OnDisable");
			var m = c as MonoBehaviour;
			if (m != null)
				StopRoutines (m);
		}

		/// <summary>Tells the components under go that they became active or inactive.</summary>
		internal static void Propagate (GameObject go, bool active)
		{
			foreach (var c in go.components.ToArray ()) {
				if (c.destroyed)
					continue;
				if (active)
					Activate (c);
				else
					Deactivate (c);
			}
			foreach (Transform child in go.transform) {
				if (child.gameObject.activeSelf)
					Propagate (child.gameObject, active);
			}
		}

		internal static void DestroyLater (Object obj, float t)
		{
			if (!ReferenceEquals (obj, null))
				destroyQueue.Add (new KeyValuePair<Object, double> (obj, now + t));
		}

		static void DestroyNow (Object obj)
		{
			if (obj.destroyed)
				return;
			var go = obj as GameObject;
			if (go == null) {
				var c = (Component)obj;
				if (c.gameObject.activeInHierarchy)
					Deactivate (c);
				if (c.awoken)
					Send (c, "OnDestroy");
				c.destroyed = true;
				c.gameObject.components.Remove (c);
				return;
			}
			foreach (Transform child in go.transform)
				DestroyNow (child.gameObject);
			bool active = go.activeInHierarchy;
			foreach (var c in go.components.ToArray ()) {
				if (active)
					Deactivate (c);
				if (c.awoken)
					Send (c, "OnDestroy");
				c.destroyed = true;
			}
			go.destroyed = true;
			go.transform.SetParent (null);
			objects.Remove (go);
		}

		internal static Coroutine StartRoutine (MonoBehaviour owner, IEnumerator routine)
		{
			var r = new Coroutine { owner = owner, startFrame = Time.frameCount };
			r.stack.Push (routine);
			Advance (r);
			if (!r.done)
				routines.Add (r);
			return r;
		}

		internal static void StopRoutines (MonoBehaviour owner)
		{
			foreach (var r in routines) {
				if (r.owner == owner)
					r.done = true;
			}
			routines.RemoveAll (r => r.done);
		}

		static void Advance (Coroutine r)
		{
			r.waitFor = null;
			r.waitUntil = 0;
			while (r.stack.Count > 0) {
				var top = r.stack.Peek ();
				if (!top.MoveNext ()) {
					r.stack.Pop ();
					continue;
				}
				var current = top.Current;
				if (current is IEnumerator) {
					r.stack.Push ((IEnumerator)current);
					continue;
				}
				if (current is WaitForSeconds)
					r.waitUntil = now + ((WaitForSeconds)current).seconds;
				r.waitFor = current as Coroutine;
				return;
			}
			r.done = true;
		}

		static void RunRoutines ()
		{
			foreach (var r in routines.ToArray ()) {
				if (r.done || r.startFrame == Time.frameCount)
					continue;
				if ((r.waitFor != null && !r.waitFor.done) || now + 1e-6 < r.waitUntil)
					continue;
				Advance (r);
			}
			routines.RemoveAll (r => r.done);
		}

		/// <summary>Copies a game object with its children; components get their public fields, with
		/// references inside the copied hierarchy pointing at the copies.</summary>
		internal static Object Clone (Object original, Vector3? position, Quaternion? rotation)
		{
			var srcGo = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object> ();
			var copy = CloneTree (srcGo, null, map);
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			foreach (var pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform))
					CopyFields ((Component)pair.Key, (Component)pair.Value, map);
			}
			if (copy.activeInHierarchy)
				Propagate (copy, true);
			return map [original];
		}

		static GameObject CloneTree (GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			// Each copy keeps its source's name, unlike Unity's Instantiate, which appends
			// "(Clone)" to the name of the root copy.
			var go = new GameObject (src.name) { layer = src.layer, tag = src.tag };
			go.SetActiveSilent (src.activeSelf);
			go.transform.SetParent (parent);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			map [src] = go;
			map [src.transform] = go.transform;
			foreach (var c in src.components) {
				if (!(c is Transform))
					map [c] = go.AddComponent (c.GetType (), false);
			}
			foreach (Transform child in src.transform)
				CloneTree (child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields (Component from, Component to, Dictionary<Object, Object> map)
		{
			var engine = typeof(Object).Assembly;
			for (var t = from.GetType (); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
				foreach (var f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Non-public fields of the game's own classes are skipped, unlike Unity's
					// Instantiate, which also copies private fields marked SerializeField.
					if ((!f.IsPublic && t.Assembly != engine) || f.IsNotSerialized || f.IsInitOnly)
						continue;
					object value = f.GetValue (from);
					Object mapped;
					if (value is Object && map.TryGetValue ((Object)value, out mapped))
						value = mapped;
					// A list or array value is shared with the source component, unlike Unity,
					// which gives the copy its own serialized list or array.
					f.SetValue (to, value);
				}
			}
		}
	}
}
