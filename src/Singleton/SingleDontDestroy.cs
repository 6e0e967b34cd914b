using UnityEngine;

namespace Quantized.Game.Singleton
{
	/// <summary>
	/// Jedna instancja, która przetrwa wczytanie kolejnego poziomu. Druga kopia niszczy się sama.
	/// </summary>
	public class SingleDontDestroy<T> : MonoBehaviour where T : SingleDontDestroy<T>
	{
		public static T instance { get; private set; }

		public void Awake ()
		{
			if (instance != null && instance != this) {
				Destroy (gameObject);
				return;
			}
			instance = (T)this;
			DontDestroyOnLoad (gameObject);
		}

		/// <summary>
		/// The instance is cleared at once, so a new one can take its place in the same frame.
		/// </summary>
		public void DestroySingleton ()
		{
			if (instance == this) {
				instance = null;
			}
			Destroy (gameObject);
		}
	}
}
