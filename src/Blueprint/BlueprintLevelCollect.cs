/*
 * Turns on the child named after each collected blueprint part, then the "all" child once all
 * others are on.
 */
using UnityEngine;
using Quantized.Game.SaveDatas.Map.Xml;

namespace Quantized.Game.Blueprint
{
	public class BlueprintLevelCollect : MonoBehaviour
	{
		public void OnActiveBlueprintPart(Quantized.Game.SaveDatas.Map.Xml.Blueprint blueprint){
			
			var count = 0;
			foreach (var item in blueprint.names) {
				var obj = transform.FindChild (item);
				if (obj != null) {
					count++;
					obj.gameObject.SetActive (true);
				}
			}

			// Minus one leaves out "all": 4 children with 3 names found gives 3 == 3.
			if (count == transform.childCount-1) {
				transform.FindChild ("all").gameObject.SetActive (true);
			}
		}
	}
}
