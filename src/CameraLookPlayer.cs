using UnityEngine;

namespace Quantized.Game
{
	/// <summary>
	/// Kamera (MainCamera) podążająca za graczem w granicach strefy ruchu.
	/// </summary>
	public class CameraLookPlayer : MonoBehaviour
	{
		public string moveLimitZone;

		/// <summary>
		/// Moves the camera to position at once, keeping its z, and takes the named zone as its move limit.
		/// </summary>
		public void OnTeleportPosition (Vector2 position, string moveLimitZone)
		{
			transform.position = new Vector3 (position.x, position.y, transform.position.z);
			this.moveLimitZone = moveLimitZone;
		}
	}
}
