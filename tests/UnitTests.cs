/*
 * Builds small physics scenes and checks how the Guy stands on and is moved by ground, belts,
 * springs and elevator boxes. Make's helpers compose: Block gives a positioned box collider on a
 * layer, Unit adds an optional body and the component to an inactive block, On activates it, and
 * Guy creates an active player whose collider sits above its position. Prefab makes an inactive
 * tagged object, and Pool adds the PoolManager that spawning code uses. Each test places its
 * pieces, runs the Engine for a span of seconds and checks positions, velocities and state.
 */
using Quantized.Game;
using Quantized.Game.Units.Belt;
using Quantized.Game.Units.Enemys.Box;
using Quantized.Game.Units.Player;
using UnityEngine;
using Xunit;

/// <summary>Builds the small scenes of the unit and enemy tests; objects start inactive, so fields
/// are set before Awake.</summary>
static class Make
{
	public static GameObject Block (Vector2 position, Vector2 size, int layer)
	{
		var go = new GameObject ("block") { layer = layer };
		go.transform.position = position;
		go.AddComponent<BoxCollider2D> ().size = size;
		return go;
	}

	/// <summary>An inactive unit; gravity &lt; 0 gives it no body.</summary>
	public static T Unit<T> (Vector2 position, Vector2 size, float gravity = -1f, int layer = 11) where T : Component
	{
		var go = Block (position, size, layer);
		go.SetActive (false);
		// Gravity 0 still adds a body, just without gravity, which the moving boxes use.
		if (gravity >= 0f)
			go.AddComponent<Rigidbody2D> ().gravityScale = gravity;
		return go.AddComponent<T> ();
	}

	public static T On<T> (T c) where T : Component
	{
		c.gameObject.SetActive (true);
		return c;
	}

	/// <summary>A Guy whose feet are at position.</summary>
	public static Guy Guy (Vector2 position, float gravity = 1f)
	{
		var go = new GameObject ("Guy");
		go.transform.position = position;
		var c = go.AddComponent<BoxCollider2D> ();
		// A height-1 collider raised by 0.5 spans y 0 to 1 above the position, so the position is
		// at the feet.
		c.offset = new Vector2 (0f, 0.5f);
		c.size = new Vector2 (0.5f, 1f);
		go.AddComponent<Rigidbody2D> ().gravityScale = gravity;
		return go.AddComponent<Guy> ();
	}

	public static GameObject Prefab (string tag)
	{
		var go = new GameObject (tag) { tag = tag };
		go.SetActive (false);
		return go;
	}

	public static PoolManager Pool ()
	{
		return new GameObject ("pool").AddComponent<PoolManager> ();
	}
}

public class UnitTests : EngineTest
{
	static readonly int GROUND = LayersManager.LAYER_INDEX_GROUND;

	[Fact]
	public void GuyFallsOntoGroundAndStandsOnIt ()
	{
		// The ground's top surface is at y 0.
		Make.Block (new Vector2 (0f, -0.5f), new Vector2 (10f, 1f), GROUND);
		Guy guy = Make.Guy (new Vector2 (0f, 2f));
		Engine.Run (0.3f);
		// Dropped from y 2, the Guy is still in the air after 0.3 s.
		Assert.False (guy.IsGrounded);
		Engine.Run (1.5f);
		Assert.True (guy.IsGrounded);
		Assert.InRange (guy.transform.position.y, -0.01f, 0.01f);
		Assert.Equal ("Player", guy.tag);
	}

	[Fact]
	public void GuyStandsOnTheSecondSegmentOfAThreePointEdge ()
	{
		var edge = new GameObject ("edge") { layer = GROUND }.AddComponent<EdgeCollider2D> ();
		// Starting at x 2, the Guy falls onto the segment between (0, 0) and (5, 0).
		edge.points = new[] { new Vector2 (-5f, 0f), Vector2.zero, new Vector2 (5f, 0f) };
		Guy guy = Make.Guy (new Vector2 (2f, 1f));
		Engine.Run (1.5f);
		Assert.True (guy.IsGrounded);
		Assert.InRange (guy.transform.position.y, -0.01f, 0.01f);
	}

	[Fact]
	public void BeltCarriesGuyByBeltSpeedAndPushesBodiesInItsArea ()
	{
		BeltElevator belt = Make.Unit<BeltElevator> (new Vector2 (0f, -0.5f), new Vector2 (20f, 1f), -1f, GROUND);
		belt.areaUnitCollision = new BeltElevator.AreaUnitCollision { center = new Vector2 (0f, 1f), size = new Vector2 (20f, 1f) };
		belt.layers = new[] { "Player", "Units" };
		Make.On (belt);
		// With gravity -1, Unit adds no body of its own, so the Rigidbody2D added as T is the only
		// one; its gravity is turned off afterwards.
		Rigidbody2D crate = Make.Unit<Rigidbody2D> (new Vector2 (5f, 0.5f), Vector2.one, -1f);
		crate.gravityScale = 0f;
		Make.On (crate);
		Guy guy = Make.Guy (Vector2.zero);
		Engine.Run (0.1f);
		// The first 0.1 s lets the Guy settle on the belt before distance is measured.
		float x = guy.transform.position.x;
		Engine.Run (1f);
		// 50 steps of beltSpeed (as velocity, FORCE_PROPORTIAL per unit)
		Assert.InRange (guy.transform.position.x - x, 2.45f, 2.6f);
		Assert.True (guy.IsGrounded);
		// The crate inside the belt's area is pushed sideways only, with no vertical velocity.
		Assert.True (crate.velocity.x > 1f);
		Assert.Equal (0f, crate.velocity.y);
	}

	[Fact]
	public void SpringKicksGuyOnceAfterJumpTimeWithAnimationAndSound ()
	{
		Make.Pool ();
		BoxSpring spring = Make.Unit<BoxSpring> (new Vector2 (0f, -0.5f), Vector2.one);
		var anim = spring.gameObject.AddComponent<Animation> ();
		var audio = spring.gameObject.AddComponent<AudioSource> ();
		spring.gameObject.AddComponent<Quantized.Game.Sound.SoundVolume> ();
		spring.jumpTime = 0.3f;
		spring.springSpeed = new Vector2 (0f, 0.2f);
		Make.On (spring);
		Guy guy = Make.Guy (Vector2.zero);
		// jumpTime is 0.3, so at 0.25 s the Guy still stands on the spring with no animation
		// playing.
		Engine.Run (0.25f);
		Assert.InRange (guy.transform.position.y, -0.01f, 0.01f);
		Assert.False (anim.isPlaying);
		float top = 0f;
		for (int i = 0; i < 50; i++) {
			Engine.Step ();
			// Keeps the velocity of largest magnitude, with its sign, over 50 frames.
			top = Mathf.Abs (guy.body.velocity.y) > Mathf.Abs (top) ? guy.body.velocity.y : top;
		}
		// one kick of springSpeed as velocity, not two
		Assert.InRange (top, 9.5f, 10.1f);
		Assert.True (guy.transform.position.y > 2f);
		Assert.True (anim.isPlaying);
		Assert.True (audio.isPlaying);
	}

	[Fact]
	public void GuyMovesWithElevatorBox ()
	{
		// Gravity 0 gives the lift a body without gravity; its top is at y 0 and it moves at 1 per
		// second.
		Box lift = Make.Unit<Box> (new Vector2 (0f, -0.5f), new Vector2 (2f, 1f), 0f);
		lift.isElevator = true;
		Make.On (lift).body.velocity = new Vector2 (1f, 0f);
		Guy guy = Make.Guy (Vector2.zero);
		Engine.Run (1f);
		Vector2 offset = guy.transform.position - lift.transform.position;
		Assert.True (guy.IsGrounded);
		// After 1 s the Guy is expected to have moved with the lift, staying centred on it and 0.5
		// above its centre.
		Assert.InRange (offset.x, -0.05f, 0.05f);
		Assert.InRange (offset.y, 0.45f, 0.55f);
	}
}
