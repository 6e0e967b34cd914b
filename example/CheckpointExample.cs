/*
 * Loads level1 with a map manager and a Guy that has no gravity. It then makes a checkpoint at (4,
 * 2) while the gun is uzi, moves the Guy and changes its gun, reloads the level, and prints the
 * player before and after.
 */
using System;
using Quantized.Game.SaveDatas.Map;
using Quantized.Game.SaveDatas.SavePoint;
using Quantized.Game.Units.Player;
using UnityEngine;

/// <summary>A checkpoint is made, the level is loaded again, and the player is restored there.</summary>
static class CheckpointExample
{
	/// <summary>
	/// This is static so that the Level callback and Run share the Guy from the latest load.
	/// </summary>
	static Guy guy;

	static void Level ()
	{
		new GameObject ("map").AddComponent<MapManager> ();
		var go = new GameObject ("guy");
		go.AddComponent<Rigidbody2D> ().gravityScale = 0f;
		guy = go.AddComponent<Guy> ();
	}

	public static void Run ()
	{
		Engine.LoadLevel ("level1", Level);
		Engine.Step ();
		guy.gunA = "uzi";
		guy.transform.position = new Vector3 (4f, 2f);
		SavePointData.MakeCheckpoint (guy.transform.position, Vector2.zero, "start", "zone", new Quantized.Game.Camera.BgMove[0], 2);
		guy.transform.position = new Vector3 (30f, 2f);
		guy.gunA = "heavy";
		Console.WriteLine ("player before the reload: " + guy.transform.position + " " + guy.gunA);
		// Level runs again here and replaces guy, so the second print reads the Guy of the new
		// load.
		Engine.LoadLevel ("level1", Level);
		Console.WriteLine ("player restored: " + guy.transform.position + " " + guy.gunA + ", grenades " + guy.grenadeCurrentThrow);
	}
}
