// Stand-in for Unity's physics: every collider is an axis-aligned box. Rigidbodies integrate at
// each physics step and stop at solid colliders; triggers and contacts send their messages;
// CharacterController.Move sweeps the box and sends OnControllerColliderHit. Written from Unity's docs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force, Acceleration, Impulse }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;
		internal virtual Vector3 extent { get { return Vector3.one; } }

		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector3 scale = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z));
				// Only the center is turned by the object's angle; the size is not rotated, unlike
				// Unity, whose bounds enclose the rotated box.
				return new Bounds(transform.TransformPoint(center), Vector3.Scale(scale, extent));
			}
		}

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.rigidbody != null)
						return t.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 extent { get { return size; } }
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2;
		public CollisionFlags collisionFlags;
		public Vector3 velocity;
		internal override Vector3 extent { get { return new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2); } }

		// Moves up or down first, then sideways, stopping at solid colliders.
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			collisionFlags = CollisionFlags.None;
			foreach (int axis in new int[] { 1, 0, 2 })
			{
				if (motion[axis] == 0)
					continue;
				Collider hit;
				Physics.Sweep(this, transform, axis, motion[axis], out hit);
				if (hit == null)
					continue;
				collisionFlags |= axis != 1 ? CollisionFlags.Sides : motion.y < 0 ? CollisionFlags.Below : CollisionFlags.Above;
				Vector3 point = bounds.center;
				point[axis] += Math.Sign(motion[axis]) * bounds.size[axis] * 0.5f;
				gameObject.SendMessage("OnControllerColliderHit", new ControllerColliderHit { collider = hit, point = point }, SendMessageOptions.DontRequireReceiver);
			}
			velocity = Time.deltaTime > 0 ? (transform.position - start) * (1 / Time.deltaTime) : Vector3.zero;
			return collisionFlags;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		internal Vector3 acceleration;

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (mode == ForceMode.Force)
				acceleration += force * (1 / mass);
			else if (mode == ForceMode.Acceleration)
				acceleration += force;
			else
				velocity += force * (1 / mass);
		}

		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius)
		{
			Vector3 offset = transform.position - explosionPosition;
			// With a radius of 0 no force is ever applied here, as the falloff is never positive,
			// unlike Unity, which applies the full force at any distance when the radius is 0.
			float falloff = 1 - offset.magnitude / explosionRadius;
			if (falloff > 0)
				AddForce(offset.normalized * (explosionForce * falloff), ForceMode.Force);
		}

		/// <summary>
		/// This places the object at once, unlike Unity, which moves the body during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 position) { transform.position = position; }
		/// <summary>
		/// Bodies never sleep in this stub, so there is nothing to wake.
		/// </summary>
		public void WakeUp() { }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public float distance;
	}

	public class ControllerColliderHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public struct ContactPoint
	{
		public Vector3 point;
	}

	public class Collision
	{
		public Collider collider;
		public ContactPoint[] contacts;
		public Vector3 impactForceSum;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const float skin = 1e-3f, depth = 0.05f;
		static Dictionary<long, Collision[]> contacts = new Dictionary<long, Collision[]>();
		static HashSet<long> triggers = new HashSet<long>();
		static readonly Dictionary<long, Collider[]> pairs = new Dictionary<long, Collider[]>();

		internal static List<Collider> Colliders()
		{
			List<Collider> all = new List<Collider>();
			foreach (GameObject go in Engine.objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed)
							all.Add((Collider)c);
			return all;
		}

		static bool Overlap(Bounds a, Bounds b, int skipAxis)
		{
			for (int i = 0; i < 3; i++)
			{
				// Sideways, a box sunk less than `depth` into a floor still slides over it.
				float margin = i == 1 && skipAxis >= 0 && skipAxis != 1 ? depth : skin;
				if (i != skipAxis && (a.min[i] >= b.max[i] - margin || a.max[i] <= b.min[i] + margin))
					return false;
			}
			return true;
		}

		static bool Owns(Transform mover, Collider c)
		{
			for (Transform t = c.transform; t != null; t = t.parent)
				if (t == mover)
					return true;
			return false;
		}

		// Moves `mover` along one axis until `self` touches a solid collider, out of one that it has
		// sunk into by less than `depth`; gives the collider hit.
		internal static void Sweep(Collider self, Transform mover, int axis, float distance, out Collider hit)
		{
			Bounds a = self.bounds;
			float allowed = Math.Abs(distance);
			hit = null;
			foreach (Collider c in Colliders())
			{
				// Layers never keep colliders from blocking each other here, unlike Unity, where
				// the layer collision matrix can let them pass through.
				if (c.isTrigger || Owns(mover, c) || !Overlap(a, c.bounds, axis))
					continue;
				Bounds b = c.bounds;
				float gap = distance > 0 ? b.min[axis] - a.max[axis] : a.min[axis] - b.max[axis];
				if (gap < -depth || gap > allowed)
					continue;
				allowed = gap;
				hit = c;
			}
			Vector3 move = Vector3.zero;
			move[axis] = Math.Sign(distance) * allowed;
			mover.position += move;
		}

		internal static void Step(float dt)
		{
			Dictionary<long, Collision[]> touching = new Dictionary<long, Collision[]>();
			foreach (GameObject go in Engine.objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || !go.activeInHierarchy)
					continue;
				if (body.isKinematic)
				{
					// A kinematic body has no velocity of its own.
					body.velocity = body.acceleration = Vector3.zero;
					continue;
				}
				Vector3 v = body.velocity + body.acceleration * dt + (body.useGravity ? gravity * dt : Vector3.zero);
				body.acceleration = Vector3.zero;
				Collider self = body.collider;
				if (self == null || !self.enabled || self.isTrigger)
				{
					body.transform.position += v * dt;
					body.velocity = v;
					continue;
				}
				float support = 0;
				for (int axis = 0; axis < 3; axis++)
				{
					if (v[axis] == 0)
						continue;
					Collider hit;
					Sweep(self, body.transform, axis, v[axis] * dt, out hit);
					if (hit == null)
						continue;
					Rigidbody other = hit.attachedRigidbody;
					Vector3 relative = v - (other != null ? other.velocity : Vector3.zero);
					Bounds b = self.bounds;
					Vector3 point = b.center;
					point[axis] += Math.Sign(v[axis]) * b.size[axis] * 0.5f;
					touching[Key(self, hit)] = new Collision[] { Contact(hit, point, relative, body.mass), Contact(self, point, -relative, body.mass) };
					pairs[Key(self, hit)] = new Collider[] { self, hit };
					if (axis == 1 && v.y < 0)
						support = -v.y;
					v[axis] = 0;
				}
				// Sliding on what holds it up, the body loses up to 0.6 (the default dynamic friction)
				// of the speed that the support took from its fall.
				Vector3 slide = new Vector3(v.x, 0, v.z);
				if (support > 0 && slide.magnitude > 0)
				{
					float kept = Math.Max(0, slide.magnitude - 0.6f * support) / slide.magnitude;
					v.x *= kept;
					v.z *= kept;
				}
				body.velocity = v;
			}
			foreach (KeyValuePair<long, Collision[]> t in touching)
			{
				Collider[] p = pairs[t.Key];
				string message = contacts.ContainsKey(t.Key) ? "OnCollisionStay" : "OnCollisionEnter";
				Engine.Send(p[0], message, t.Value[0]);
				Engine.Send(p[1], message, t.Value[1]);
			}
			foreach (KeyValuePair<long, Collision[]> t in contacts)
				if (!touching.ContainsKey(t.Key) && Alive(pairs[t.Key]))
				{
					Engine.Send(pairs[t.Key][0], "OnCollisionExit", t.Value[0]);
					Engine.Send(pairs[t.Key][1], "OnCollisionExit", t.Value[1]);
				}
			contacts = touching;
			Triggers();
		}

		static Collision Contact(Collider other, Vector3 point, Vector3 relative, float mass)
		{
			return new Collision { collider = other, contacts = new ContactPoint[] { new ContactPoint { point = point } }, impactForceSum = relative * mass };
		}

		static long Key(Collider a, Collider b) { return (long)a.id << 32 | (uint)b.id; }

		static bool Alive(Collider[] p) { return p[0] && p[1] && p[0].enabled && p[1].enabled && p[0].gameObject.activeInHierarchy && p[1].gameObject.activeInHierarchy; }

		static void Triggers()
		{
			List<Collider> all = Colliders();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Collider a = all[i], b = all[j];
					if (!a.isTrigger && !b.isTrigger)
						continue;
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					bool moving = ra != null || rb != null || a is CharacterController || b is CharacterController;
					if (!moving || ra != null && ra == rb || !Overlap(a.bounds, b.bounds, -1))
						continue;
					long key = Key(a, b);
					now.Add(key);
					pairs[key] = new Collider[] { a, b };
					string message = triggers.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Engine.Send(a, message, b);
					Engine.Send(b, message, a);
				}
			foreach (long key in triggers)
				if (!now.Contains(key) && Alive(pairs[key]))
				{
					Engine.Send(pairs[key][0], "OnTriggerExit", pairs[key][1]);
					Engine.Send(pairs[key][1], "OnTriggerExit", pairs[key][0]);
				}
			triggers = now;
		}

		static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			Vector3 d = direction.normalized;
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				if ((layerMask & 1 << c.gameObject.layer) == 0 || Overlap(new Bounds(origin, Vector3.zero), b, -1))
					continue;
				float near = 0, far = distance;
				for (int i = 0; i < 3 && near <= far; i++)
				{
					if (Math.Abs(d[i]) < 1e-8f)
					{
						if (origin[i] < b.min[i] || origin[i] > b.max[i])
							far = -1;
						continue;
					}
					float t1 = (b.min[i] - origin[i]) / d[i], t2 = (b.max[i] - origin[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
					hits.Add(new RaycastHit { collider = c, point = origin + d * near, distance = near });
			}
			return hits;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(origin, direction, out hitInfo, distance, ~(1 << 2)); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			foreach (RaycastHit h in Cast(origin, direction, distance, layerMask))
				if (!found || h.distance < hitInfo.distance)
				{
					hitInfo = h;
					found = true;
				}
			return found;
		}
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance) { return Cast(origin, direction, distance, ~(1 << 2)).ToArray(); }

		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			List<Collider> found = new List<Collider>();
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				float d2 = 0;
				for (int i = 0; i < 3; i++)
				{
					float p = Math.Max(b.min[i], Math.Min(position[i], b.max[i]));
					d2 += (p - position[i]) * (p - position[i]);
				}
				if (d2 <= radius * radius)
					found.Add(c);
			}
			return found.ToArray();
		}
	}
}
