// Stand-in for Unity's 2D physics, plain: bodies move by velocity and MovePosition, Dynamic ones
// fall with gravity times their gravityScale, circle colliders are triggers that report the pairs
// that begin to overlap (swept over the step, so a fast ball does not pass through an egg), and a
// raycast finds the nearest circle.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public RigidbodyType2D bodyType = RigidbodyType2D.Dynamic;
		public Vector2 velocity;
		public float gravityScale = 1;
		public float angularVelocity;
		public float mass = 1;
		internal Vector2? target;

		public void MovePosition(Vector2 position) { target = position; }

		public void AddForce(Vector2 force) { velocity = velocity + force * (Time.fixedDeltaTime / mass); }
	}

	public class Collider2D : Behaviour { }

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;

		internal float worldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
		}
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string>();
		public int value;

		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) names.Add(layerName);
			// Any new name gets the next number from 8, where Unity gives -1 for a layer name that
			// is not defined.
			return 8 + names.IndexOf(layerName);
		}
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public float distance;
	}

	public static class Physics2D
	{
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		static HashSet<(CircleCollider2D, CircleCollider2D)> touching = new HashSet<(CircleCollider2D, CircleCollider2D)>();

		internal static void Reset() { touching.Clear(); }

		static List<CircleCollider2D> Live()
		{
			return Engine.SceneComponents<CircleCollider2D>().Where(c => c.isActiveAndEnabled).ToList();
		}

		internal static void Step()
		{
			List<CircleCollider2D> colliders = Live();
			var start = colliders.ToDictionary(c => c, c => c.transform.position);
			foreach (Rigidbody2D body in Engine.SceneComponents<Rigidbody2D>().Where(b => b.gameObject.activeInHierarchy).ToList()) {
				Vector3 p = body.transform.position;
				if (body.target.HasValue) {
					Vector2 t = body.target.Value;
					p = new Vector3(t.x, t.y, p.z);
					body.target = null;
				}
				// Only Dynamic bodies move by their velocity here; in Unity a Kinematic body also
				// moves by its velocity, untouched by gravity.
				if (body.bodyType == RigidbodyType2D.Dynamic) {
					body.velocity = body.velocity + gravity * (body.gravityScale * Time.fixedDeltaTime);
					p = p + (Vector3)(body.velocity * Time.fixedDeltaTime);
				}
				body.transform.position = p;
			}
			var now = new HashSet<(CircleCollider2D, CircleCollider2D)>();
			var enter = new List<(CircleCollider2D, CircleCollider2D)>();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					CircleCollider2D a = colliders[i], b = colliders[j];
					float reach = a.worldRadius + b.worldRadius;
					Vector2 from = start[a] - start[b];
					Vector2 to = a.transform.position - b.transform.position;
					if (SegmentDistance(from, to) > reach) continue;
					var key = (a, b);
					if (to.magnitude <= reach) now.Add(key);
					if (!touching.Contains(key)) enter.Add(key);
				}
			}
			touching = now;
			foreach (var (a, b) in enter) {
				if (!a.isActiveAndEnabled || !b.isActiveAndEnabled) continue;
				// Sent for every overlapping pair, with or without a Rigidbody2D, while Unity
				// sends trigger messages only when at least one of the two has a body.
				Engine.SendTo(a.gameObject, "OnTriggerEnter2D", b);
				Engine.SendTo(b.gameObject, "OnTriggerEnter2D", a);
			}
		}

		/// <summary>The nearest distance from the origin to the segment between two points.</summary>
		static float SegmentDistance(Vector2 p, Vector2 q)
		{
			Vector2 d = q - p;
			float len2 = d.x * d.x + d.y * d.y;
			float t = len2 == 0 ? 0 : Mathf.Clamp01(-(p.x * d.x + p.y * d.y) / len2);
			return (p + d * t).magnitude;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			var hit = new RaycastHit2D();
			Vector2 dir = direction * (1f / direction.magnitude);
			float best = distance;
			foreach (CircleCollider2D c in Live()) {
				Vector3 p = c.transform.position;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || p.z < minDepth || p.z > maxDepth) continue;
				Vector2 m = (Vector2)p - origin;
				float along = m.x * dir.x + m.y * dir.y;
				float off2 = m.x * m.x + m.y * m.y - along * along, r = c.worldRadius;
				if (off2 > r * r) continue;
				float d = Math.Max(0, along - (float)Math.Sqrt(r * r - off2));
				if (along + r < 0 || d > best) continue;
				best = d;
				hit.collider = c;
				hit.distance = d;
			}
			return hit;
		}
	}
}
