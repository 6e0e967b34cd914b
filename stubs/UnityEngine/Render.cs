// A plain stand-in for the Unity engine's renderers, materials and gizmos. Nothing is drawn: a
// material keeps the values set on it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find (string name)
		{
			return new Shader { name = name };
		}
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> values = new Dictionary<string, object> ();

		public Shader shader;

		public Material (Shader shader)
		{
			this.shader = shader;
		}

		public Material (Material source)
		{
			shader = source.shader;
			values = new Dictionary<string, object> (source.values);
		}

		public void SetFloat (string name, float value) { values [name] = value; }
		public float GetFloat (string name) { object v; return values.TryGetValue (name, out v) ? (float)v : 0f; }
		public void SetColor (string name, Color value) { values [name] = value; }
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
		[System.NonSerialized]
		bool ownMaterial;

		/// <summary>As in the engine, the first read gives this renderer its own copy of the material.</summary>
		public Material material {
			get {
				if (!ownMaterial && sharedMaterial != null) {
					sharedMaterial = new Material (sharedMaterial);
					ownMaterial = true;
				}
				return sharedMaterial;
			}
		}
	}

	public static class Gizmos
	{
		public static Color color;

		public static void DrawWireCube (Vector3 center, Vector3 size) { }
		public static void DrawLine (Vector3 from, Vector3 to) { }
		public static void DrawRay (Vector3 from, Vector3 direction) { }
	}
}
