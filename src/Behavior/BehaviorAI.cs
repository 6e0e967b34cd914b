/*
 * Runs a behavior tree built from the assigned XML text asset and this GameObject, advancing it
 * once per frame. ReturnResult bundles a next component, a nullable outcome and an action flag.
 */
using UnityEngine;
using Quantized.Game.Behavior.Components;


namespace Quantized.Game.Behavior {
	public class BehaviorAI : MonoBehaviour {
		public bool updateAllTree = true;
		public TextAsset xmlAI;
		private Behaviors behavior;
		/// <summary>
		/// Builds a new Behaviors on every read, so Start keeps the one instance that Update
		/// drives.
		/// </summary>
		public Behaviors makeNewBehaviors{
			get{
				return new Behaviors(xmlAI,this.gameObject);
			}
		}
		public void  Start (){
			behavior = makeNewBehaviors;
		}

		public void  Update (){
			if (behavior)
				behavior.Update ();
		}
	}

	public class ReturnResult {
		public BComponent componentNext;
		public bool? result;
		public bool isAction;
		public ReturnResult(BComponent componentNext,bool? result) {
			this.componentNext = componentNext;
			this.result = result;
			isAction = false;
		}

		public ReturnResult(BComponent componentNext,bool? result,bool isAction) {
			this.componentNext = componentNext;
			this.result = result;
			this.isAction = isAction;
		}
	}


}
