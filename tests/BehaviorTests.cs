/*
 * Tests that load behavior trees from XML onto an object holding a Walker and run them frame by
 * frame with Engine.Step, or build them through the editor's menus. Walker supplies the methods a
 * leaf can name. The editor test clicks at screen points through GUI.click and reads the labels of
 * the latest draw from GUI.drawn.
 */
using Quantized.Game.Behavior;
using Quantized.Game.Behavior.Components;
using Quantized.Game.Behavior.Window;
using UnityEngine;
using Xunit;

public class BehaviorTests : EngineTest
{
	/// <summary>
	/// Gives leaves methods of several shapes: a bool without parameters, a bool with one, an int,
	/// a bool property and a private bool; the editor's action menu lists only Step.
	/// </summary>
	public class Walker : MonoBehaviour
	{
		/// <summary>
		/// Counts calls to Step, so the tests can see how many frames ran the leaf.
		/// </summary>
		public int calls;
		// true, true, false, then again
		public bool Step () { calls++; return calls % 3 != 0; }
		public bool Jump (int height) { return true; }
		public int Count () { return calls; }
		public bool ready { get { return true; } }
		bool Hidden () { return true; }
	}

	/// <summary>
	/// Builds an active object holding a Walker and a BehaviorAI, with the XML as the BehaviorAI's
	/// tree text.
	/// </summary>
	static BehaviorAI MakeAi (string xml)
	{
		var go = new GameObject ("ai");
		go.AddComponent<Walker> ();
		var ai = go.AddComponent<BehaviorAI> ();
		ai.xmlAI = new TextAsset (xml);
		return ai;
	}

	/// <summary>
	/// Sets the click point, then draws twice; the assertions that follow read GUI.drawn as the
	/// second draw left it.
	/// </summary>
	static void Click (float x, float y)
	{
		GUI.click = new Vector2 (x, y);
		Engine.DrawGUI ();
		Engine.DrawGUI ();
	}

	[Fact]
	public void UntilFalseRepeatsTheActionUntilFalseThenTheTreeStartsOver ()
	{
		var walker = MakeAi ("<ai><untilFalse><action component='Walker' action='Step'/></untilFalse></ai>").GetComponent<Walker> ();
		// Frames 1 to 3 call Step, which answers true, true, false; that false ends the
		// untilFalse.
		for (int i = 0; i < 4; i++)
			Engine.Step ();
		// one call a frame; the fourth frame hands the finish up to the root
		Assert.Equal (3, walker.calls);
		// The tree has started over by the fifth frame, so Step runs again and calls reaches 4.
		Engine.Step ();
		Assert.Equal (4, walker.calls);
	}

	[Fact]
	public void LeafWithUnknownComponentOrActionAnswersFalse ()
	{
		var go = MakeAi ("<ai/>").gameObject;
		foreach (var leaf in new[] { "component='Nope' action='Step'", "component='Walker' action='Nope'" }) {
			// One leaf names a missing component, the other a missing method; both must finish as
			// an action with a false result.
			var tree = new Behaviors (new TextAsset ("<ai><action " + leaf + "/></ai>"), go);
			var r = tree.root.BehaveResult (new ReturnResult (null, null));
			Assert.False (r.result.Value);
			Assert.True (r.isAction);
		}
	}

	[Fact]
	public void EditorAddsAndRemovesLeavesThroughTheNodeMenus ()
	{
		var editor = new GameObject ("editor").AddComponent<UnitArrang> ();
		editor.behaviorAI = MakeAi ("<ai><untilFalse/></ai>");
		Engine.Step ();
		Engine.DrawGUI ();
		// A root window draws its label and its add and remove buttons.
		Assert.Equal (new[] { "...", "+", "-" }, GUI.drawn);
		BComponent node = UnitArrang.arrang.window.tree.root;

		// "+" at (25,5): the components, the node's buttons hidden
		Click (30, 10);
		Assert.Equal (new[] { "Walker", "x" }, GUI.drawn);
		// the menu sits right of the window (100 wide), 25 apart; the actions are the bool methods without parameters
		Click (110, 10);
		Assert.Equal (new[] { "Step", "x" }, GUI.drawn);
		Click (110, 10);
		// Picking the action adds a CallAction leaf as the node's first child, parented to the
		// node.
		Assert.Equal ("[CallAction: Walker.Step]", node.behaviors[0].ToString ());
		Assert.Same (node, node.behaviors[0].parent);
		Assert.Equal (new[] { "...", "+", "-" }, GUI.drawn);

		// "-" at (50,5): the children; the pick is removed
		Click (55, 10);
		Assert.Equal (new[] { "action", "x" }, GUI.drawn);
		Click (110, 10);
		// The node's child slots may remain, but every one must now be null.
		Assert.DoesNotContain (node.behaviors, b => b != null);
		Assert.Equal (new[] { "...", "+", "-" }, GUI.drawn);

		// Cleared first so only this window's draw is checked: a WinRootSelector shows the label
		// without the add and remove buttons.
		GUI.drawn.Clear ();
		var root = new WinRootSelector (node);
		root.rect = new Rect (0, 0, 100, 100);
		root.Draw ();
		Assert.Equal (new[] { "..." }, GUI.drawn);
	}
}
