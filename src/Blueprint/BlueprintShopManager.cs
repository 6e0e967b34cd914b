/*
 * At start, matches each direct child holding a BlueprintLevelCollect to the finished level with
 * the same name and, if that level has a blueprint, activates the child and shows its collected
 * parts.
 */
using UnityEngine;
using System.Collections.Generic;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SaveDatas.Map.Xml;
using Quantized.Game.Singleton;

namespace Quantized.Game.Blueprint
{
	public class BlueprintShopManager : SingleTemp<BlueprintShopManager> {
		
		List<BlueprintLevelCollect> levelCollectedAll = new List<BlueprintLevelCollect>();

		public void Start(){
			var levels = MapManager.instance.allLevelsFinish;
			Level level = null;
			BlueprintLevelCollect currentCollect = null;

			foreach (Transform item in transform) {
				currentCollect = item.GetComponent<BlueprintLevelCollect> ();
				if (currentCollect != null) {
					levelCollectedAll.Add(currentCollect);
					// Find runs at once, so the lambda sees the current child even though
					// currentCollect is declared outside the loop.
					level = levels.Find (x => x.name == currentCollect.name);
					if(level!=null &&level.blueprint!=null){
						currentCollect.gameObject.SetActive (true);
						currentCollect.OnActiveBlueprintPart (level.blueprint);
					}
				}
			}
		}

	}
}
