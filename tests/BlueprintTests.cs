/*
 * Tests for blueprint parts: a player walking into parts, parts already recorded for a level being
 * hidden when it loads again, and the shop showing what each finished level recorded. Each scene
 * is built by a callback passed to Engine.LoadLevel, and what MapManager.SaveLevelFinish records
 * must still be there on later loads, after Engine.Reset too.
 */
using System.Collections.Generic;
using Quantized.Game;
using Quantized.Game.Blueprint;
using Quantized.Game.SaveDatas.Map;
using UnityEngine;
using Xunit;
using Type = Quantized.Game.SaveDatas.Map.Xml.Blueprint.Type;

public class BlueprintTests : EngineTest
{
	/// <summary>
	/// The scene setup shared by the level loads: a MapManager and a PoolManager, each on its own
	/// object.
	/// </summary>
	static void Managers ()
	{
		new GameObject ("map").AddComponent<MapManager> ();
		new GameObject ("pool").AddComponent<PoolManager> ();
	}

	/// <summary>
	/// A zigZag part at (x, 0) whose area spans -0.5 to 0.5 on each axis; effect is the object
	/// expected to show for effectTime, 1 second, once the part is caught.
	/// </summary>
	static BlueprintCollect Part (string nameId, float x, GameObject effect = null)
	{
		var part = new GameObject (nameId).AddComponent<BlueprintCollect> ();
		part.nameId = nameId;
		part.type = Type.zigZag;
		part.area = new Rect (-0.5f, -0.5f, 1f, 1f);
		part.catchEffect = effect;
		part.effectTime = 1f;
		part.transform.position = new Vector3 (x, 0f);
		return part;
	}

	/// <summary>
	/// Starts at x = -1 moving right at 10 units a second with no gravity, so each Engine.Run
	/// (0.2f) carries it 2 units.
	/// </summary>
	static GameObject Player ()
	{
		var player = new GameObject ("guy") { tag = "Player", layer = LayersManager.LAYER_INDEX_PLAYER };
		player.AddComponent<BoxCollider2D> ();
		player.transform.position = new Vector3 (-1f, 0f);
		var body = player.AddComponent<Rigidbody2D> ();
		body.gravityScale = 0f;
		body.velocity = new Vector2 (10f, 0f);
		return player;
	}

	[Fact]
	public void PlayerWalkingIntoPartRecordsItHidesItAndShowsTheEffectForItsTime ()
	{
		Engine.LoadLevel ("level1", Managers);
		var effect = new GameObject ("effect") { tag = "Fx" };
		effect.SetActive (false);
		var part = Part ("p1", 3f, effect);
		// A second part at the same place and without an effect, so one touch catches both.
		var other = Part ("p2", 3f);
		Player ();

		// After 0.2 s the player is at x = 1, its unit box reaching 1.5, short of the parts' area
		// from 2.5; after 0.4 s it is at x = 3, inside it.
		Engine.Run (0.2f);
		Assert.True (part.gameObject.activeSelf);
		Engine.Run (0.2f);

		Assert.False (part.gameObject.activeSelf);
		Assert.False (other.gameObject.activeSelf);
		Assert.Equal (new List<BlueprintCollect> { part, other }, MapManager.instance.currentCollectedBlueprints);
		// FindGameObjectsWithTag returns only active objects, so the effect, inactive at start,
		// must be showing now and gone again after its 1 s.
		Assert.Single (GameObject.FindGameObjectsWithTag ("Fx"));
		Engine.Run (1f);
		Assert.Empty (GameObject.FindGameObjectsWithTag ("Fx"));
	}

	[Fact]
	public void PartRecordedForTheLevelIsHiddenAtStart ()
	{
		Engine.LoadLevel ("level1", Managers);
		// One frame runs before MapManager.instance is used to record p1 and finish the level.
		Engine.Step ();
		MapManager.instance.CollectBlueprint (Part ("p1", 50f));
		MapManager.instance.SaveLevelFinish ();

		BlueprintCollect again = null, notFound = null;
		Engine.LoadLevel ("level1", () => {
			again = Part ("p1", 50f);
			notFound = Part ("p2", 60f);
		});
		Engine.Step ();
		Assert.False (again.gameObject.activeSelf);
		// p2 was never recorded, so it stays visible on the reload.
		Assert.True (notFound.gameObject.activeSelf);

		// Records are kept per level: the same nameId in level2 is not hidden.
		Engine.LoadLevel ("level2", () => again = Part ("p1", 50f));
		Engine.Step ();
		Assert.True (again.gameObject.activeSelf);
	}

	/// <summary>
	/// A shop entry named after a level, holding inactive children named after parts plus "all";
	/// the entry itself starts inactive, so whatever shows must have been switched on by the shop.
	/// </summary>
	static GameObject Collector (Transform shop, string level, params string[] parts)
	{
		var go = new GameObject (level);
		go.AddComponent<BlueprintLevelCollect> ();
		go.transform.SetParent (shop);
		foreach (var name in parts) {
			var child = new GameObject (name);
			child.transform.SetParent (go.transform);
			child.SetActive (false);
		}
		go.SetActive (false);
		return go;
	}

	[Fact]
	public void ShopShowsEachFinishedLevelsPartsAndAllOnlyWhenEveryPartWasFound ()
	{
		// level1 and level2 are each finished with only p1 recorded; level3 never is.
		foreach (var level in new[] { "level1", "level2" }) {
			Engine.LoadLevel (level, Managers);
			Engine.Step ();
			MapManager.instance.CollectBlueprint (Part ("p1", 50f));
			MapManager.instance.SaveLevelFinish ();
		}
		Engine.Reset ();

		GameObject one = null, two = null, unfinished = null;
		Engine.LoadLevel ("shop", () => {
			new GameObject ("map").AddComponent<MapManager> ();
			var shop = new GameObject ("shop").AddComponent<BlueprintShopManager> ().transform;
			one = Collector (shop, "level1", "p1", "p2", "all");
			two = Collector (shop, "level2", "p1", "all");
			unfinished = Collector (shop, "level3", "p1", "all");
		});
		Engine.Step ();

		Assert.True (one.activeSelf);
		Assert.True (one.transform.FindChild ("p1").gameObject.activeSelf);
		// level1 also lists p2, never found, so its "all" stays hidden, while level2 lists only p1
		// and shows "all".
		Assert.False (one.transform.FindChild ("p2").gameObject.activeSelf);
		Assert.False (one.transform.FindChild ("all").gameObject.activeSelf);
		Assert.True (two.transform.FindChild ("all").gameObject.activeSelf);
		Assert.False (unfinished.activeSelf);
	}
}
