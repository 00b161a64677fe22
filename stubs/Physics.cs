// Stand-in for Unity's physics and particles (UnityEngine): plain axis-aligned boxes, simple
// rigidbody steps, contact messages, overlap and ray queries, and rain that falls straight down.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Acceleration = 5
	}

	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class Collider : Component
	{
		public bool isTrigger;

		/// <summary>The Rigidbody on this object or the nearest parent, if any.</summary>
		internal Rigidbody body
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody r = t.gameObject.GetComponent<Rigidbody>();
					if (r != null) return r;
				}
				return null;
			}
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>The world box that holds this box as its transform places it.</summary>
		internal Bounds worldBounds
		{
			get
			{
				Matrix4x4 m = transform.localToWorldMatrix;
				Vector3 e = size / 2;
				Vector3 ax = m.MultiplyVector(new Vector3(e.x, 0, 0)), ay = m.MultiplyVector(new Vector3(0, e.y, 0)), az = m.MultiplyVector(new Vector3(0, 0, e.z));
				Vector3 extents = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x), Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y), Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
				return new Bounds(m.MultiplyPoint3x4(center), extents * 2);
			}
		}
	}

	public class CharacterController : Collider
	{
		/// <summary>Moves, then steps out of the solid boxes it entered as a pushed-out body does; says where it touched them.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			transform.position += motion;
			CollisionFlags flags = CollisionFlags.None;
			foreach (BoxCollider box in Physics.Boxes())
			{
				// The engine's default controller: radius 0.5, height 2.
				Bounds mine = new Bounds(transform.position, Vector3.Scale(new Vector3(1, 2, 1), transform.lossyScale));
				if (box.isTrigger || box.gameObject == gameObject || !Physics.Overlap(mine, box.worldBounds)) continue;
				Vector3 shift = Physics.Separation(mine, box.worldBounds);
				transform.position += shift;
				flags |= shift.y > 0 ? CollisionFlags.Below : shift.y < 0 ? CollisionFlags.Above : CollisionFlags.Sides;
			}
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public bool useGravity = true;
		public bool isKinematic;
		public Vector3 velocity;
		public Vector3 angularVelocity;
		[NonSerialized] Vector3 gain;

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
		{
			gain += mode == ForceMode.Force ? force / mass : force;
		}

		internal void Step(float dt)
		{
			if (!isKinematic)
			{
				velocity += gain * dt;
				if (useGravity) velocity += new Vector3(0, -9.81f, 0) * dt;
				velocity *= Math.Max(0, 1 - drag * dt);
				transform.position += velocity * dt;
			}
			gain = Vector3.zero;
		}
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public struct RaycastHit
	{
		public Vector3 point { get; internal set; }
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
		public Transform transform => collider.transform;
	}

	public static class Physics
	{
		internal static readonly HashSet<(BoxCollider, BoxCollider)> contacts = new HashSet<(BoxCollider, BoxCollider)>();

		internal static List<BoxCollider> Boxes()
		{
			List<BoxCollider> boxes = new List<BoxCollider>();
			foreach (GameObject g in Engine.objects)
				if (g.live)
					foreach (Component c in g.components)
						if (c is BoxCollider b) boxes.Add(b);
			return boxes;
		}

		internal static bool Overlap(Bounds a, Bounds b) =>
			Math.Abs(a.center.x - b.center.x) < a.extents.x + b.extents.x &&
			Math.Abs(a.center.y - b.center.y) < a.extents.y + b.extents.y &&
			Math.Abs(a.center.z - b.center.z) < a.extents.z + b.extents.z;

		static bool Moving(Rigidbody body) => body != null && !body.isKinematic;

		/// <summary>One physics step: bodies move, contacts begin and end, solid boxes push bodies out.</summary>
		internal static void Step(float dt)
		{
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.live)
					g.GetComponent<Rigidbody>()?.Step(dt);

			List<BoxCollider> boxes = Boxes();
			Rigidbody[] bodies = boxes.ConvertAll(b => b.body).ToArray();
			Bounds[] bounds = boxes.ConvertAll(b => b.worldBounds).ToArray();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
			// Triggers need a body on one side, collisions a non-kinematic one.
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
					if ((boxes[i].isTrigger || boxes[j].isTrigger ? bodies[i] != null || bodies[j] != null : Moving(bodies[i]) || Moving(bodies[j])) && (object)bodies[i] != bodies[j] && Overlap(bounds[i], bounds[j]))
						now.Add((boxes[i], boxes[j]));
			foreach (var pair in now)
				if (!contacts.Contains(pair)) Message(pair, "Enter");
			foreach (var pair in contacts)
				if (!now.Contains(pair) && pair.Item1.gameObject.live && pair.Item2.gameObject.live) Message(pair, "Exit");
			contacts.Clear();
			contacts.UnionWith(now);

			foreach (var (a, b) in now)
			{
				if (a.isTrigger || b.isTrigger) continue;
				Rigidbody ra = a.body, rb = b.body;
				bool pushA = Moving(ra), pushB = Moving(rb);
				float share = pushA && pushB ? 0.5f : 1;
				if (pushA) PushOut(ra, a, b, share);
				if (pushB) PushOut(rb, b, a, share);
			}
		}

		static void Message((BoxCollider a, BoxCollider b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			if (trigger)
			{
				Engine.Send(pair.a.gameObject, "OnTrigger" + phase, pair.b);
				Engine.Send(pair.b.gameObject, "OnTrigger" + phase, pair.a);
			}
			else
			{
				Engine.Send(pair.a.gameObject, "OnCollision" + phase, new Collision { gameObject = pair.b.gameObject });
				Engine.Send(pair.b.gameObject, "OnCollision" + phase, new Collision { gameObject = pair.a.gameObject });
			}
		}

		// The shift that takes box a out of box b along the axis of least overlap.
		internal static Vector3 Separation(Bounds a, Bounds b)
		{
			Vector3 d = a.center - b.center;
			float[] overlap = { a.extents.x + b.extents.x - Math.Abs(d.x), a.extents.y + b.extents.y - Math.Abs(d.y), a.extents.z + b.extents.z - Math.Abs(d.z) };
			int axis = overlap[0] <= overlap[1] && overlap[0] <= overlap[2] ? 0 : overlap[1] <= overlap[2] ? 1 : 2;
			float[] side = { d.x, d.y, d.z };
			float move = (overlap[axis] + 1e-3f) * (side[axis] < 0 ? -1 : 1);
			return axis == 0 ? new Vector3(move, 0, 0) : axis == 1 ? new Vector3(0, move, 0) : new Vector3(0, 0, move);
		}

		// Moves the body its share out of the other box and stops it on that axis.
		static void PushOut(Rigidbody body, BoxCollider mine, BoxCollider other, float share)
		{
			Vector3 shift = Separation(mine.worldBounds, other.worldBounds) * share;
			body.transform.position += shift;
			Vector3 v = body.velocity;
			body.velocity = new Vector3(shift.x != 0 ? 0 : v.x, shift.y != 0 ? 0 : v.y, shift.z != 0 ? 0 : v.z);
		}

		/// <summary>The boxes on the mask's layers that come within radius of center.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> found = new List<Collider>();
			foreach (BoxCollider box in Boxes())
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				Bounds b = box.worldBounds;
				Vector3 min = b.min, max = b.max;
				Vector3 nearest = new Vector3(Mathf.Clamp(position.x, min.x, max.x), Mathf.Clamp(position.y, min.y, max.y), Mathf.Clamp(position.z, min.z, max.z));
				if (Vector3.Distance(nearest, position) <= radius) found.Add(box);
			}
			return found.ToArray();
		}

		/// <summary>The nearest box on the mask's layers the ray enters within maxDistance; a box that holds the origin is not hit.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = default;
			float best = float.MaxValue;
			foreach (BoxCollider box in Boxes())
			{
				if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
				float entry = Entry(ray, box.worldBounds);
				if (entry > 0 && entry <= maxDistance && entry < best)
				{
					best = entry;
					hitInfo = new RaycastHit { point = ray.origin + ray.direction * entry, distance = entry, collider = box };
				}
			}
			return best != float.MaxValue;
		}

		// The distance at which the ray enters the box; -1 when it misses or starts inside.
		static float Entry(Ray ray, Bounds b)
		{
			float near = float.MinValue, far = float.MaxValue;
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far && near > 0 ? near : -1;
		}
	}

	public class ParticleSystem : Component
	{
		float rate = 10;
		readonly List<Component> triggerColliders = new List<Component>();
		[NonSerialized] float carried;

		public struct MinMaxCurve
		{
			public float constant;
			public MinMaxCurve(float constant) { this.constant = constant; }
			public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
		}

		public struct EmissionModule
		{
			readonly ParticleSystem system;
			internal EmissionModule(ParticleSystem system) { this.system = system; }
			public MinMaxCurve rateOverTime { get => system.rate; set => system.rate = value.constant; }
		}

		public struct TriggerModule
		{
			readonly ParticleSystem system;
			internal TriggerModule(ParticleSystem system) { this.system = system; }

			public void SetCollider(int index, Component collider)
			{
				while (system.triggerColliders.Count <= index) system.triggerColliders.Add(null);
				system.triggerColliders[index] = collider;
			}

			public Component GetCollider(int index) => index < system.triggerColliders.Count ? system.triggerColliders[index] : null;
		}

		public EmissionModule emission => new EmissionModule(this);
		public TriggerModule trigger => new TriggerModule(this);

		/// <summary>
		/// Emits rateOverTime per second of scaled time; each particle falls straight down onto the first box below.
		/// As in the engine, a frame's hits on one collider make one message each way.
		/// </summary>
		internal static void EmitAll(float dt)
		{
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (!g.live) continue;
				ParticleSystem system = g.GetComponent<ParticleSystem>();
				if (system == null || system.rate <= 0) continue;
				system.carried += system.rate * dt;
				int count = (int)system.carried;
				system.carried -= count;
				if (count == 0 || !Physics.Raycast(new Ray(g.transform.position, Vector3.down), out RaycastHit hit, float.MaxValue, ~0)) continue;
				Engine.Send(hit.collider.gameObject, "OnParticleCollision", g);
				Engine.Send(g, "OnParticleCollision", hit.collider.gameObject);
			}
		}
	}
}
