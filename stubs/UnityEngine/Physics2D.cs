// A plain stand-in for the Unity engine's 2D physics: axis-aligned box colliders, edge colliders and
// bodies moved by their velocity (and gravity), with no collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		/// <summary>The part of the ray origin + dir * t, t in [0, max], that lies in the collider: its first t.</summary>
		internal abstract bool Cast (Vector2 origin, Vector2 dir, float max, out float t);

		internal abstract bool Overlaps (Vector2 min, Vector2 max);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset = Vector2.zero;
		public Vector2 size = Vector2.one;

		/// <summary>
		/// Only position and offset place the box, so it never turns with its transform, unlike a
		/// Unity BoxCollider2D, which follows the transform's rotation.
		/// </summary>
		Vector2 center { get { return (Vector2)transform.position + offset; } }

		internal override bool Cast (Vector2 origin, Vector2 dir, float max, out float t)
		{
			return Physics2D.Clip (origin, dir, max, center - size * 0.5f, center + size * 0.5f, out t);
		}

		internal override bool Overlaps (Vector2 min, Vector2 max)
		{
			Vector2 a = center - size * 0.5f, b = center + size * 0.5f;
			return a.x <= max.x && b.x >= min.x && a.y <= max.y && b.y >= min.y;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		public Vector2[] points = { new Vector2 (-0.5f, 0f), new Vector2 (0.5f, 0f) };

		internal override bool Cast (Vector2 origin, Vector2 dir, float max, out float t)
		{
			t = float.MaxValue;
			Vector2 p = transform.position;
			for (int i = 0; i + 1 < points.Length; i++) {
				Vector2 a = p + points [i], e = p + points [i + 1] - a;
				float den = dir.x * e.y - dir.y * e.x;
				if (Math.Abs (den) < 1e-9f)
					continue;
				Vector2 d = a - origin;
				float s = (d.x * e.y - d.y * e.x) / den;
				float u = (d.x * dir.y - d.y * dir.x) / den;
				if (s >= 0f && s <= max && u >= 0f && u <= 1f && s < t)
					t = s;
			}
			return t <= max;
		}

		internal override bool Overlaps (Vector2 min, Vector2 max)
		{
			Vector2 p = transform.position;
			float t;
			for (int i = 0; i + 1 < points.Length; i++) {
				if (Physics2D.Clip (p + points [i], points [i + 1] - points [i], 1f, min, max, out t))
					return true;
			}
			return false;
		}
	}

	public struct RaycastHit2D
	{
		public Vector2 point;
		public float distance;
		public Collider2D collider;

		public static implicit operator bool (RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1f;

		public Vector2 position {
			get { return transform.position; }
			set { transform.position = new Vector3 (value.x, value.y, transform.position.z); }
		}
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2 (0f, -9.81f);

		/// <summary>Moves every active body by its velocity, gravity first while gravityScale > 0.</summary>
		internal static void Simulate (float dt)
		{
			// Bodies move straight through colliders here, while Unity's solver also stops and
			// separates bodies whose non-trigger colliders touch.
			foreach (var go in Engine.objects.ToArray ()) {
				var body = go.activeInHierarchy ? go.GetComponent<Rigidbody2D> () : null;
				if (body == null)
					continue;
				if (body.gravityScale > 0f)
					body.velocity += gravity * body.gravityScale * dt;
				body.position += body.velocity * dt;
			}
		}

		static List<Collider2D> Colliders (int layerMask)
		{
			var list = new List<Collider2D> ();
			foreach (var go in Engine.objects) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
					continue;
				foreach (var c in go.GetComponents<Collider2D> ()) {
					if (c.enabled)
						list.Add (c);
				}
			}
			return list;
		}

		public static Collider2D OverlapArea (Vector2 pointA, Vector2 pointB, int layerMask = -1)
		{
			var all = OverlapAreaAll (pointA, pointB, layerMask);
			return all.Length > 0 ? all [0] : null;
		}

		public static Collider2D[] OverlapAreaAll (Vector2 pointA, Vector2 pointB, int layerMask = -1)
		{
			Vector2 min = Vector2.Min (pointA, pointB), max = Vector2.Max (pointA, pointB);
			return Colliders (layerMask).FindAll (c => c.Overlaps (min, max)).ToArray ();
		}

		public static Collider2D[] OverlapPointAll (Vector2 point, int layerMask = -1)
		{
			return OverlapAreaAll (point, point, layerMask);
		}

		/// <summary>Every collider the ray meets, nearest first; one the ray starts in is met at distance 0.</summary>
		public static RaycastHit2D[] RaycastAll (Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = -1)
		{
			direction = direction.normalized;
			var hits = new List<RaycastHit2D> ();
			float t;
			foreach (var c in Colliders (layerMask)) {
				if (c.Cast (origin, direction, distance, out t))
					hits.Add (new RaycastHit2D { collider = c, distance = t, point = origin + direction * t });
			}
			hits.Sort ((a, b) => a.distance.CompareTo (b.distance));
			return hits.ToArray ();
		}

		/// <summary>Clips p + d * t, t in [0, max], to the box [min, max]; gives the first t inside.</summary>
		internal static bool Clip (Vector2 p, Vector2 d, float tMax, Vector2 min, Vector2 max, out float t)
		{
			float t0 = 0f, t1 = tMax;
			float[] pos = { p.x, p.y }, dir = { d.x, d.y }, lo = { min.x, min.y }, hi = { max.x, max.y };
			for (int i = 0; i < 2; i++) {
				if (Math.Abs (dir [i]) < 1e-9f) {
					if (pos [i] < lo [i] || pos [i] > hi [i]) {
						t = 0f;
						return false;
					}
					continue;
				}
				float a = (lo [i] - pos [i]) / dir [i], b = (hi [i] - pos [i]) / dir [i];
				t0 = Math.Max (t0, Math.Min (a, b));
				t1 = Math.Min (t1, Math.Max (a, b));
			}
			t = t0;
			return t0 <= t1;
		}
	}
}
