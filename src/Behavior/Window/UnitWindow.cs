using UnityEngine;
using Quantized.Game.Behavior.Components;

namespace Quantized.Game.Behavior.Window
{
	/// <summary>
	/// The editor window of one BComponent.
	/// </summary>
	public class UnitWindow
	{
		public readonly BComponent unit;
		/// <summary>
		/// Where UnitArrang places the window, in screen points.
		/// </summary>
		public Rect rect;

		public UnitWindow (BComponent unit)
		{
			this.unit = unit;
		}

		/// <summary>
		/// The content is drawn relative to the window.
		/// </summary>
		public void Draw ()
		{
			GUI.color = GetWindowColor ();
			GUI.BeginGroup (rect);
			DrawContentWindow (new Rect (0, 0, rect.width, rect.height));
			GUI.EndGroup ();
		}

		protected virtual void DrawContentWindow (Rect r)
		{
		}

		protected virtual Color GetWindowColor ()
		{
			return Color.white;
		}
	}
}
