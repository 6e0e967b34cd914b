/*
 * Tests for checkpoints made by SavePointData.MakeCheckpoint in level1: reloading level1 must
 * restore the player, MapManager's collections, the camera and the background; loading another
 * level must drop the checkpoint; and the spd.xml file written when saving is asked for must read
 * back with the same values. Level builds each scene alike and overwrites the fields, so they
 * always hold the objects of the latest load.
 */
using System.Collections.Generic;
using System.IO;
using Quantized.Game;
using Quantized.Game.Blueprint;
using Quantized.Game.Camera;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SaveDatas.SavePoint;
using Quantized.Game.Units.Player;
using UnityEngine;
using Xunit;

public class CheckpointTests : EngineTest
{
	Guy guy;
	BgMove sky;
	GameObject mainCamera;

	/// <summary>
	/// The camera is tagged MainCamera at z = -10; the guy has no gravity and no velocity, so
	/// frames leave him where he is.
	/// </summary>
	void Level ()
	{
		new GameObject ("map").AddComponent<MapManager> ();
		mainCamera = new GameObject ("camera") { tag = "MainCamera" };
		mainCamera.transform.position = new Vector3 (0f, 0f, -10f);
		mainCamera.AddComponent<CameraLookPlayer> ();
		sky = new GameObject ("sky").AddComponent<BgMove> ();
		var go = new GameObject ("guy");
		go.AddComponent<Rigidbody2D> ().gravityScale = 0f;
		guy = go.AddComponent<Guy> ();
		guy.id = 1;
	}

	/// <summary>
	/// Moves state off its defaults before the checkpoint so a restore is visible; the arguments
	/// give the player position (4,2), the camera position (5,1), the door, the zone, the
	/// background list and a grenade count of 3, as the file test's assertions show.
	/// </summary>
	SavePointData Checkpoint (bool saveToFile)
	{
		Engine.LoadLevel ("level1", Level);
		Engine.Step ();
		guy.gunA = "uzi";
		guy.isJet = true;
		sky.transform.position = new Vector3 (3f, 1f);
		var map = MapManager.instance;
		map.currentCollectedCoins = 7;
		map.currentCollectedWeapons.Add ("heavy");
		var part = new GameObject ("p1").AddComponent<BlueprintCollect> ();
		part.nameId = "p1";
		map.CollectBlueprint (part);
		var checkpoint = SavePointData.MakeCheckpoint (new Vector2 (4f, 2f), new Vector2 (5f, 1f), "door", "zone", new[] { sky }, 3, saveToFile);
		Engine.Run (1.6f);
		return checkpoint;
	}

	[Fact]
	public void SameLevelReloadedRestoresPlayerCollectionsCameraAndBackground ()
	{
		Checkpoint (false);
		var map = MapManager.instance;
		// Clears the collections, so the values asserted after the reload can only come from the
		// checkpoint.
		map.currentCollectedCoins = 0;
		map.currentCollectedWeapons = new List<string> ();
		map.currentCollectedBlueprints = new List<BlueprintCollect> ();

		Engine.LoadLevel ("level1", Level);

		// Checked right after LoadLevel, with no frame run.
		Assert.Equal (new Vector3 (4f, 2f), guy.transform.position);
		Assert.Equal ("uzi", guy.gunA);
		Assert.True (guy.isJet);
		Assert.Equal (3, guy.grenadeCurrentThrow);
		Assert.Equal (7, map.currentCollectedCoins);
		Assert.Equal (new[] { "heavy" }, map.currentCollectedWeapons);
		Assert.Equal ("p1", Assert.Single (map.currentCollectedBlueprints).nameId);
		// The camera takes x and y from the checkpoint and keeps the z = -10 it was built with.
		Assert.Equal (new Vector3 (5f, 1f, -10f), mainCamera.transform.position);
		Assert.Equal ("zone", mainCamera.GetComponent<CameraLookPlayer> ().moveLimitZone);
		Assert.Equal (new Vector3 (3f, 1f), sky.transform.position);
	}

	[Fact]
	public void AnotherLevelDestroysTheCheckpoint ()
	{
		var checkpoint = Checkpoint (false);
		Engine.LoadLevel ("level2", Level);
		Assert.Null (SavePointData.instance);
		Engine.Step ();
		// The checkpoint object only compares equal to null after a frame, because == treats a
		// destroyed object as null.
		Assert.True (checkpoint == null);
		// The new level's guy gets nothing from the dropped checkpoint.
		Assert.Null (guy.gunA);
	}

	[Fact]
	public void SavedFileIsReadBackWithTheSameValues ()
	{
		Checkpoint (true);
		Assert.True (File.Exists (dataPath + "/StreamingAssets/Data/spd.xml"));

		// A fresh SavePoint loads the file by itself, with no path passed.
		var read = new Quantized.Game.SaveDatas.SavePoint.Xml.SavePoint ();
		read.LoadFromXml ();

		Assert.Equal ("level1", read.levelName);
		Assert.Equal (new Vector2 (4f, 2f), read.toPosition);
		Assert.Equal (new Vector2 (5f, 1f), read.cameraToPosition);
		Assert.Equal ("door", read.teleportName);
		Assert.Equal ("zone", read.moveLimitZone);
		Assert.Equal (3, read.grenadeCurrentThrow);
		Assert.Equal (7, read.coinsCollected);
		Assert.Equal (new[] { "heavy" }, read.currentWeaponsCollected);
		Assert.Equal ("p1", Assert.Single (read.currentBlueprintCollected).nameId);
		var player = Assert.Single (read.guyData);
		Assert.Equal ("uzi", player.gunA);
		// The single guyData entry carries the id 1 given to the guy in Level.
		Assert.Equal (1, player.guyId);
		var bg = Assert.Single (read.allBgMove);
		Assert.Equal ("sky", bg.name);
		Assert.Equal (new Vector2 (3f, 1f), bg.position);
	}
}
