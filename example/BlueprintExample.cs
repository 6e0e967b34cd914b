/*
 * Plays two scenes in turn. In level1, a Player body with no gravity slides into a blueprint part,
 * and MapManager records the level as finished. In the shop, a level1 node with hidden children p1
 * and all is stepped once, and each child's shown state is printed.
 */
using System;
using Quantized.Game;
using Quantized.Game.Blueprint;
using Quantized.Game.SaveDatas.Map;
using UnityEngine;

/// <summary>The player walks into a blueprint part; the level is recorded; the shop view shows it.</summary>
static class BlueprintExample
{
	public static void Run ()
	{
		BlueprintCollect part = null;
		Engine.LoadLevel ("level1", () => {
			new GameObject ("map").AddComponent<MapManager> ();
			new GameObject ("pool").AddComponent<PoolManager> ();
			part = new GameObject ("part").AddComponent<BlueprintCollect> ();
			part.nameId = "p1";
			part.area = new Rect (-0.5f, -0.5f, 1f, 1f);
			part.transform.position = new Vector3 (2f, 0f);
			var guy = new GameObject ("guy") { tag = "Player", layer = LayersManager.LAYER_INDEX_PLAYER };
			guy.AddComponent<BoxCollider2D> ();
			var body = guy.AddComponent<Rigidbody2D> ();
			body.gravityScale = 0f;
			// The body starts at the origin at 5 units per second, so the 0.5 s run carries it 2.5
			// units, past the part placed at x 2.
			body.velocity = new Vector2 (5f, 0f);
		});
		Engine.Run (0.5f);
		Console.WriteLine ("part shown: " + part.gameObject.activeSelf + ", parts collected: " + MapManager.instance.currentCollectedBlueprints.Count);
		// This must run while level1 is still loaded, because the record is found or made under
		// the loaded level's name.
		MapManager.instance.SaveLevelFinish ();

		GameObject level = null;
		Engine.LoadLevel ("shop", () => {
			var shop = new GameObject ("shop").AddComponent<BlueprintShopManager> ();
			level = new GameObject ("level1");
			level.AddComponent<BlueprintLevelCollect> ();
			level.transform.SetParent (shop.transform);
			foreach (var name in new[] { "p1", "all" }) {
				new GameObject (name).transform.SetParent (level.transform);
			}
			foreach (Transform child in level.transform) {
				child.gameObject.SetActive (false);
			}
			// Everything starts hidden, so any child shown after the single step was turned on
			// during that step.
			level.SetActive (false);
		});
		Engine.Step ();
		foreach (Transform child in level.transform) {
			Console.WriteLine ("shop view level1/" + child.name + " shown: " + child.gameObject.activeSelf);
		}
	}
}
