using UnityEngine;
using Quantized.Game.Behavior.Components;

namespace Quantized.Game.Behavior.Window
{
	/// <summary>
	/// The window of a node that takes children.
	/// </summary>
	public abstract class WinComposit : UnitWindow
	{
		protected Texture img;
		/// <summary>
		/// True while a menu opened from this window waits for a pick.
		/// </summary>
		public bool isAddedUsed;

		public WinComposit (BComponent unit):base(unit)
		{
		}

		/// <summary>
		/// Takes the menu's pick (null when it closed without one).
		/// </summary>
		public void EventAddComponent (BComponent pick)
		{
			if (pick != null) {
				unit.AddChild (pick, unit.behaviors.Length);
			}
			isAddedUsed = false;
		}

		protected override void DrawContentWindow(Rect r) {
			GUI.DrawTexture (r, this.img);
			if(!isAddedUsed){
				if (GUI.Button (new Rect (5, 5, 20, 20), "...")) {
					UnitArrang.arrang.window.MenuMoreComponent (EventAddComponent);
				}
				if (GUI.Button (new Rect (25, 5, 20, 20), "+")) {
					UnitArrang.arrang.window.MenuComponentAdd (EventAddComponent);
				}
				if (GUI.Button (new Rect (50, 5, 20, 20), "-")) {
					UnitArrang.arrang.window.MenuComponentDelete (EventAddComponent);
				}
			}
		}
	}
}
