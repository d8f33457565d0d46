// Stand-in for Unity: plain rigid-body physics with box colliders. Bodies integrate forces, gravity,
// drag and torque each fixed step; rays hit boxes; touching boxes send collision and trigger
// messages, and a body is pushed out of a static box and loses the velocity into it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Unity also has Multiply and Maximum; here only these two exist, and any combine other than
	/// Minimum on both colliders averages.
	/// </summary>
	public enum PhysicMaterialCombine { Average, Minimum }

	public class PhysicMaterial : Object
	{
		public float dynamicFriction = 0.6f;
		public PhysicMaterialCombine frictionCombine;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		PhysicMaterial own;

		/// <summary>This collider's own material, made on first use.</summary>
		public PhysicMaterial material
		{
			get => own ??= new PhysicMaterial();
			set => own = value;
		}

		internal float friction => own == null ? 0.6f : own.dynamicFriction;
		internal PhysicMaterialCombine combine => own == null ? PhysicMaterialCombine.Average : own.frictionCombine;
		internal Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Rigidbody : Component
	{
		public float mass = 1, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;
		public Vector3 velocity, angularVelocity, centerOfMass;
		public Vector3 inertiaTensor = Vector3.one;
		public Quaternion inertiaTensorRotation = Quaternion.identity;
		[NonSerialized] Vector3 force, torque;
		[NonSerialized] Vector3? moveTo;
		[NonSerialized] internal Vector3 step;

		public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }

		Vector3 worldCenterOfMass => transform.TransformPoint(centerOfMass);

		public void AddRelativeForce(Vector3 f) => force += transform.rotation * f;
		public void AddTorque(Vector3 t) => torque += t;

		public void AddForceAtPosition(Vector3 f, Vector3 position)
		{
			force += f;
			torque += Vector3.Cross(position - worldCenterOfMass, f);
		}

		/// <summary>Moves the body there in the next physics step.</summary>
		public void MovePosition(Vector3 position) => moveTo = position;

		internal void Integrate(float dt)
		{
			var t = transform;
			var before = t.position;
			if (!isKinematic)
			{
				velocity = (velocity + (force / mass + (useGravity ? Physics.gravity : Vector3.zero)) * dt) / (1 + drag * dt);
				var frame = t.rotation * inertiaTensorRotation;
				var local = Quaternion.Inverse(frame) * torque;
				var alpha = frame * new Vector3(Over(local.x, inertiaTensor.x), Over(local.y, inertiaTensor.y), Over(local.z, inertiaTensor.z));
				angularVelocity = (angularVelocity + alpha * dt) / (1 + angularDrag * dt);
				if (angularVelocity.magnitude > 7) angularVelocity = angularVelocity.normalized * 7;
				t.position = (moveTo ?? before) + velocity * dt;
				float w = angularVelocity.magnitude;
				if (w > 0)
				{
					var pivot = worldCenterOfMass;
					var q = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity);
					t.rotation = q * t.rotation;
					t.position += pivot - worldCenterOfMass;
				}
			}
			else if (moveTo.HasValue) t.position = moveTo.Value;
			force = torque = Vector3.zero;
			moveTo = null;
			step = t.position - before;
		}

		static float Over(float a, float b) => b == 0 ? 0 : a / b;
	}

	public struct RaycastHit
	{
		public Vector3 point, normal;
		public Collider collider;
		public Transform transform => collider.transform;
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Collider thisCollider;
	}

	public class Collision
	{
		public Transform transform;
		public Vector3 impulse;
		public ContactPoint[] contacts;
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>(), triggering = new HashSet<(Collider, Collider)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			var key = (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
			if (ignore) ignored.Add(key);
			else ignored.Remove(key);
		}

		internal static void Clear()
		{
			touching.Clear();
			triggering.Clear();
		}

		public static bool Raycast(Ray ray, float maxDistance) => Raycast(ray.origin, ray.direction, out _, maxDistance);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo, float.PositiveInfinity);
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);

		/// <summary>The nearest enabled, solid box on the ray; a box the ray starts inside is passed over.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			var d = direction.normalized;
			float best = maxDistance;
			// Trigger colliders are always skipped here, whereas Unity's Raycast hits triggers by
			// default.
			foreach (var c in Colliders().Where(c => !c.isTrigger))
			{
				var b = Box.Of(c);
				if (b.Hit(origin, d, out float t, out var n) && t <= best)
				{
					best = t;
					hitInfo = new RaycastHit { point = origin + d * t, normal = n, collider = c };
				}
			}
			return hitInfo.collider != null;
		}

		static IEnumerable<BoxCollider> Colliders() =>
			Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled);

		internal static void Simulate(float dt)
		{
			foreach (var rb in Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Rigidbody>()).ToArray())
				rb.Integrate(dt);
			Contacts();
		}

		struct Part
		{
			public BoxCollider collider;
			public Rigidbody body;
			public bool moving;
			public Vector3 step;
			public Box box;
		}

		static void Contacts()
		{
			var parts = Colliders().Select(c =>
			{
				var rb = c.attachedRigidbody;
				bool moving = rb != null && !rb.isKinematic;
				return new Part { collider = c, body = rb, moving = moving, step = moving ? rb.step : Vector3.zero, box = Box.Of(c) };
			}).ToArray();
			var nowTouching = new HashSet<(Collider, Collider)>();
			var nowTriggering = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < parts.Length; i++)
				for (int j = i + 1; j < parts.Length; j++)
				{
					var (a, b) = (parts[i], parts[j]);
					// Pairs where neither side is a non-kinematic body are skipped, so a kinematic
					// body never triggers or collides with a static or kinematic collider here; in
					// Unity a kinematic rigidbody still raises trigger messages against those
					// colliders.
					if (!a.moving && !b.moving || a.body != null && a.body == b.body) continue;
					if (ignored.Contains((Math.Min(a.collider.gameObject.layer, b.collider.gameObject.layer), Math.Max(a.collider.gameObject.layer, b.collider.gameObject.layer)))) continue;
					if (Vector3.Distance(a.box.c, b.box.c) > a.box.radius + b.box.radius + a.step.magnitude + b.step.magnitude + 0.01f) continue;
					var key = (a.collider, b.collider);
					if (!Sweep(a, b, out float back, out float depth, out var normal)) continue;
					// Triggers get OnTriggerStay every step they overlap and OnTriggerExit later,
					// but never OnTriggerEnter, which Unity sends on the first overlap.
					if (a.collider.isTrigger || b.collider.isTrigger)
					{
						nowTriggering.Add(key);
						Notify(a.collider, "OnTriggerStay", b.collider);
						Notify(b.collider, "OnTriggerStay", a.collider);
						continue;
					}
					nowTouching.Add(key);
					var impulse = Respond(a, b, back, depth, normal);
					// Only OnCollisionEnter is sent; Unity also sends OnCollisionStay while the
					// touch lasts and OnCollisionExit when it ends.
					if (touching.Contains(key)) continue;
					var point = (a.box.Closest(b.box.c) + b.box.Closest(a.box.c)) / 2;
					Notify(a.collider, "OnCollisionEnter", Hit(a, b, point, impulse));
					Notify(b.collider, "OnCollisionEnter", Hit(b, a, point, -impulse));
				}
			foreach (var (a, b) in triggering)
				if (!nowTriggering.Contains((a, b)) && a != null && b != null)
				{
					Notify(a, "OnTriggerExit", b);
					Notify(b, "OnTriggerExit", a);
				}
			touching = nowTouching;
			triggering = nowTriggering;
		}

		// Tests the pair where it ended the step, then back along the step just taken (its start was
		// tested the step before), so that fast bodies cannot pass through; back is how far back
		// along the step the touch was found.
		static bool Sweep(Part a, Part b, out float back, out float depth, out Vector3 normal)
		{
			var rel = a.step - b.step;
			var dir = rel.normalized;
			float reach = a.box.Extent(dir) + b.box.Extent(dir);
			int n = Math.Min(64, (int)Math.Ceiling(rel.magnitude / Math.Max(reach * 2, 0.02f)));
			for (int k = 0; k < Math.Max(n, 1); k++)
			{
				back = n == 0 ? 0 : (float)k / n;
				if (Box.Overlap(a.box.Moved(-a.step * back), b.box.Moved(-b.step * back), out depth, out normal)) return true;
			}
			back = depth = 0;
			normal = Vector3.zero;
			return false;
		}

		// Pushes a moving body out of a still one and takes away the velocity into it, less what
		// friction takes along the surface; returns the impulse on a (normal points from a to b).
		static Vector3 Respond(Part a, Part b, float back, float depth, Vector3 normal)
		{
			// With two moving bodies only the impulse is reported: neither body is pushed apart or
			// has its velocity changed, unlike Unity, which resolves such contacts.
			if (a.moving && b.moving)
			{
				float reduced = a.body.mass * b.body.mass / (a.body.mass + b.body.mass);
				return normal * (reduced * Math.Min(0, Vector3.Dot(b.body.velocity - a.body.velocity, normal)));
			}
			var (body, n, sign) = a.moving ? (a.body, -normal, -1) : (b.body, normal, 1);
			if (depth > 0)
				body.transform.position += (a.moving ? a.step : b.step) * -back + n * depth;
			float vn = Vector3.Dot(body.velocity, n);
			if (vn >= 0) return Vector3.zero;
			var tangent = body.velocity - n * vn;
			float mu = Friction(a.collider, b.collider);
			float slow = tangent.magnitude > 1e-6f ? Math.Max(0, 1 + mu * vn / tangent.magnitude) : 0;
			body.velocity = tangent * slow;
			return n * (body.mass * vn * sign);
		}

		static float Friction(Collider a, Collider b)
		{
			bool minimum = a.combine == PhysicMaterialCombine.Minimum || b.combine == PhysicMaterialCombine.Minimum;
			return minimum ? Math.Min(a.friction, b.friction) : (a.friction + b.friction) / 2;
		}

		static Collision Hit(Part self, Part other, Vector3 point, Vector3 impulse) => new Collision
		{
			transform = other.body != null ? other.body.transform : other.collider.transform,
			impulse = impulse,
			contacts = new[] { new ContactPoint { point = point, thisCollider = self.collider } }
		};

		// Scripts on the collider's object hear of it, and those on its body's object.
		static void Notify(Collider c, string message, object arg)
		{
			var rb = c.attachedRigidbody;
			foreach (var m in c.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(m, message, arg);
			if (rb != null && rb.gameObject != c.gameObject)
				foreach (var m in rb.gameObject.components.OfType<MonoBehaviour>().ToArray()) Engine.Send(m, message, arg);
		}

		/// <summary>An oriented box: centre, unit axes and half sizes.</summary>
		struct Box
		{
			public Vector3 c;
			public Vector3[] axes;
			public float[] half;

			public float radius => MathF.Sqrt(half[0] * half[0] + half[1] * half[1] + half[2] * half[2]);

			public static Box Of(BoxCollider b)
			{
				var t = b.transform;
				var r = t.rotation;
				var s = t.lossyScale;
				return new Box
				{
					c = t.TransformPoint(b.center),
					axes = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
					half = new[] { Math.Abs(s.x * b.size.x) / 2, Math.Abs(s.y * b.size.y) / 2, Math.Abs(s.z * b.size.z) / 2 }
				};
			}

			public Box Moved(Vector3 offset) => new Box { c = c + offset, axes = axes, half = half };

			public float Extent(Vector3 dir) =>
				half[0] * Math.Abs(Vector3.Dot(axes[0], dir)) + half[1] * Math.Abs(Vector3.Dot(axes[1], dir)) + half[2] * Math.Abs(Vector3.Dot(axes[2], dir));

			public Vector3 Closest(Vector3 p)
			{
				var q = c;
				for (int i = 0; i < 3; i++) q += axes[i] * Mathf.Clamp(Vector3.Dot(p - c, axes[i]), -half[i], half[i]);
				return q;
			}

			// Separating axis test; normal is the axis of least overlap, pointing from a to b.
			public static bool Overlap(Box a, Box b, out float depth, out Vector3 normal)
			{
				depth = float.MaxValue;
				normal = Vector3.up;
				var d = b.c - a.c;
				var candidates = a.axes.Concat(b.axes).Concat(a.axes.SelectMany(x => b.axes.Select(y => Vector3.Cross(x, y))));
				foreach (var raw in candidates)
				{
					if (raw.sqrMagnitude < 1e-6f) continue;
					var axis = raw.normalized;
					float overlap = a.Extent(axis) + b.Extent(axis) - Math.Abs(Vector3.Dot(d, axis));
					if (overlap < -0.01f) return false;
					if (overlap < depth)
					{
						depth = overlap;
						normal = Vector3.Dot(d, axis) < 0 ? -axis : axis;
					}
				}
				return true;
			}

			public bool Hit(Vector3 origin, Vector3 dir, out float distance, out Vector3 normal)
			{
				distance = 0;
				normal = Vector3.zero;
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				bool inside = true;
				for (int i = 0; i < 3; i++)
				{
					float o = Vector3.Dot(origin - c, axes[i]), v = Vector3.Dot(dir, axes[i]);
					if (Math.Abs(o) >= half[i] - 1e-4f) inside = false;
					if (Math.Abs(v) < 1e-9f)
					{
						if (Math.Abs(o) > half[i]) return false;
						continue;
					}
					float t1 = (-half[i] - o) / v, t2 = (half[i] - o) / v;
					if (t1 > t2) (t1, t2) = (t2, t1);
					if (t1 > near) { near = t1; normal = axes[i] * -Math.Sign(v); }
					far = Math.Min(far, t2);
				}
				if (inside || near > far || near < -1e-4f) return false;
				distance = Math.Max(0, near);
				return true;
			}
		}
	}
}
