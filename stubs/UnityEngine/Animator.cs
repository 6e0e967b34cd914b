// A plain stand-in for the Unity engine's Animator. The controller's states come from the scene:
// controller gives the current state's name from the parameters set.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string state;

		public bool IsName (string name)
		{
			return state == name;
		}
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool> ();

		public Func<Animator, string> controller;

		public void SetBool (string name, bool value) { bools [name] = value; }

		public bool GetBool (string name)
		{
			bool v;
			return bools.TryGetValue (name, out v) && v;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			return new AnimatorStateInfo { state = controller != null ? controller (this) : null };
		}
	}
}
