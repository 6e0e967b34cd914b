/*
 * Builds one scene whose objects stay inactive while their fields are set, then switches them all
 * on. The scene holds a ground belt ending at a spring, an enemy with 3 energy, and a BoxStep that
 * shows a coin. The enemy is hit with power 1 each frame until it goes inactive. Then 0.2 s slices
 * are run while the Guy's position, the step's state and the Fx-tagged objects are printed.
 */
using System;
using Quantized.Game;
using Quantized.Game.Hit;
using Quantized.Game.Units.Belt;
using Quantized.Game.Units.Enemys;
using Quantized.Game.Units.Enemys.Box;
using Quantized.Game.Units.Player;
using UnityEngine;
/// <summary>An enemy hit until it dies; a Guy carried by a belt onto a spring; a Guy on a BoxStep.</summary>
static class UnitsExample
{
	public static void Run ()
	{
		new GameObject ("pool").AddComponent<PoolManager> ();
		// The collider is 4 wide centred at x -2, so it spans -4 to 0. The spring spans 0 to 1,
		// and the Guy starts on the belt at -3.5.
		var belt = Add<BeltElevator> (new Vector2 (-2f, -0.5f), new Vector2 (4f, 1f), LayersManager.LAYER_INDEX_GROUND);
		belt.areaUnitCollision = new BeltElevator.AreaUnitCollision ();
		var spring = Add<BoxSpring> (new Vector2 (0.5f, -0.5f), Vector2.one, LayersManager.LAYER_INDEX_UNITS);
		spring.gameObject.AddComponent<Animation> (); spring.gameObject.AddComponent<AudioSource> ();
		spring.gameObject.AddComponent<Quantized.Game.Sound.SoundVolume> ();
		spring.springSpeed = new Vector2 (0f, 0.15f);
		var enemy = Add<EnemyDieDirect> (new Vector2 (8f, 0.5f), Vector2.one, LayersManager.LAYER_INDEX_UNITS);
		enemy.energy = 3; enemy.diePrefabNormal = Prefab ("enemy remains");
		var step = Add<BoxStep> (new Vector2 (12f, -0.5f), new Vector2 (2f, 1f), LayersManager.LAYER_INDEX_UNITS);
		step.units = new[] { new BoxStep.InOutUnit { unit = Prefab ("coin"), unitPosition = Vector2.up * 2f, timeToShow = 0.3f, timeStay = 1f } };
		step.destroyTimeWhenStep = 2f;
		Guy guy = Add<Rigidbody2D> (new Vector2 (-3.5f, 0f), new Vector2 (0.5f, 1f), 0).gameObject.AddComponent<Guy> ();
		guy.walkSpeed = 0.3f;
		Guy stepper = Add<Rigidbody2D> (new Vector2 (12f, 0f), new Vector2 (0.5f, 1f), 0).gameObject.AddComponent<Guy> ();
		foreach (var c in new Component[] { belt, spring, enemy, step, guy, stepper })
			c.gameObject.SetActive (true);
		int hits = 0;
		// A step runs before each active check, so hits counts the OnHit calls that went in before
		// the enemy was found inactive.
		for (Engine.Step (); enemy.gameObject.activeSelf; hits++, Engine.Step ())
			enemy.OnHit (new HitMessage { Power = 1 });
		Console.WriteLine ("enemy dead after {0} hits; appears: {1}", hits, Shown ());
		// i runs from 0 to 20, giving 21 lines. Each Run comes after a print, so the first line
		// shows the state before any run.
		for (int i = 0; i <= 20; i++, Engine.Run (0.2f))
			Console.WriteLine ("t={0:0.0} guy at ({1:0.00}, {2:0.00}){3}; BoxStep {4}; appears: {5}", Time.time, guy.transform.position.x,
				guy.transform.position.y, guy.IsGrounded ? " grounded" : "", step.gameObject.activeSelf ? "there" : "gone", Shown ());
	}
	/// <summary>
	/// FindGameObjectsWithTag returns active objects only, so the inactive prefabs themselves are
	/// left out.
	/// </summary>
	static string Shown () { return string.Join (", ", Array.ConvertAll (GameObject.FindGameObjectsWithTag ("Fx"), x => x.name)); }

	static GameObject Prefab (string name) { var go = new GameObject (name) { tag = "Fx" }; go.SetActive (false); return go; }
	/// <summary>
	/// The object is made inactive, so the caller can set fields on the returned component before
	/// switching it on.
	/// </summary>
	static T Add<T> (Vector2 position, Vector2 size, int layer) where T : Component
	{
		var go = new GameObject (typeof(T).Name) { layer = layer };
		go.SetActive (false);
		go.transform.position = position;
		go.AddComponent<BoxCollider2D> ().size = size;
		return go.AddComponent<T> ();
	}
}
