// Stand-in for the Unity engine (physics): ray, sphere and contact tests against the world-space
// axis-aligned bounds of the enabled colliders; rigidbodies fall, and stop where they start to touch.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }

	/// <summary>
	/// Carries no data in this stub, while Unity's Collision reports the other collider, the
	/// contact points and the relative velocity.
	/// </summary>
	public class Collision { }

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Transform transform => collider ? collider.transform : null;
		public Rigidbody rigidbody => collider ? collider.GetComponent<Rigidbody>() : null;
	}

	public class Collider : Component
	{
		public bool enabled { get; set; } = true;

		internal virtual Vector3 LocalCenter => Vector3.zero;
		internal virtual Vector3 LocalSize => Vector3.one;

		/// <summary>
		/// Rotation is ignored here because the box is the local size times lossyScale, while
		/// Unity's world bounds grow to enclose a rotated collider.
		/// </summary>
		public Bounds bounds
		{
			get
			{
				Vector3 s = Vector3.Scale(LocalSize, transform.lossyScale);
				return new Bounds(transform.TransformPoint(LocalCenter), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => size;
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override Vector3 LocalCenter => center;
		internal override Vector3 LocalSize => Vector3.one * (2f * radius);
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;

		internal override Vector3 LocalCenter => center;

		internal override Vector3 LocalSize
		{
			get
			{
				Vector3 s = Vector3.one * (2f * radius);
				float len = Math.Max(height, 2f * radius);
				if (direction == 0) s.x = len; else if (direction == 2) s.z = len; else s.y = len;
				return s;
			}
		}
	}

	/// <summary>
	/// Tested as a unit box around its transform whatever sharedMesh holds, while Unity collides
	/// against the mesh itself.
	/// </summary>
	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public float mass = 1f;
		public bool useGravity = true;
		[NonSerialized] internal HashSet<Collider> contacts = new HashSet<Collider>();

		static Vector3 Change(Vector3 f, float mass, ForceMode mode)
		{
			float dt = Time.fixedDeltaTime;
			switch (mode)
			{
				case ForceMode.Force: return f / mass * dt;
				case ForceMode.Acceleration: return f * dt;
				case ForceMode.Impulse: return f / mass;
				default: return f;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			if (!isKinematic) velocity += Change(force, mass, mode);
		}

		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
		{
			// Divides torque by mass instead of by the inertia tensor Unity uses, and Step never
			// turns angularVelocity into rotation.
			if (!isKinematic) angularVelocity += Change(torque, mass, mode);
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
		{
			AddForce(force, mode);
			AddTorque(Vector3.Cross(position - transform.position, force), mode);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
		{
			Vector3 pos = transform.position;
			float dist = Vector3.Distance(pos, explosionPosition);
			if (explosionRadius > 0f && dist > explosionRadius) return;
			float scale = explosionRadius > 0f ? 1f - dist / explosionRadius : 1f;
			Vector3 dir = (pos - (explosionPosition - Vector3.up * upwardsModifier)).normalized;
			AddForce(dir * (explosionForce * scale), mode);
		}
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders()
		{
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Collider c in go.GetComponents<Collider>())
					if (c.enabled) yield return c;
			}
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity)
		{
			hitInfo = default;
			Vector3 dir = direction.normalized;
			if (dir == Vector3.zero) return false;
			bool found = false;
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				if (b.Contains(origin)) continue;
				if (!RayBox(origin, dir, b, out float t, out Vector3 normal) || t > maxDistance) continue;
				if (found && t >= hitInfo.distance) continue;
				found = true;
				hitInfo = new RaycastHit { point = origin + dir * t, normal = normal, distance = t, collider = c };
			}
			return found;
		}

		static bool RayBox(Vector3 o, Vector3 d, Bounds b, out float tNear, out Vector3 normal)
		{
			tNear = float.NegativeInfinity;
			normal = Vector3.zero;
			float tFar = float.PositiveInfinity;
			Vector3 min = b.min, max = b.max;
			for (int i = 0; i < 3; i++)
			{
				float oi = i == 0 ? o.x : i == 1 ? o.y : o.z;
				float di = i == 0 ? d.x : i == 1 ? d.y : d.z;
				float lo = i == 0 ? min.x : i == 1 ? min.y : min.z;
				float hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
				if (Math.Abs(di) < 1e-8f)
				{
					if (oi < lo || oi > hi) return false;
					continue;
				}
				float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
				if (t1 > t2) (t1, t2) = (t2, t1);
				if (t1 > tNear)
				{
					tNear = t1;
					normal = Vector3.zero;
					float sign = di > 0f ? -1f : 1f;
					if (i == 0) normal.x = sign; else if (i == 1) normal.y = sign; else normal.z = sign;
				}
				if (t2 < tFar) tFar = t2;
				if (tNear > tFar) return false;
			}
			return tNear >= 0f;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			var found = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				Vector3 min = b.min, max = b.max;
				var closest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if ((closest - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		internal static void Step(float dt)
		{
			List<Collider> all = Colliders().ToList();
			foreach (GameObject go in Engine.SceneObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Rigidbody rb in go.GetComponents<Rigidbody>())
				{
					if (rb.isKinematic) continue;
					// Gravity is fixed at -9.81 on y and no drag is applied, while Unity uses
					// Physics.gravity and the body's drag.
					if (rb.useGravity) rb.velocity += new Vector3(0f, -9.81f, 0f) * dt;
					if (rb.velocity == Vector3.zero) continue;
					Vector3 move = rb.velocity * dt;
					Bounds[] own = go.GetComponents<Collider>().Where(c => c.enabled).Select(c => c.bounds).ToArray();
					// A body that would touch on this step stops without moving at all, so it
					// halts short of contact, while Unity moves it up to the surface and resolves
					// the impact.
					List<Collider> touched = all.Where(c => c.gameObject != go && own.Any(b => !Touch(b, c.bounds) && Touch(new Bounds(b.center + move, b.size), c.bounds))).ToList();
					if (touched.Count == 0)
					{
						rb.transform.position += move;
						rb.contacts.Clear();
						continue;
					}
					// Each new contact is told once; the body stops there.
					rb.velocity = Vector3.zero;
					foreach (Collider c in touched)
						if (rb.contacts.Add(c)) go.SendMessage("OnCollisionEnter", new Collision(), SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		static bool Touch(Bounds a, Bounds b) =>
			a.min.x <= b.max.x && a.max.x >= b.min.x && a.min.y <= b.max.y && a.max.y >= b.min.y && a.min.z <= b.max.z && a.max.z >= b.min.z;
	}
}
