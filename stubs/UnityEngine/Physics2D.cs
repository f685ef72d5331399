// Stand-in for the Unity engine: 2D physics with axis-aligned boxes (Rigidbody2D, BoxCollider2D,
// Collision2D, ContactPoint2D) and the step that moves bodies and sends trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float gravityScale = 1, drag;
		public RigidbodyType2D bodyType;

		public Vector2 position => transform.position;

		// Mass 1
		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
			velocity += mode == ForceMode2D.Force ? force * Time.fixedDeltaTime : force;
	}

	public abstract class Collider2D : Behaviour
	{
		public bool isTrigger;

		public abstract Bounds bounds { get; }

		// The Rigidbody2D on this object or a parent
		internal Rigidbody2D body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					if (t.GetComponent<Rigidbody2D>() is Rigidbody2D rb2d) return rb2d;
				}
				return null;
			}
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		// The box scaled and turned, as an axis-aligned box
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.localScale, right = transform.right;
				float w = Math.Abs(size.x * scale.x), h = Math.Abs(size.y * scale.y), c = Math.Abs(right.x), s = Math.Abs(right.y);
				return new Bounds(transform.position, new Vector3(w * c + h * s, w * s + h * c));
			}
		}
	}

	public struct ContactPoint2D
	{
		public Vector2 normal;
	}

	public class Collision2D
	{
		public GameObject gameObject;
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}

	static class Physics2D
	{
		/// <summary>
		/// Gravity here is a fixed private value, unlike Unity, where Physics2D.gravity is a public
		/// property that scripts can read and set.
		/// </summary>
		static readonly Vector2 gravity = new Vector2(0, -9.81f);

		// Pairs that overlapped on the last step
		internal static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			List<GameObject> live = Engine.objects.Where(o => o.activeInHierarchy).ToList();
			foreach (Rigidbody2D rb2d in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(rb => rb && rb.bodyType != RigidbodyType2D.Static))
			{
				if (rb2d.bodyType == RigidbodyType2D.Dynamic)
				{
					rb2d.velocity = (rb2d.velocity + gravity * rb2d.gravityScale * dt) / (1 + rb2d.drag * dt);
				}
				rb2d.transform.position += (Vector3)(rb2d.velocity * dt);
			}

			List<Collider2D> colliders = live.SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
			Rigidbody2D[] bodies = colliders.Select(c => c.body).ToArray();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					Rigidbody2D bodyA = bodies[i], bodyB = bodies[j];
					if (bodyA == bodyB || !Moves(bodyA) && !Moves(bodyB)) continue;

					Bounds boundsA = a.bounds, boundsB = b.bounds;
					float overlapX = (boundsA.size.x + boundsB.size.x) / 2 - Math.Abs(boundsA.center.x - boundsB.center.x);
					float overlapY = (boundsA.size.y + boundsB.size.y) / 2 - Math.Abs(boundsA.center.y - boundsB.center.y);
					if (overlapX <= 0 || overlapY <= 0) continue;

					now.Add((a, b));
					bool entered = !touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						string message = entered ? "OnTriggerEnter2D" : "OnTriggerStay2D";
						Engine.SendAll(a.gameObject, message, b);
						Engine.SendAll(b.gameObject, message, a);
						continue;
					}

					// Out along the shallower axis; the normal points toward a
					Vector2 normal = overlapX < overlapY
						? new Vector2(boundsA.center.x >= boundsB.center.x ? 1 : -1, 0)
						: new Vector2(0, boundsA.center.y >= boundsB.center.y ? 1 : -1);
					float depth = Math.Min(overlapX, overlapY) * (Dynamic(bodyA) && Dynamic(bodyB) ? 0.5f : 1);
					PushOut(bodyA, normal, depth);
					PushOut(bodyB, normal * -1, depth);

					string collisionMessage = entered ? "OnCollisionEnter2D" : "OnCollisionStay2D";
					Engine.SendAll(a.gameObject, collisionMessage, Collision(b, normal));
					Engine.SendAll(b.gameObject, collisionMessage, Collision(a, normal * -1));
				}
			}

			foreach (var (a, b) in touching.Where(pair => !now.Contains(pair)))
			{
				// Pairs of two solid colliders that stop overlapping get no message in this stub,
				// unlike Unity, which sends OnCollisionExit2D to both objects.
				if (!a.isTrigger && !b.isTrigger) continue;
				if (a) Engine.SendAll(a.gameObject, "OnTriggerExit2D", b);
				if (b) Engine.SendAll(b.gameObject, "OnTriggerExit2D", a);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		/// <summary>
		/// A Kinematic body still counts as moving here, so it gets collision messages against
		/// Static and other Kinematic bodies; by default Unity gives such pairs no contacts.
		/// </summary>
		static bool Moves(Rigidbody2D rb2d) => rb2d && rb2d.bodyType != RigidbodyType2D.Static;

		static bool Dynamic(Rigidbody2D rb2d) => rb2d && rb2d.bodyType == RigidbodyType2D.Dynamic;

		// A Dynamic body moves out and stops moving into the other
		static void PushOut(Rigidbody2D rb2d, Vector2 normal, float depth)
		{
			if (!Dynamic(rb2d)) return;
			rb2d.transform.position += (Vector3)(normal * depth);
			if (rb2d.velocity.x * normal.x < 0) rb2d.velocity.x = 0;
			if (rb2d.velocity.y * normal.y < 0) rb2d.velocity.y = 0;
		}

		static Collision2D Collision(Collider2D other, Vector2 normal) =>
			new Collision2D { gameObject = other.gameObject, collider = other, contacts = new[] { new ContactPoint2D { normal = normal } } };
	}
}
