// A plain stand-in for the Unity engine's immediate-mode GUI. Nothing is drawn: the buttons drawn are
// listed in drawn, and a click is the point the example or a test puts in click.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		static readonly Stack<Vector2> groups = new Stack<Vector2> ();

		public static Color color = Color.white;
		/// <summary>The pointer's click for the next Engine.DrawGUI, in screen points.</summary>
		public static Vector2? click;
		/// <summary>The labels of the buttons drawn by the last Engine.DrawGUI.</summary>
		public static readonly List<string> drawn = new List<string> ();

		static Vector2 offset { get { return groups.Count > 0 ? groups.Peek () : Vector2.zero; } }

		public static bool Button (Rect position, string text)
		{
			drawn.Add (text);
			if (click.HasValue && position.Contains (click.Value - offset)) {
				click = null;
				return true;
			}
			return false;
		}

		public static void DrawTexture (Rect position, Texture image) { }

		public static void BeginGroup (Rect position)
		{
			groups.Push (offset + position.min);
		}

		public static void EndGroup ()
		{
			groups.Pop ();
		}
	}
}
