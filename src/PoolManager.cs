using System.Collections.Generic;
using UnityEngine;

namespace Quantized.Game
{
	/// <summary>
	/// Keeps copies of prefabs for reuse: Pull takes an inactive copy (or makes one), Push puts it
	/// back. Effects' coroutines run on it, so they outlive the objects that start them.
	/// </summary>
	public class PoolManager : MonoBehaviour
	{
		public static PoolManager Instance { get; private set; }

		private Dictionary<GameObject, List<GameObject>> pool = new Dictionary<GameObject, List<GameObject>> ();

		public void Awake ()
		{
			Instance = this;
		}

		public void OnDestroy ()
		{
			if (Instance == this) {
				Instance = null;
			}
		}

		public GameObject Pull (GameObject prefab, Vector3 position, Quaternion rotation)
		{
			if (prefab == null) {
				return null;
			}
			List<GameObject> copies;
			if (!pool.TryGetValue (prefab, out copies)) {
				copies = new List<GameObject> ();
				pool.Add (prefab, copies);
			}
			// copies destroyed with their level are dropped
			copies.RemoveAll (x => x == null);

			GameObject current = copies.Find (x => !x.activeSelf);
			if (current == null) {
				current = Instantiate (prefab, position, rotation) as GameObject;
				copies.Add (current);
			}
			current.transform.position = position;
			current.transform.rotation = rotation;
			current.SetActive (true);
			return current;
		}

		public void Push (GameObject go)
		{
			if (go != null) {
				go.SetActive (false);
			}
		}
	}
}
