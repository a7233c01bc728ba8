// Stand-in for Unity's physics: box colliders, plain wheeled-body motion, overlap messages, Raycast and CheckSphere. No forces or collision response.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Colliders are gathered on each query by walking active objects from Engine's roots, and they
	/// are tested as axis-aligned world boxes. Step first moves each non-kinematic body that sits
	/// on a collider's object, using its wheels' summed torques and averaged steering. It then
	/// pairs colliders where at least one side has a body, and compares those pairs with the last
	/// step's to send enter and trigger-exit messages.
	/// </summary>
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		internal Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.gameObject.rigidbody)
						return t.gameObject.rigidbody;
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		/// <summary>The world box around the collider's eight corners.</summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), max = -min;
				for (int i = 0; i < 8; i++)
				{
					Vector3 corner = center + Vector3.Scale(size / 2f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1));
					Vector3 p = transform.TransformPoint(corner);
					min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
					max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
				}
				return new Bounds((min + max) / 2f, max - min);
			}
		}
	}

	public class WheelCollider : Collider
	{
		public float radius = 0.5f;
		public float motorTorque;
		public float brakeTorque;
		public float steerAngle;
		public float rpm { get; internal set; }
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public Vector3 centerOfMass;
		public bool isKinematic;

		/// <summary>
		/// Does nothing here, whereas Unity wakes a sleeping body; this stub has no sleeping.
		/// </summary>
		public void WakeUp() { }
	}

	public struct SoftJointLimit
	{
		public float limit { get; set; }
	}

	public class Joint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis;
	}

	public class CharacterJoint : Joint
	{
		public Vector3 swingAxis;
		public SoftJointLimit lowTwistLimit;
		public SoftJointLimit highTwistLimit;
	}

	public class Collision
	{
		public readonly Collider collider;
		public Collision(Collider collider) { this.collider = collider; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public float distance { get; set; }
	}

	public static class Physics
	{
		// Acceleration in m/s^2 for each N*m of wheel torque.
		const float TorqueToAcceleration = 0.02f;
		static readonly HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		internal static void Clear() { touching.Clear(); }

		static List<Collider> Colliders()
		{
			List<Collider> found = new List<Collider>();
			foreach (GameObject root in Engine.Roots())
				Collect(root.transform, found);
			return found;
		}

		static void Collect(Transform t, List<Collider> found)
		{
			if (!t.gameObject.activeSelf)
				return;
			foreach (Collider c in t.gameObject.GetComponents<Collider>())
				if (c.enabled && !(c is WheelCollider))
					found.Add(c);
			foreach (Transform child in t.children)
				Collect(child, found);
		}

		static void Wheels(Transform t, List<WheelCollider> found)
		{
			found.AddRange(t.gameObject.GetComponents<WheelCollider>());
			foreach (Transform child in t.children)
				Wheels(child, found);
		}

		/// <summary>
		/// Moves each body along its forward by its wheels' torque less braking, turns it by the
		/// steering wheels, then sends the overlap messages that began or ended since the last step.
		/// </summary>
		internal static void Step(float dt)
		{
			List<Collider> colliders = Colliders();
			HashSet<Rigidbody> moved = new HashSet<Rigidbody>();
			foreach (Collider c in colliders)
			{
				Rigidbody body = c.GetComponent<Rigidbody>();
				if (body && !body.isKinematic && moved.Add(body))
					Move(body, dt);
			}
			HashSet<Tuple<Collider, Collider>> now = new HashSet<Tuple<Collider, Collider>>();
			Rigidbody[] bodies = colliders.ConvertAll(c => c.attachedRigidbody).ToArray();
			Bounds[] boxes = colliders.ConvertAll(c => c.bounds).ToArray();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if ((bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j] || !Overlap(boxes[i], boxes[j]))
						continue;
					Tuple<Collider, Collider> pair = Tuple.Create(a, b);
					now.Add(pair);
					if (!touching.Contains(pair))
						Contact(a, b, a.isTrigger || b.isTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
				}
			// Only trigger pairs get an exit message here, and no stay messages are sent, whereas
			// Unity also sends OnCollisionExit and the Stay messages.
			foreach (Tuple<Collider, Collider> pair in touching)
				if (!now.Contains(pair) && pair.Item1 && pair.Item2 && (pair.Item1.isTrigger || pair.Item2.isTrigger))
					Contact(pair.Item1, pair.Item2, "OnTriggerExit");
			touching.Clear();
			touching.UnionWith(now);
		}

		static void Move(Rigidbody body, float dt)
		{
			List<WheelCollider> wheels = new List<WheelCollider>();
			Wheels(body.transform, wheels);
			Vector3 forward = body.transform.forward;
			float speed = Vector3.Dot(body.velocity, forward), motor = 0f, brake = 0f, steer = 0f, steering = 0f;
			float front = float.MinValue, back = float.MaxValue;
			foreach (WheelCollider w in wheels)
			{
				motor += w.motorTorque;
				brake += w.brakeTorque;
				if (w.steerAngle != 0f)
				{
					steer += w.steerAngle;
					steering++;
				}
				front = Math.Max(front, w.transform.localPosition.z);
				back = Math.Min(back, w.transform.localPosition.z);
			}
			speed += motor * TorqueToAcceleration * dt;
			float slow = brake * TorqueToAcceleration * dt;
			speed = Math.Abs(speed) <= slow ? 0f : speed - Math.Sign(speed) * slow;
			float wheelBase = front - back > 0.5f ? front - back : 4f;
			float yawRate = steering > 0 ? speed / wheelBase * (float)Math.Tan(steer / steering * Mathf.Deg2Rad) * Mathf.Rad2Deg : 0f;
			body.transform.rotation = Quaternion.AngleAxis(yawRate * dt, Vector3.up) * body.transform.rotation;
			body.velocity = body.transform.forward * speed;
			body.angularVelocity = new Vector3(0f, yawRate * Mathf.Deg2Rad, 0f);
			body.transform.position = body.transform.position + body.velocity * dt;
			foreach (WheelCollider w in wheels)
				w.rpm = speed / (2f * (float)Math.PI * w.radius) * 60f;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		// Each side's object hears of the other, and so does the object holding its body.
		static void Contact(Collider a, Collider b, string message)
		{
			Tell(a, b, message);
			Tell(b, a, message);
		}

		static void Tell(Collider self, Collider other, string message)
		{
			object value = message == "OnCollisionEnter" ? (object)new Collision(other) : other;
			self.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject)
				body.gameObject.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = distance;
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				// Starting near at 0 makes a box that holds the origin a hit at distance 0,
				// whereas Unity's Raycast does not detect colliders the ray starts inside. The box
				// tested is also the world-aligned box, not the collider's own shape.
				float near = 0f, far = float.PositiveInfinity;
				float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z }, lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
				for (int k = 0; k < 3 && near <= far; k++)
				{
					if (Math.Abs(dir[k]) < 1e-6f)
					{
						if (o[k] < lo[k] || o[k] > hi[k])
							near = float.PositiveInfinity;
						continue;
					}
					float t1 = (lo[k] - o[k]) / dir[k], t2 = (hi[k] - o[k]) / dir[k];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far && near <= best)
				{
					best = near;
					hitInfo.collider = c;
					hitInfo.distance = near;
				}
			}
			return hitInfo.collider != null;
		}

		public static bool CheckSphere(Vector3 position, float radius)
		{
			foreach (Collider c in Colliders())
			{
				Bounds b = c.bounds;
				// Space inside the axis-aligned world box but outside a rotated collider counts as
				// a hit, whereas Unity tests the collider's own shape.
				Vector3 closest = new Vector3(Mathf.Clamp(position.x, b.min.x, b.max.x), Mathf.Clamp(position.y, b.min.y, b.max.y), Mathf.Clamp(position.z, b.min.z, b.max.z));
				if ((closest - position).magnitude <= radius)
					return true;
			}
			return false;
		}
	}
}
