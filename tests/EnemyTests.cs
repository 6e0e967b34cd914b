/*
 * Builds small enemy and box scenes with Make, activates them, advances the Engine clock and
 * checks what is active afterwards. Hit builds a HitMessage whose horizontal speed sign gives the
 * hit's direction. Shown looks for active objects with a tag, which is how pooled prefab copies
 * are detected. Step creates a BoxStep carrying one InOutUnit that shows the given prefab above
 * the box. Tests that spawn prefabs create the pool first.
 */
using System;
using Quantized.Game;
using Quantized.Game.Hit;
using Quantized.Game.Unit;
using Quantized.Game.Units.Enemys;
using Quantized.Game.Units.Enemys.Box;
using UnityEngine;
using Xunit;

public class EnemyTests : EngineTest
{
	static HitMessage Hit (int power, HitType type, float speedX = 1f)
	{
		return new HitMessage { Power = power }.SetHit (type).SetSpeed (new Vector2 (speedX, 0f));
	}

	static bool Shown (string tag)
	{
		// Unity's FindGameObjectsWithTag returns active objects only, so the inactive prefab
		// itself never counts.
		return GameObject.FindGameObjectsWithTag (tag).Length > 0;
	}

	static BoxStep Step (Vector2 position, float gravity, string shows, float timeToShow, float timeStay)
	{
		BoxStep box = Make.Unit<BoxStep> (position, Vector2.one, gravity);
		// The shown unit appears one unit above the box, after timeToShow, and stays for timeStay.
		box.units = new[] { new BoxStep.InOutUnit { unit = Make.Prefab (shows), unitPosition = Vector2.up, timeToShow = timeToShow, timeStay = timeStay } };
		return box;
	}

	[Fact]
	public void EnemyLosesPowerPerHitFlashesAndDiesAtZero ()
	{
		Enemy enemy = Make.Unit<Enemy> (Vector2.zero, Vector2.one);
		enemy.energy = 3;
		// The flash material must have a _FlashAmount property; after the first step the
		// renderer's material instance is read so flash values can be checked on it.
		enemy.gameObject.AddComponent<Renderer> ().sharedMaterial = new Material (Shader.Find ("Sprites/Diffuse Flash"));
		Enemy hard = Make.Unit<Enemy> (Vector2.one, Vector2.one);
		hard.indestructible = true;
		Make.On (enemy);
		Make.On (hard);
		UnitBase destroyed = null;
		enemy.evtDestroyUnit += u => destroyed = u;
		Engine.Step ();
		Material flash = enemy.GetComponent<Renderer> ().material;

		// Energy 3 minus power 2 leaves 1, so the enemy survives and flashes until hitTime has
		// passed; the second hit takes it below zero, deactivating it and raising evtDestroyUnit
		// with itself.
		enemy.OnHit (Hit (2, HitType.Normal));
		Engine.Step ();
		Assert.True (enemy.IsEnergy);
		Assert.Equal (Enemy.SHADER_FLASHAMOUNT_ON, flash.GetFloat ("_FlashAmount"));
		Engine.Run (enemy.hitTime);
		Assert.Equal (Enemy.SHADER_FLASHAMOUNT_OFF, flash.GetFloat ("_FlashAmount"));

		enemy.OnHit (Hit (2, HitType.Normal));
		Engine.Step ();
		Assert.False (enemy.gameObject.activeSelf);
		Assert.Same (enemy, destroyed);

		// Fifty points of power in total leave the indestructible enemy active.
		for (int i = 0; i < 5; i++)
			hard.OnHit (Hit (10, HitType.Normal));
		Engine.Step ();
		Assert.True (hard.gameObject.activeSelf);
	}

	[Fact]
	public void EnemyDieDirectShowsPrefabOfHitTypeTurnedByHitThenGivesItBack ()
	{
		Make.Pool ();
		GameObject fire = Make.Prefab ("Fire");
		// The fire prefab gets _leftside and _rightside children; a hit with speed -1 is expected
		// to enable _leftside only.
		foreach (string side in new[] { "_leftside", "_rightside" })
			new GameObject (side).transform.SetParent (fire.transform);
		EnemyDieDirect burnt = Make.Unit<EnemyDieDirect> (Vector2.zero, Vector2.one);
		EnemyDieDirect blown = Make.Unit<EnemyDieDirect> (Vector2.right * 3f, Vector2.one);
		foreach (EnemyDieDirect e in new[] { burnt, blown }) {
			e.energy = 1;
			e.timeDie = 0.5f;
			e.diePrefabFire = fire;
			// The explosion prefabs are tagged Explo0 and Explo3 from each enemy's x, so only the
			// Explosion hit at x = 3 shows its own prefab, while the Fire hit shows fire instead.
			e.diePrefabExplo = Make.Prefab ("Explo" + e.transform.position.x);
			Make.On (e);
		}
		Engine.Step ();
		burnt.OnHit (Hit (1, HitType.Fire, -1f));
		blown.OnHit (Hit (1, HitType.Explosion));
		Engine.Step ();
		GameObject shown = GameObject.FindWithTag ("Fire");
		Assert.NotNull (shown);
		Assert.True (shown.transform.FindChild ("_leftside").gameObject.activeSelf);
		Assert.False (shown.transform.FindChild ("_rightside").gameObject.activeSelf);
		Assert.True (Shown ("Explo3"));
		Assert.False (Shown ("Explo0"));
		// timeDie is 0.5, so by 0.6 s the fire copy is inactive again.
		Engine.Run (0.6f);
		Assert.False (shown.activeSelf);
	}

	[Fact]
	public void PressKillsUnitInItsAreaAndActiveCrashZoneOnly ()
	{
		GameObject zone = Make.Block (new Vector2 (-1f, 0f), Vector2.one, LayersManager.LAYER_INDEX_GROUND);
		BoxCrushStatic press = Make.Unit<BoxCrushStatic> (Vector2.zero, Vector2.one);
		press.colliArea = new BoxCrushStatic.AreaCollision { size = new Vector2 (4f, 2f) };
		// The crash zone is the ground block spanning x -1.5 to -0.5; its targetsHit list is
		// empty.
		press.secondCrashTarget = new[] { new BoxCrushStatic.CrashZone { unit = zone.transform, targetsHit = new BoxCrushStatic.TargetHit[0] } };
		Make.On (press);
		// caught overlaps both the press area and the crash zone; spared at x 1.2 lies inside the
		// 4-wide area but outside the zone, so only caught dies.
		Enemy caught = Make.On (Make.Unit<Enemy> (new Vector2 (-1f, 0f), Vector2.one * 0.5f));
		Enemy spared = Make.On (Make.Unit<Enemy> (new Vector2 (1.2f, 0f), Vector2.one * 0.5f));
		Engine.Run (0.1f);
		Assert.False (caught.gameObject.activeSelf);
		Assert.True (spared.gameObject.activeSelf);
	}

	[Fact]
	public void SteppedBoxShowsItsUnitForTimeStayThenDestroysItself ()
	{
		Make.Pool ();
		// Gravity -1 gives the box no body; the Guy's feet at y 0 rest on its top. Timeline:
		// hidden at 0.4 s, shown at 0.7 s (timeToShow 0.5), gone at 1.7 s (timeStay 1), box still
		// active at 2.8 s and inactive at 3.8 s after destroyTimeWhenStep 3.
		BoxStep box = Step (new Vector2 (0f, -0.5f), -1f, "Coin", 0.5f, 1f);
		box.destroyTimeWhenStep = 3f;
		Make.On (box);
		Make.Guy (Vector2.zero);
		Engine.Run (0.4f);
		Assert.False (Shown ("Coin"));
		Engine.Run (0.3f);
		Assert.True (Shown ("Coin"));
		Engine.Run (1f);
		Assert.False (Shown ("Coin"));
		Engine.Run (1.1f);
		Assert.True (box.gameObject.activeSelf);
		Engine.Run (1f);
		Assert.False (box.gameObject.activeSelf);
	}

	[Fact]
	public void BoxFallingOnBoxStepCountsAsStepOnlyWithAdditionallEnemyBox ()
	{
		Make.Pool ();
		foreach (bool counts in new[] { true, false }) {
			// Two columns five units apart; in each, a falling box with gravity 1 and no units
			// drops from y 3 onto a fixed BoxStep, and bool.ToString gives the tags ShownTrue and
			// ShownFalse.
			float x = counts ? 0f : 5f;
			BoxStep below = Step (new Vector2 (x, 0f), -1f, "Shown" + counts, 0f, 0f);
			below.additionallEnemyBox = counts;
			Make.On (below);
			Make.On (Make.Unit<BoxStep> (new Vector2 (x, 3f), Vector2.one, 1f)).units = new BoxStep.InOutUnit[0];
		}
		Engine.Run (1.5f);
		Assert.True (Shown ("ShownTrue"));
		Assert.False (Shown ("ShownFalse"));
	}

	[Fact]
	public void BoxStepMovingWithoutGravityKillsEnemyUnderItAndSparesPlayer ()
	{
		Enemy enemy = Make.On (Make.Unit<Enemy> (new Vector2 (1.5f, 0.25f), Vector2.one * 0.5f));
		var guy = Make.Guy (new Vector2 (11.5f, 0f), 0f);
		foreach (float x in new[] { 0f, 10f }) {
			// Gravity 0 gives each box a body without gravity; moving at 2 per second for 1.5 s,
			// the box from x 0 passes over the enemy at 1.5 and the box from x 10 over the Guy at
			// 11.5.
			BoxStep box = Make.Unit<BoxStep> (new Vector2 (x, 1f), Vector2.one, 0f);
			box.units = new BoxStep.InOutUnit[0];
			Make.On (box).body.velocity = new Vector2 (2f, 0f);
		}
		Engine.Run (1.5f);
		Assert.False (enemy.gameObject.activeSelf);
		Assert.True (guy.gameObject.activeSelf);
	}
}
