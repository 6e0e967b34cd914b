using UnityEngine;

namespace Quantized.Game.Singleton
{
	/// <summary>
	/// Jedna instancja tylko dla bieżącego poziomu.
	/// </summary>
	public class SingleTemp<T> : MonoBehaviour where T : SingleTemp<T>
	{
		public static T instance { get; private set; }

		public void Awake ()
		{
			instance = (T)this;
		}

		public void OnDestroy ()
		{
			if (instance == this) {
				instance = null;
			}
		}
	}
}
