using UnityEngine;

namespace Quantized.Game.Fx
{
	public class FxLoaderView
	{
		/// <summary>
		/// The name of the level the engine loaded last.
		/// </summary>
		public static string currentLevelName {
			get {
				return Application.loadedLevelName;
			}
		}
	}
}
