/*
 * Node windows for composite behaviour components. Every class hands its BComponent to the
 * WinComposit base, loads an icon from Resources once in its constructor and returns a fixed tint
 * from GetWindowColor. Overrides of DrawContentWindow draw that icon over the content rect, then,
 * while isAddedUsed is false, add small buttons that call menu methods on
 * UnitArrang.arrang.window, each passing EventAddComponent.
 */
using UnityEngine;
using Quantized.Game.Behavior;
using Quantized.Game.Behavior.Components;
using Quantized.Game.Behavior.Components.Composits;

namespace Quantized.Game.Behavior.Window
{
	public class WinInverter : WinComposit
	{
		/// <summary>
		/// White with zero alpha; every window here shares this value except WinRootSelector, the
		/// only one with nonzero alpha.
		/// </summary>
		public static readonly Color COLOR = new Color (1, 1, 1, 0f);
		public WinInverter (BComponent unit):base(unit)
		{	
			img = Resources.Load<Texture> ("ico_invert");
		}

		/// <summary>
		/// The texture is drawn before the buttons, so the buttons are painted on top of it.
		/// </summary>
		protected override void DrawContentWindow(Rect r) {
			GUI.DrawTexture (r, this.img);
			if(!isAddedUsed){
				// GUI.Button returns true only on the frame it is clicked, so each menu call fires
				// once per click.
				if (GUI.Button (new Rect (5, 5, 20, 20), "...")) {
					UnitArrang.arrang.window.MenuMoreComponent (EventAddComponent);
				}
				if (GUI.Button (new Rect (25, 5, 20, 20), "+")) {
					UnitArrang.arrang.window.MenuComponentAdd (EventAddComponent);
				}
				// The buttons span x 5-25 and 25-45, then a 5 pixel gap before this one at 50-70.
				if (GUI.Button (new Rect (50, 5, 20, 20), "-")) {
					UnitArrang.arrang.window.MenuComponentDelete (EventAddComponent);
				}

			}
		}
		protected override Color GetWindowColor() {
			return COLOR;
		}
	}

	/// <summary>
	/// Same layout and buttons as WinInverter; only the icon differs.
	/// </summary>
	public class WinRandomSelector : WinComposit
	{
		public static readonly Color COLOR = new Color (1, 1, 1, 0f);
		public WinRandomSelector (BComponent unit):base(unit)
		{	
			img = Resources.Load<Texture> ("ico_random");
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
		protected override Color GetWindowColor() {
			return COLOR;
		}
	}
	/// <summary>
	/// Root window: blue tint at 0.8 alpha and only the "..." button, with no add or delete
	/// buttons.
	/// </summary>
	public class WinRootSelector : WinComposit
	{
		/// <summary>
		/// The channels work out to about 0.341, 0.533 and 0.949.
		/// </summary>
		public static readonly Color COLOR = new Color (87/255.0f,136/255.0f,242/255.0f,0.8f);
		public WinRootSelector (BComponent unit):base(unit)
		{	
			img = Resources.Load<Texture> ("ico_quest");
		}
		protected override void DrawContentWindow(Rect r) {
			GUI.DrawTexture (r, this.img);
			if(!isAddedUsed){
				if (GUI.Button (new Rect (5, 5, 20, 20), "...")) {
					UnitArrang.arrang.window.MenuMoreComponent (EventAddComponent);
				}
			}
		}
		protected override Color GetWindowColor() {
			return COLOR;
		}
	}

	/// <summary>
	/// Shares the ico_quest icon with WinRootSelector but keeps the transparent tint and leaves
	/// content drawing to the base.
	/// </summary>
	public class WinSelector : WinComposit
	{
		public static readonly Color COLOR = new Color (1, 1, 1, 0f);
		public WinSelector (BComponent unit):base(unit)
		{	
			img = Resources.Load<Texture> ("ico_quest");
		}

		protected override Color GetWindowColor() {
			return COLOR;
		}
	}

	/// <summary>
	/// Like WinSelector, overrides only icon and tint.
	/// </summary>
	public class WinSequence : WinComposit
	{
		public static readonly Color COLOR = new Color (1, 1, 1, 0f);
		public WinSequence (BComponent unit):base(unit)
		{	
			img = Resources.Load<Texture> ("ico_right");
		}

		protected override Color GetWindowColor() {
			return COLOR;
		}
	}

	public class WinUntilFalse : WinComposit
	{
		public static readonly Color COLOR = new Color (1, 1, 1, 0f);
		public WinUntilFalse (BComponent unit):base(unit)
		{	
			img = Resources.Load<Texture> ("ico_repeat");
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
		protected override Color GetWindowColor() {
			return COLOR;
		}
	}

	/// <summary>
	/// Loads the same ico_repeat texture and draws the same buttons as WinUntilFalse, so the two
	/// differ only in type.
	/// </summary>
	public class WinUntilTrue : WinComposit
	{
		public static readonly Color COLOR =new Color (1, 1, 1, 0f);
		public WinUntilTrue (BComponent unit):base(unit)
		{
			img = Resources.Load<Texture> ("ico_repeat");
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
		protected override Color GetWindowColor() {
			return COLOR;
		}
	}

}
