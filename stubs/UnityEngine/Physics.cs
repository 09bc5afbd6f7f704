// Stand-in for Unity's physics: Collider, BoxCollider, SphereCollider, Rigidbody, Physics, RaycastHit (engine, plain stand-in).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		internal static readonly List<Collider> all = new List<Collider>();
		public bool enabled = true;
		public bool isTrigger;

		internal override void Attached() { all.Add(this); }

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal bool Live { get { return enabled && !destroyed && go.activeInHierarchy && Engine.InLoadedScene(go); } }

		// Distance along the ray to this shape, or a negative number when it misses.
		internal virtual float Hit(Ray ray) { return -1; }
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				// Unlike Unity's BoxCollider, the box has no center offset and ignores the
				// transform's rotation, so it stays axis-aligned.
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)));
			}
		}

		internal override float Hit(Ray ray)
		{
			Bounds b = bounds;
			Vector3 o = ray.origin, d = ray.direction, lo = b.min, hi = b.max;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, los = { lo.x, lo.y, lo.z }, his = { hi.x, hi.y, hi.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(ds[i]) < 1e-9f)
				{
					if (os[i] < los[i] || os[i] > his[i])
					{
						return -1;
					}
					continue;
				}
				float t1 = (los[i] - os[i]) / ds[i], t2 = (his[i] - os[i]) / ds[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			// A ray starting inside the box gives distance 0 here, and the sphere does the same.
			// Unity's raycasts don't detect a collider that holds the ray's origin.
			return near > far || far < 0 ? -1 : Math.Max(near, 0);
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal float WorldRadius
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
			}
		}

		public override Bounds bounds
		{
			get
			{
				float r = WorldRadius;
				return new Bounds(transform.position, Vector3.one * (2 * r));
			}
		}

		internal override float Hit(Ray ray)
		{
			Vector3 oc = ray.origin - transform.position;
			float r = WorldRadius, b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
			if (disc < 0)
			{
				return -1;
			}
			float s = (float)Math.Sqrt(disc), t = -b - s;
			return t >= 0 ? t : -b + s >= 0 ? 0 : -1;
		}
	}

	public class Rigidbody : Component
	{
		internal static readonly List<Rigidbody> all = new List<Rigidbody>();
		public Vector3 velocity;
		public float mass = 1;
		public bool isKinematic;

		internal override void Attached() { all.Add(this); }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		internal static void Reset()
		{
			gravity = new Vector3(0, -9.81f, 0);
			touching.Clear();
		}

		// One fixed step: bodies move, then overlapping trigger pairs get OnTriggerEnter/Stay/Exit.
		internal static void Step(float dt)
		{
			foreach (Rigidbody rb in Rigidbody.all.ToList())
			{
				if (rb.isKinematic || rb.destroyed || !rb.go.activeInHierarchy || !Engine.InLoadedScene(rb.go))
				{
					continue;
				}
				// Every non-kinematic body falls and passes through colliders. Unlike Unity, there
				// is no useGravity, drag or collision response, and mass is never read.
				rb.velocity += gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			var cs = Collider.all.Where(c => c.Live).Select(c => (c, b: c.bounds)).OrderBy(x => x.b.min.x).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Length; i++)
			{
				for (int j = i + 1; j < cs.Length && cs[j].b.min.x <= cs[i].b.max.x; j++)
				{
					Collider a = cs[i].c, b = cs[j].c;
					// One trigger in the pair is enough here, while Unity sends trigger messages
					// only when a Rigidbody is on one of the two.
					if ((a.isTrigger || b.isTrigger) && a.go != b.go && cs[i].b.Intersects(cs[j].b) && Overlap(a, b))
					{
						now.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
					}
				}
			}
			var before = touching;
			touching = now;
			foreach (var p in now.OrderBy(p => p.Item1.GetInstanceID()).ThenBy(p => p.Item2.GetInstanceID()).ToList())
			{
				Notify(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			}
			foreach (var p in before.Where(p => !now.Contains(p) && p.Item1.Live && p.Item2.Live).ToList())
			{
				Notify(p, "OnTriggerExit");
			}
		}

		static void Notify((Collider a, Collider b) p, string message)
		{
			if (p.a.Live && p.b.Live)
			{
				p.a.go.SendMessage(message, p.b, SendMessageOptions.DontRequireReceiver);
			}
			if (p.a.Live && p.b.Live)
			{
				p.b.go.SendMessage(message, p.a, SendMessageOptions.DontRequireReceiver);
			}
		}

		static bool Overlap(Collider a, Collider b)
		{
			if (a is SphereCollider sa && b is SphereCollider sb)
			{
				float r = sa.WorldRadius + sb.WorldRadius;
				return (sa.transform.position - sb.transform.position).sqrMagnitude <= r * r;
			}
			if (a is SphereCollider s1)
			{
				return SphereBox(s1, b.bounds);
			}
			if (b is SphereCollider s2)
			{
				return SphereBox(s2, a.bounds);
			}
			return true;
		}

		static bool SphereBox(SphereCollider s, Bounds box)
		{
			Vector3 c = s.transform.position, lo = box.min, hi = box.max;
			var nearest = new Vector3(Mathf.Clamp(c.x, lo.x, hi.x), Mathf.Clamp(c.y, lo.y, hi.y), Mathf.Clamp(c.z, lo.z, hi.z));
			float r = s.WorldRadius;
			return (nearest - c).sqrMagnitude <= r * r;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			var hits = new List<RaycastHit>();
			foreach (Collider c in Collider.all.Where(c => c.Live))
			{
				float t = c.Hit(ray);
				if (t >= 0 && t <= maxDistance)
				{
					hits.Add(new RaycastHit { collider = c, distance = t });
				}
			}
			// Hits come back sorted nearest first, while Unity's RaycastAll gives them in no set
			// order.
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}
}
