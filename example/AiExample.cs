/*
 * Runs a behaviour-tree AI for five frames, with an untilFalse node around an action that calls
 * Walker.Step, then draws the GUI once and prints the editor's buttons.
 */
using System;
using UnityEngine;
using Quantized.Game.Behavior;

/// <summary>
/// One behaviour-tree AI: untilFalse around an action that answers true, true, then false.
/// </summary>
static class AiExample
{
	public class Walker : MonoBehaviour
	{
		public int calls;

		public bool Step ()
		{
			calls++;
			Console.WriteLine ("  Walker.Step call " + calls + " answers " + (calls % 3 != 0));
			// Step can serve as an action because it is public, takes no parameters and returns
			// bool. Its answers repeat true, true, false: calls 1 and 2 are true, and call 3 gives
			// 3 % 3 == 0, so false.
			return calls % 3 != 0;
		}
	}

	public static void Run ()
	{
		var go = new GameObject ("walker");
		go.AddComponent<Walker> ();
		var ai = go.AddComponent<BehaviorAI> ();
		ai.xmlAI = new TextAsset ("<ai><untilFalse><action component=\"Walker\" action=\"Step\"/></untilFalse></ai>");
		new GameObject ("editor").AddComponent<UnitArrang> ().behaviorAI = ai;
		for (int frame = 1; frame <= 5; frame++) {
			Console.WriteLine ("frame " + frame);
			Engine.Step ();
		}
		Engine.DrawGUI ();
		Console.WriteLine ("editor buttons: " + string.Join (" ", GUI.drawn));
	}
}
