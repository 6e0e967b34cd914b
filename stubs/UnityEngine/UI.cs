// A plain stand-in for the Unity engine's UI: images and texts with plain font metrics, no renderer.
using System;

namespace UnityEngine.UI
{
	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}

	public class RectTransform : Component
	{
		public Rect rect;
	}

	public struct TextGenerationSettings
	{
		public int fontSize;
		public float scaleFactor;
	}

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public int fontSize = 14;

		/// <summary>The box the text lies in, from the RectTransform the scene gives it.</summary>
		public RectTransform rectTransform { get { return GetComponent<RectTransform> (); } }

		public TextGenerationSettings GetGenerationSettings (Vector2 extents)
		{
			return new TextGenerationSettings { fontSize = fontSize, scaleFactor = 1f };
		}
	}

	/// <summary>Plain metrics: a character is half the font size wide, a line the font size high; spaces
	/// ending a line hang past its width, as when text wraps.</summary>
	public class TextGenerator
	{
		public float GetPreferredWidth (string str, TextGenerationSettings settings)
		{
			int widest = 0;
			foreach (var line in str.Split ('\n'))
				widest = Math.Max (widest, line.TrimEnd (' ').Length);
			return widest * settings.fontSize * 0.5f * settings.scaleFactor;
		}

		public float GetPreferredHeight (string str, TextGenerationSettings settings)
		{
			return str.Split ('\n').Length * settings.fontSize * settings.scaleFactor;
		}
	}
}
