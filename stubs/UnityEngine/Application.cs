// A plain stand-in for the Unity engine's time, application, resources and log: only the members the
// game's scripts call. What the engine takes from its assets or the device (where the data folder is,
// the system language) the example or a test sets here.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds (float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Console.WriteLine (message);
		}
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian,
		Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian,
		SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese,
		ChineseSimplified, ChineseTraditional, Unknown
	}

	public static class Application
	{
		/// <summary>The data folder; Resources/ and StreamingAssets/ lie in it.</summary>
		public static string dataPath = ".";
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static string loadedLevelName { get; internal set; }
		public static int loadedLevel { get; internal set; }

		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		public TextAsset (string text)
		{
			this.text = text;
		}
	}

	public class Texture : Object
	{
	}

	public class Sprite : Object
	{
	}

	public static class Resources
	{
		/// <summary>Reads dataPath/Resources/path: a TextAsset from .xml or .txt, a Texture or Sprite from .png.</summary>
		public static T Load<T> (string path) where T : Object
		{
			string file = Application.dataPath + "/Resources/" + path;
			Object found = null;
			if (typeof(T).IsAssignableFrom (typeof(TextAsset))) {
				foreach (var ext in new[] { ".xml", ".txt" }) {
					if (File.Exists (file + ext)) {
						found = new TextAsset (File.ReadAllText (file + ext));
						break;
					}
				}
			} else if (File.Exists (file + ".png")) {
				found = typeof(T) == typeof(Sprite) ? (Object)new Sprite () : new Texture ();
			}
			if (found != null)
				found.name = Path.GetFileName (path);
			return found as T;
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class TooltipAttribute : Attribute
	{
		public TooltipAttribute (string tooltip)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max)
		{
		}
	}
}
