using UnityEngine;

namespace Quantized.Game
{
	/// <summary>
	/// Small helpers shared by the game's scripts.
	/// </summary>
	public static class Utils
	{
		/// <summary>
		/// The engine's streaming-assets folder; paths under it are appended as "/Data/...".
		/// </summary>
		public static string streamAssets {
			get {
				return Application.streamingAssetsPath;
			}
		}

		/// <summary>
		/// True when p lies on the segment a-b, at most tolerance away from it.
		/// </summary>
		public static bool IsPointOnLine (Vector2 p, Vector2 a, Vector2 b, float tolerance)
		{
			Vector2 ab = b - a;
			float lengthSqr = ab.x * ab.x + ab.y * ab.y;
			float t = 0f;
			if (lengthSqr > 0f) {
				t = ((p.x - a.x) * ab.x + (p.y - a.y) * ab.y) / lengthSqr;
				t = t < 0f ? 0f : (t > 1f ? 1f : t);
			}
			return (a + ab * t - p).magnitude <= tolerance;
		}

		/// <summary>
		/// True when p lies inside the rectangle min-max, its edges included.
		/// </summary>
		public static bool IsPointInRectangle (Vector2 min, Vector2 max, Vector2 p)
		{
			return p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y;
		}
	}
}
