// Stand-in for the Unity engine: box physics. Colliders are boxes along the world axes around their
// object's position; bodies fall, get pushed and stop at solid colliders they come to, and triggers report who
// enters, stays and leaves.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		internal virtual Vector3 Extents { get { return Vector3.one * 0.5f; } }

		internal bool Overlaps(Collider o)
		{
			Vector3 d = transform.position - o.transform.position, e = Extents + o.Extents;
			return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents { get { return size * 0.5f; } }
	}

	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		public bool isGrounded { get; private set; }
		internal override Vector3 Extents { get { return new Vector3(radius, height / 2, radius); } }

		/// <summary>Moves by m_motion; it lands on top of a solid collider that it comes down on.</summary>
		public void Move(Vector3 m_motion)
		{
			float bottom = transform.position.y - height / 2;
			transform.position = transform.position + m_motion;
			isGrounded = false;
			foreach (Collider c in Physics.Solids().Where(c => c != this && Overlaps(c)))
			{
				float top = c.transform.position.y + c.Extents.y;
				if (bottom >= top - 0.05f && m_motion.y <= 0)
				{
					Vector3 p = transform.position;
					p.y = top + height / 2;
					transform.position = p;
					isGrounded = true;
				}
			}
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool useGravity = true;
		bool kinematic;
		internal List<Collider> resting = new List<Collider>();

		/// <summary>A kinematic body is moved only by scripts, and stands still.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set { kinematic = value; if (value) velocity = Vector3.zero; }
		}

		public void AddRelativeForce(Vector3 force)
		{
			// One physics step's worth of the force, turned to the body's facing.
			if (!kinematic)
				velocity = velocity + transform.rotation * force * Physics.fixedDeltaTime;
		}

		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
	}

	public class SpringJoint : Component
	{
		public Rigidbody connectedBody;
		public float spring = 10, damper = 0.2f, maxDistance;
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		public const float fixedDeltaTime = 0.02f;
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static IEnumerable<Collider> Solids() { return Engine.All<Collider>().Where(c => !c.isTrigger); }

		internal static void Clear() { touching.Clear(); }

		/// <summary>The nearest collider on the mask's layers that the ray meets within distance.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			hit = new RaycastHit();
			float best = distance;
			foreach (Collider c in Engine.All<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
			{
				float near = 0, far = best;
				Vector3 lo = c.transform.position - c.Extents, hi = c.transform.position + c.Extents;
				float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
				float[] l = { lo.x, lo.y, lo.z }, h = { hi.x, hi.y, hi.z };
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-6f)
					{
						if (o[i] < l[i] || o[i] > h[i])
							far = -1;
						continue;
					}
					float t1 = (l[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					best = near;
					hit.collider = c;
					hit.point = ray.origin + ray.direction * near;
				}
			}
			return hit.collider != null;
		}

		/// <summary>
		/// One step: bodies move and stop at solid colliders they come to, then triggers are reported,
		/// each to both sides.
		/// </summary>
		internal static void Step(float m_dt)
		{
			foreach (Rigidbody b in Engine.All<Rigidbody>().Where(b => !b.isKinematic))
			{
				if (b.useGravity)
					b.velocity = b.velocity + gravity * m_dt;
				SpringJoint j = b.GetComponent<SpringJoint>();
				if (j != null && j.connectedBody != null)
				{
					// Pulled back toward the connected body when farther than maxDistance.
					Vector3 d = j.connectedBody.transform.position - b.transform.position;
					if (d.magnitude > j.maxDistance)
						b.velocity = b.velocity + (d.normalized * (j.spring * (d.magnitude - j.maxDistance)) - b.velocity * j.damper) * m_dt;
				}
				b.velocity = b.velocity * Math.Max(0, 1 - b.drag * m_dt);
				Collider own = b.collider;
				List<Collider> before = own == null || own.isTrigger ? null : Solids().Where(c => c != own && own.Overlaps(c)).ToList();
				Vector3 from = b.transform.position;
				b.transform.position = from + b.velocity * m_dt;
				List<Collider> hits = before == null ? new List<Collider>() : Solids().Where(c => c != own && !before.Contains(c) && own.Overlaps(c)).ToList();
				if (hits.Count > 0)
				{
					b.transform.position = from;
					b.velocity = Vector3.zero;
					foreach (Collider c in hits.Where(c => !b.resting.Contains(c)))
					{
						Engine.SendMessage(b.gameObject, "OnCollisionEnter", new Collision { gameObject = c.gameObject });
						Engine.SendMessage(c.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
					}
				}
				b.resting = hits;
			}
			List<Collider> all = Engine.All<Collider>().ToList();
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++)
				for (int k = i + 1; k < all.Count; k++)
					if ((all[i].isTrigger || all[k].isTrigger) && all[i].Overlaps(all[k]))
						now.Add(Tuple.Create(all[i], all[k]));
			foreach (Tuple<Collider, Collider> p in now)
				Both(p, touching.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
			// Leaving is reported while both are there; a part turned off or removed just drops out.
			foreach (Tuple<Collider, Collider> p in touching.Where(p => !now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)))
				Both(p, "OnTriggerExit");
			touching = now;
		}

		static void Both(Tuple<Collider, Collider> p, string message)
		{
			Engine.SendMessage(p.Item1.gameObject, message, p.Item2);
			Engine.SendMessage(p.Item2.gameObject, message, p.Item1);
		}
	}
}
