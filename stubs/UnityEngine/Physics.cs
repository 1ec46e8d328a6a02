// Stand-in for Unity's physics (UnityEngine): plain axis-aligned boxes. Raycast, SphereCast and CheckSphere over the
// active colliders, Rigidbody velocity moving its object each fixed step, and OnTriggerEnter when a Rigidbody's collider
// starts to overlap a trigger.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(size, transform.lossyScale);
				return new Bounds(transform.TransformPoint(center), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; }
	}

	/// <summary>
	/// Only collider and distance are filled in this stub, whereas Unity's RaycastHit also carries
	/// the hit point, normal and more.
	/// </summary>
	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		internal static readonly List<Collider> Colliders = new List<Collider>();
		static readonly HashSet<(Collider, Collider)> Touching = new HashSet<(Collider, Collider)>();

		static IEnumerable<Collider> Live(int layerMask, QueryTriggerInteraction query) => Colliders.ToList().Where(c =>
			c.enabled && c.gameObject.activeInHierarchy && (layerMask & (1 << c.gameObject.layer)) != 0 && !(c.isTrigger && query == QueryTriggerInteraction.Ignore));

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
			=> Raycast(origin, direction, out _, maxDistance, layerMask, query);

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
			=> SphereCast(origin, 0, direction, out hitInfo, maxDistance, layerMask, query);

		/// <summary>The nearest box whose surface, grown by the radius, lies ahead along the ray within the distance.</summary>
		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			float best = float.MaxValue;
			foreach (Collider c in Live(layerMask, query))
			{
				Bounds b = c.bounds;
				// The box is grown by the radius along each axis, so near its corners this reports
				// hits that Unity's true sphere sweep would miss.
				Vector3 min = b.min - Vector3.one * radius, max = b.max + Vector3.one * radius;
				float near = float.MinValue, far = float.MaxValue;
				bool miss = false;
				for (int i = 0; i < 3 && !miss; i++)
				{
					if (Math.Abs(dir[i]) < 1e-8f) { miss = origin[i] < min[i] || origin[i] > max[i]; continue; }
					float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (miss || near > far || near < 0 || near > maxDistance || near >= best) continue;
				best = near;
				hitInfo = new RaycastHit { collider = c, distance = near };
			}
			return hitInfo.collider != null;
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction query = QueryTriggerInteraction.UseGlobal)
			=> Live(layerMask, query).Any(c => (Vector3.Max(c.bounds.min, Vector3.Min(position, c.bounds.max)) - position).sqrMagnitude <= radius * radius);

		/// <summary>
		/// Moves bodies by velocity alone, with no gravity or collision response as Unity applies,
		/// and sends only OnTriggerEnter, never Unity's OnTriggerStay or OnTriggerExit.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Rigidbody> bodies = Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components.OfType<Rigidbody>()).ToList();
			foreach (Rigidbody body in bodies) body.transform.position += body.velocity * dt;
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			List<Collider> live = Live(~0, QueryTriggerInteraction.Collide).ToList();
			foreach (Rigidbody body in bodies)
			{
				foreach (Collider own in live.Where(c => c.attachedRigidbody == body))
				{
					foreach (Collider trigger in live.Where(t => t.isTrigger && t.attachedRigidbody != body && Overlap(own.bounds, t.bounds)))
					{
						now.Add((own, trigger));
						if (Touching.Contains((own, trigger))) continue;
						Engine.Send(trigger.gameObject, "OnTriggerEnter", own, false);
						Engine.Send(body.gameObject, "OnTriggerEnter", trigger, false);
					}
				}
			}
			Touching.Clear();
			Touching.UnionWith(now);
		}

		static bool Overlap(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
	}
}
