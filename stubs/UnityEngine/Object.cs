// A plain stand-in for the Unity engine: objects, components, game objects and transforms, with only
// the members the game's scripts call. No renderer; the frames are run by Engine (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = string.Empty;

		public virtual string name { get { return _name; } set { _name = value; } }

		static bool IsNull (Object o)
		{
			return ReferenceEquals (o, null) || o.destroyed;
		}

		public static implicit operator bool (Object o)
		{
			return !IsNull (o);
		}

		public static bool operator == (Object a, Object b)
		{
			if (IsNull (a) || IsNull (b))
				return IsNull (a) && IsNull (b);
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals (object o)
		{
			return o is Object ? this == (Object)o : base.Equals (o);
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return name + " (" + GetType ().Name + ")";
		}

		public static T Instantiate<T> (T original) where T : Object
		{
			return (T)Engine.Clone (original, null, null);
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone (original, position, rotation);
		}

		public static void Destroy (Object obj, float t = 0f)
		{
			Engine.DestroyLater (obj, t);
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			var found = new List<T> ();
			foreach (var go in Engine.objects.ToArray ()) {
				if (go.activeInHierarchy) {
					found.AddRange (go.GetComponents<T> ());
				}
			}
			return found.ToArray ();
		}

		public static void DontDestroyOnLoad (Object target)
		{
			// A component or child object marks its whole root to be kept here, while Unity keeps
			// only root objects and warns when given a child.
			var go = target as GameObject ?? ((Component)target).gameObject;
			go.transform.root.gameObject.keep = true;
		}
	}

	public class Component : Object
	{
		internal bool awoken;
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T> ()
		{
			return gameObject.GetComponent<T> ();
		}

		public T[] GetComponents<T> ()
		{
			return gameObject.GetComponents<T> ();
		}
	}

	public class Behaviour : Component
	{
		bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value)
					return;
				_enabled = value;
				if (gameObject != null && gameObject.activeInHierarchy && awoken)
					Engine.Send (this, value ? "OnEnable" : "OnDisable");
			}
		}

		internal bool isActiveAndEnabled { get { return _enabled && !destroyed && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine (IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) {
				Debug.Log ("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartRoutine (this, routine);
		}

		public void StopAllCoroutines ()
		{
			Engine.StopRoutines (this);
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component> ();
		internal bool keep;
		bool _active = true;

		public int layer;
		public string tag = "Untagged";

		public Transform transform { get; private set; }

		public GameObject (string name = "New Game Object")
		{
			this.name = name;
			transform = new Transform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.objects.Add (this);
		}

		public bool activeSelf { get { return _active; } }

		public bool activeInHierarchy {
			get { return _active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public T AddComponent<T> () where T : Component
		{
			return (T)AddComponent (typeof(T));
		}

		internal Component AddComponent (Type type, bool wake = true)
		{
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (wake && activeInHierarchy)
				Engine.Activate (c);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (var c in components) {
				if (!c.destroyed && c is T)
					return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T> ()
		{
			var list = new List<T> ();
			foreach (var c in components) {
				if (!c.destroyed && c is T)
					list.Add ((T)(object)c);
			}
			return list.ToArray ();
		}

		public void SetActive (bool value)
		{
			if (_active == value)
				return;
			bool was = activeInHierarchy;
			_active = value;
			if (was != activeInHierarchy)
				Engine.Propagate (this, activeInHierarchy);
		}

		/// <summary>Sets activeSelf without sending messages, for copies made by Instantiate.</summary>
		internal void SetActiveSilent (bool value)
		{
			_active = value;
		}

		/// <summary>
		/// Any tag is accepted and one that no object carries gives an empty array, while Unity
		/// throws for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag (string tag)
		{
			return Engine.objects.FindAll (x => x.tag == tag && x.activeInHierarchy).ToArray ();
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag (string tag)
		{
			return Engine.objects.Find (x => x.tag == tag && x.activeInHierarchy);
		}
	}

	public class Transform : Component, IEnumerable
	{
		readonly List<Transform> children = new List<Transform> ();
		Transform _parent;

		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return _parent; }
			set { SetParent (value); }
		}

		public Transform root { get { return _parent == null ? this : _parent.root; } }

		public Vector3 position {
			get { return _parent == null ? localPosition : _parent.position + _parent.rotation * localPosition; }
			set { localPosition = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * (value - _parent.position); }
		}

		public Quaternion rotation {
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse (_parent.rotation) * value; }
		}

		public int childCount { get { return children.Count; } }

		public void SetParent (Transform p)
		{
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (_parent != null)
				_parent.children.Remove (this);
			_parent = p;
			if (p != null)
				p.children.Add (this);
			position = pos;
			rotation = rot;
		}

		/// <summary>A direct child by name, or a path of names joined by '/'.</summary>
		public Transform FindChild (string name)
		{
			Transform current = this;
			foreach (var part in name.Split ('/')) {
				current = current.children.Find (x => x.name == part);
				if (current == null)
					return null;
			}
			return current;
		}

		/// <summary>Moves in the transform's own space, as the engine's Translate does by default.</summary>
		public void Translate (Vector3 translation)
		{
			position += rotation * translation;
		}

		public IEnumerator GetEnumerator ()
		{
			return children.ToArray ().GetEnumerator ();
		}
	}
}
