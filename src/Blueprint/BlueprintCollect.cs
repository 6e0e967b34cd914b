/*
 * A pickup that, when the player overlaps its rectangle, records itself with MapManager, hides
 * itself and may play a pooled effect; pickups already collected hide in Start.
 */
using UnityEngine;
using System.Collections;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SaveDatas.Map.Xml;
using Quantized.Game.Singleton;

namespace Quantized.Game.Blueprint
{
	public class BlueprintCollect : MonoBehaviour {

		public string nameId = string.Empty;
		public Rect area;
		public float effectTime = 3f;
		public GameObject catchEffect;
		public Quantized.Game.SaveDatas.Map.Xml.Blueprint.Type type;

		private Transform tme;

		public void OnDrawGizmos()
		{
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube (area.center+(Vector2) transform.position,area.size);
		}

		public void Awake(){
			tme = transform;
		}

		public void Start () {
			if (MapManager.instance.IsBlueprintCollected (this)) {
				gameObject.SetActive (false);
			}
		}

		public void Update () {
			var point = (Vector2)tme.position;
			// area is relative to the object: min (-1,-1) and max (1,1) at position (10,2) test
			// the box (9,1) to (11,3).
			var col = Physics2D.OverlapArea(area.min+point,area.max+point,LayersManager.LAYER_MASK_PLAYER);
			if(col && col.tag=="Player"){
				MapManager.instance.CollectBlueprint(this);
				gameObject.SetActive(false);
				if(catchEffect){
					// Started on PoolManager because this object was just deactivated and cannot
					// run coroutines itself.
					PoolManager.Instance.StartCoroutine(ShowCatchEfekt());
				}
			}
		}
		private IEnumerator ShowCatchEfekt(){
			var go = PoolManager.Instance.Pull (catchEffect, tme.position, Quaternion.identity);
			yield return new WaitForSeconds (effectTime);
			PoolManager.Instance.Push (go);
		}
	}
}
