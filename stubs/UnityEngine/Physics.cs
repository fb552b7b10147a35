// Stand-in for UnityEngine's 2D physics: bodies, colliders, trigger overlap, Linecast and layers (plain engine stand-in).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode2D { Impulse }

	[BlankArt]
	public class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public float gravityScale { get; set; } = 1;
		public float mass { get; set; } = 1;
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force / mass; }
	}

	[BlankArt]
	public class Collider : Behaviour { }

	[BlankArt]
	public class Collider2D : Behaviour
	{
		internal virtual Vector2 Size { get { return Vector2.one; } }
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 size = Size;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
		internal Rigidbody2D Body()
		{
			for (Transform t = transform; t != null; t = t.p)
			{
				Rigidbody2D r = t.go.comps.OfType<Rigidbody2D>().FirstOrDefault(b => !b.dead);
				if (r != null) return r;
			}
			return null;
		}
	}
	[BlankArt]
	public class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
		internal override Vector2 Size { get { return size; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
	}

	public struct LayerMask
	{
		static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
		/// <summary>
		/// A name not in the list is appended and gets the next index, starting at 8, whereas Unity
		/// returns -1 for a layer that is not defined.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			if (!names.Contains(layerName)) names.Add(layerName);
			return names.IndexOf(layerName);
		}
	}

	public static class Physics2D
	{
		static Dictionary<Tuple<int, int>, Collider2D[]> touching = new Dictionary<Tuple<int, int>, Collider2D[]>();
		static readonly Vector2 gravity = new Vector2(0, -9.81f);
		internal static void Reset() { touching.Clear(); }

		static List<Collider2D> Colliders() { return Engine.Live().OfType<Collider2D>().Where(c => c.enabled && !c.blank).ToList(); }
		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}

		/// <summary>
		/// Unity also resolves contacts between solid colliders and sends OnCollision messages.
		/// This stub only applies gravity to velocity and position, lets bodies pass through each
		/// other, and reports every box overlap as a trigger message.
		/// </summary>
		internal static void Step()
		{
			float dt = Time.fixedDeltaTime;
			foreach (Rigidbody2D rb in Engine.Live().OfType<Rigidbody2D>().ToList())
			{
				rb.velocity += gravity * rb.gravityScale * dt;
				rb.transform.position += (Vector3)(rb.velocity * dt);
			}
			List<Collider2D> all = Colliders();
			var bodies = all.ToDictionary(c => c, c => c.Body());
			var now = new Dictionary<Tuple<int, int>, Collider2D[]>();
			foreach (Collider2D a in all.Where(c => bodies[c] != null))
				foreach (Collider2D b in all)
				{
					if (b == a || bodies[b] == bodies[a] || (bodies[b] != null && b.id < a.id) || !Overlap(a.bounds, b.bounds)) continue;
					Collider2D[] pair = a.id < b.id ? new[] { a, b } : new[] { b, a };
					now[Tuple.Create(pair[0].id, pair[1].id)] = pair;
				}
			foreach (var kv in now) Tell(kv.Value, touching.ContainsKey(kv.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var kv in touching) if (!now.ContainsKey(kv.Key) && kv.Value[0] != null && kv.Value[1] != null) Tell(kv.Value, "OnTriggerExit2D");
			touching = now;
		}
		static void Tell(Collider2D[] pair, string message)
		{
			Engine.Message(pair[0].gameObject, message, pair[1], true);
			Engine.Message(pair[1].gameObject, message, pair[0], true);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end)
		{
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.MaxValue;
			Vector2 d = end - start;
			foreach (Collider2D c in Colliders())
			{
				Bounds b = c.bounds;
				float t0 = 0, t1 = 1;
				if (!Slab(start.x, d.x, b.min.x, b.max.x, ref t0, ref t1) || !Slab(start.y, d.y, b.min.y, b.max.y, ref t0, ref t1) || t0 >= nearest) continue;
				nearest = t0;
				hit.collider = c;
			}
			return hit;
		}
		static bool Slab(float s, float d, float min, float max, ref float t0, ref float t1)
		{
			if (Math.Abs(d) < 1e-9f) return s >= min && s <= max;
			float a = (min - s) / d, b = (max - s) / d;
			t0 = Math.Max(t0, Math.Min(a, b));
			t1 = Math.Min(t1, Math.Max(a, b));
			return t0 <= t1;
		}
	}
}
