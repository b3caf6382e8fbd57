/*
 * Stand-in for the game engine's physics, kept plain: a collider is a box of its object's
 * position and scale (a wheel a sphere of its radius). Each fixed step a wheel's motor drives its
 * rigidbody along its forward direction on the ground, brake and drag slow it, and colliders that
 * begin to overlap a rigidbody's collider get OnTriggerEnter or OnCollisionEnter.
 */
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		internal bool Live
		{
			get { return enabled && !destroyed && gameObject.activeInHierarchy; }
		}

		internal Vector3 HalfSize
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z)) * 0.5f;
			}
		}

		internal Vector3 Closest(Vector3 p)
		{
			Vector3 c = transform.position, h = HalfSize;
			return new Vector3(Mathf.Clamp(p.x, c.x - h.x, c.x + h.x), Mathf.Clamp(p.y, c.y - h.y, c.y + h.y), Mathf.Clamp(p.z, c.z - h.z, c.z + h.z));
		}

		/// <summary>
		/// Every collider but a wheel is treated as an axis-aligned box from its object's position
		/// and lossyScale, with rotation and mesh shape ignored, unlike Unity, which tests each
		/// collider's real shape.
		/// </summary>
		internal virtual bool Overlaps(Collider other)
		{
			if (other is WheelCollider) return other.Overlaps(this);
			Vector3 d = other.transform.position - transform.position, h = HalfSize + other.HalfSize;
			return Mathf.Abs(d.x) <= h.x && Mathf.Abs(d.y) <= h.y && Mathf.Abs(d.z) <= h.z;
		}

		// A ray that starts inside the box does not hit it.
		internal virtual bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { collider = this };
			Vector3 c = transform.position, h = HalfSize, o = ray.origin, d = ray.direction;
			float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
			float[] org = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z };
			float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (dir[i] == 0)
				{
					if (org[i] < lo[i] || org[i] > hi[i]) return false;
					continue;
				}
				float t1 = (lo[i] - org[i]) / dir[i], t2 = (hi[i] - org[i]) / dir[i];
				if (t1 > t2)
				{
					float t = t1;
					t1 = t2;
					t2 = t;
				}
				if (t1 > enter)
				{
					enter = t1;
					axis = i;
				}
				exit = Mathf.Min(exit, t2);
			}
			if (enter > exit || enter < 0) return false;
			float[] normal = new float[3];
			normal[axis] = dir[axis] > 0 ? -1 : 1;
			hit.distance = enter;
			hit.point = o + d * enter;
			hit.normal = new Vector3(normal[0], normal[1], normal[2]);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
	}

	public class MeshCollider : Collider
	{
	}

	public class TerrainCollider : Collider
	{
		public TerrainData terrainData;
	}

	public struct WheelFrictionCurve
	{
		public float stiffness;
	}

	public struct WheelHit
	{
		public Collider collider;
		public Vector3 point;
		public float force;
	}

	public class WheelCollider : Collider
	{
		internal float radius = 0.5f;
		public float motorTorque;
		public float brakeTorque;
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { stiffness = 1f };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };

		internal override bool Overlaps(Collider other)
		{
			Vector3 c = transform.position;
			return (other.Closest(c) - c).magnitude <= radius;
		}

		internal override bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { collider = this };
			Vector3 m = ray.origin - transform.position;
			float b = Vector3.Dot(m, ray.direction), c = Vector3.Dot(m, m) - radius * radius;
			if (c < 0 || b > 0) return false;
			float disc = b * b - c;
			if (disc < 0) return false;
			hit.distance = -b - Mathf.Sqrt(disc);
			hit.point = ray.origin + ray.direction * hit.distance;
			hit.normal = (hit.point - transform.position).normalized;
			return true;
		}

		// Ground within the radius below the wheel, other than the rider itself or a trigger.
		public bool GetGroundHit(out WheelHit wheelHit)
		{
			wheelHit = new WheelHit();
			RaycastHit hit;
			if (!Physics.Cast(new Ray(transform.position, Vector3.down), out hit, radius + 0.01f, ~0, gameObject)) return false;
			Rigidbody rb = GetComponent<Rigidbody>();
			wheelHit.collider = hit.collider;
			wheelHit.point = hit.point;
			wheelHit.force = (rb ? rb.mass : 1f) * 9.81f;
			return true;
		}
	}

	public enum ForceMode
	{
		Impulse
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public float mass = 1f;

		public void AddRelativeForce(Vector3 force, ForceMode mode)
		{
			velocity += transform.rotation * force / mass;
		}
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		internal float distance;
		public Collider collider;
	}

	public static class Physics
	{
		const int defaultMask = ~(1 << 2);
		internal static HashSet<KeyValuePair<Collider, Collider>> overlaps = new HashSet<KeyValuePair<Collider, Collider>>();

		public static bool Raycast(Ray ray, out RaycastHit hit, float distance, int layerMask)
		{
			return Cast(ray, out hit, distance, layerMask, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit)
		{
			return Cast(new Ray(origin, direction), out hit, Mathf.Infinity, defaultMask, null);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance, int layerMask)
		{
			return Cast(new Ray(origin, direction), out hit, distance, layerMask, null);
		}

		// The nearest hit; with a rider to ignore, its own colliders and triggers are skipped.
		internal static bool Cast(Ray ray, out RaycastHit hit, float distance, int layerMask, GameObject ignore)
		{
			hit = new RaycastHit();
			bool found = false;
			foreach (Collider c in Colliders())
			{
				RaycastHit h;
				if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Raycast(ray, out h) || h.distance > distance) continue;
				if (ignore != null && (c.gameObject == ignore || c.isTrigger)) continue;
				if (!found || h.distance < hit.distance) hit = h;
				found = true;
			}
			return found;
		}

		static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject g in PlayerLoop.Scene())
				foreach (Component c in g.components)
					if (c is Collider && ((Collider)c).Live) all.Add((Collider)c);
			return all;
		}

		internal static void Step(float dt)
		{
			List<Collider> colliders = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			foreach (GameObject g in PlayerLoop.Scene())
			{
				Rigidbody rb = g.GetComponent<Rigidbody>();
				if (!rb || !g.activeInHierarchy) continue;
				WheelCollider wheel = g.GetComponent<WheelCollider>();
				WheelHit ground;
				if (wheel && wheel.Live && wheel.GetGroundHit(out ground))
				{
					Vector3 forward = g.transform.forward;
					float speed = Vector3.Dot(rb.velocity, forward) + wheel.motorTorque / wheel.radius * wheel.forwardFriction.stiffness / rb.mass * dt;
					float brake = wheel.brakeTorque / rb.mass * dt;
					speed = speed > 0 ? Mathf.Max(0, speed - brake) : Mathf.Min(0, speed + brake);
					rb.velocity = forward * speed;
				}
				// No gravity is applied to a rigidbody here, unlike Unity, where one falls by
				// default.
				rb.velocity *= Mathf.Max(0, 1 - rb.drag * dt);
				g.transform.position += rb.velocity * dt;

				foreach (Collider mine in colliders.FindAll(c => c.gameObject == g))
					foreach (Collider other in colliders)
						if (other.gameObject.Root() != g.Root() && mine.Overlaps(other))
							now.Add(new KeyValuePair<Collider, Collider>(mine, other));
			}
			// Only the first step of an overlap sends a message; there is no OnTriggerStay,
			// OnTriggerExit, OnCollisionStay or OnCollisionExit, and solid colliders are not
			// pushed apart, as they are in Unity.
			foreach (KeyValuePair<Collider, Collider> pair in now)
			{
				if (overlaps.Contains(pair)) continue;
				GameObject a = pair.Key.gameObject, b = pair.Value.gameObject;
				if (pair.Key.isTrigger || pair.Value.isTrigger)
				{
					PlayerLoop.SendToObject(a, "OnTriggerEnter", pair.Value);
					PlayerLoop.SendToObject(b, "OnTriggerEnter", pair.Key);
				}
				else
				{
					PlayerLoop.SendToObject(a, "OnCollisionEnter", new Collision { gameObject = b });
					PlayerLoop.SendToObject(b, "OnCollisionEnter", new Collision { gameObject = a });
				}
			}
			overlaps = now;
		}
	}
}
