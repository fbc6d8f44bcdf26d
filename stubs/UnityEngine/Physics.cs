// Stand-in of the engine: Physics, plain (no broadphase; the scenes are small). Casts and overlap
// queries test the enabled colliders of active objects by layer mask, triggers included, and skip a
// collider the cast starts inside. Each fixed step (Simulate) moves the awake rigidbodies, which stop
// on the first solid collider they meet (OnCollisionEnter), then sends the trigger messages of the
// pairs that overlap. IgnoreCollision is honoured by collisions, triggers and CharacterController.Move.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = ~0;

		// An overlap deeper than this is pushed out; colliders this close count as touching.
		private const float Skin = 1e-4f;
		private const float ContactMargin = 0.01f;

		private static Vector3 _gravity = DefaultGravity;
		private static readonly HashSet<Pair> _ignored = new HashSet<Pair>();
		private static List<Pair> _triggers = new List<Pair>();
		private static HashSet<Pair> _contacts = new HashSet<Pair>();

		private static Vector3 DefaultGravity
		{
			get { return new Vector3(0f, -9.81f, 0f); }
		}

		public static Vector3 gravity
		{
			get { return _gravity; }
			set { _gravity = value; }
		}

		#region Casts

		public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, 0f, distance, layerMask, false).Count > 0;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(origin, direction, 0f, distance, layerMask, false), out hitInfo);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(ray.origin, ray.direction, out hitInfo, distance, layerMask);
		}

		/// <summary>Every hit along the ray, nearest first.</summary>
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, 0f, distance, layerMask, true).ToArray();
		}

		public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hitInfo;
			return Linecast(start, end, out hitInfo, layerMask);
		}

		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
		{
			return Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);
		}

		public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return First(Cast(origin, direction, radius, distance, layerMask, false), out hitInfo);
		}

		public static bool SphereCast(Ray ray, float radius, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(ray.origin, ray.direction, radius, distance, layerMask, false).Count > 0;
		}

		/// <summary>Every collider the swept sphere meets, nearest first.</summary>
		public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, radius, distance, layerMask, true).ToArray();
		}

		/// <summary>Colliders that overlap the sphere.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			ColliderShape sphere = ColliderShape.Capsule(position, position, radius);
			List<Collider> found = new List<Collider>();
			foreach(Collider c in Queried(layerMask))
			{
				if(ColliderShape.Overlap(c.shape, sphere, 0f))
					found.Add(c);
			}
			return found.ToArray();
		}

		public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapSphere(position, radius, layerMask).Length > 0;
		}

		private static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float distance, int layerMask, bool all)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			if(direction.sqrMagnitude < 1e-12f || distance < 0f)
				return hits;
			direction = direction.normalized;
			foreach(Collider c in Queried(layerMask))
			{
				ColliderShape s = c.shape;
				float at;
				Vector3 normal;
				if(!s.Cast(origin, direction, radius, out at, out normal) || at > distance)
					continue;
				Vector3 center = origin + direction * at;
				hits.Add(new RaycastHit(radius > 0f ? s.ClosestPoint(center) : center, normal, at, c));
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			if(!all && hits.Count > 1)
				hits.RemoveRange(1, hits.Count - 1);
			return hits;
		}

		private static bool First(List<RaycastHit> hits, out RaycastHit hitInfo)
		{
			hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
			return hits.Count > 0;
		}

		/// <summary>The enabled colliders of active objects on the layers of the mask.</summary>
		private static IEnumerable<Collider> Queried(int layerMask)
		{
			foreach(Collider c in Engine.AllComponents<Collider>())
			{
				if(c.isLiveAndEnabled && ((1 << c.gameObject.layer) & layerMask) != 0)
					yield return c;
			}
		}

		#endregion

		#region Ignored pairs

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if(collider1 == null || collider2 == null)
				return;
			if(ignore)
				_ignored.Add(new Pair(collider1, collider2));
			else
				_ignored.Remove(new Pair(collider1, collider2));
		}

		internal static bool Ignored(Collider a, Collider b)
		{
			return _ignored.Count > 0 && _ignored.Contains(new Pair(a, b));
		}

		#endregion

		#region Solid colliders

		internal struct Obstacle
		{
			internal Collider collider;
			internal Rigidbody body;
			internal ColliderShape shape;
			internal Bounds bounds;

			internal Obstacle(Collider collider)
			{
				this.collider = collider;
				body = collider.attachedRigidbody;
				shape = collider.shape;
				bounds = shape.bounds;
			}
		}

		/// <summary>The solid colliders that a body or a controller can meet: detecting, not triggers,
		/// not a controller that lets things through.</summary>
		private static List<Obstacle> Solid()
		{
			List<Obstacle> found = new List<Obstacle>();
			foreach(Collider c in Engine.AllComponents<Collider>())
			{
				CharacterController controller = c as CharacterController;
				if(!c.isTrigger && c.detects && (controller == null || controller.detectCollisions))
					found.Add(new Obstacle(c));
			}
			return found;
		}

		/// <summary>The solid colliders in the region, less the controller itself.</summary>
		internal static List<Obstacle> Obstacles(CharacterController self, Bounds region)
		{
			return Solid().FindAll(o => !ReferenceEquals(o.collider, self) && ColliderShape.BoundsOverlap(o.bounds, region, ContactMargin));
		}

		#endregion

		#region Simulation

		/// <summary>One fixed step: the rigidbodies, then the triggers.</summary>
		internal static void Simulate(float deltaTime)
		{
			HashSet<Pair> touching = new HashSet<Pair>();
			HashSet<Rigidbody> stepped = new HashSet<Rigidbody>();
			List<Obstacle> solid = null;
			foreach(Rigidbody body in Engine.AllComponents<Rigidbody>())
			{
				if(!body.destroyed && body.gameObject.activeInHierarchy && StepBody(body, deltaTime, ref solid, touching))
					stepped.Add(body);
			}
			// A sleeping body keeps its contacts while both colliders stay.
			foreach(Pair pair in _contacts)
			{
				if(touching.Contains(pair) || !pair.a.detects || !pair.b.detects)
					continue;
				Rigidbody ra = pair.a.attachedRigidbody, rb = pair.b.attachedRigidbody;
				if((ra != null && stepped.Contains(ra)) || (rb != null && stepped.Contains(rb)))
					continue;
				if((ra != null && ra.sleeping && !ra.isKinematic) || (rb != null && rb.sleeping && !rb.isKinematic))
					touching.Add(pair);
			}
			_contacts = touching;
			RunTriggers();
		}

		/// <summary>Moves an awake, non-kinematic body by gravity, its forces, drag and its velocity, in
		/// substeps no longer than its smallest half size; the first solid collider it overlaps stops it
		/// there (pushed out along the axis of least depth, velocity zero). Returns false when it didn't move.</summary>
		private static bool StepBody(Rigidbody body, float dt, ref List<Obstacle> solid, HashSet<Pair> touching)
		{
			Transform t = body.transform;
			if(body.isKinematic)
			{
				body.pendingVelocity = body.pendingSpin = Vector3.zero;
				return false;
			}
			if(body.sleeping)
			{
				if(!body.movedByCode)
					return false;
				body.sleeping = false;
			}
			Vector3 v = body.linearVelocity + body.pendingVelocity;
			Vector3 w = body.freezeRotation ? Vector3.zero : body.spin + body.pendingSpin;
			body.pendingVelocity = body.pendingSpin = Vector3.zero;
			if(body.useGravity)
				v += _gravity * dt;
			v *= Mathf.Clamp01(1f - body.drag * dt);
			w *= Mathf.Clamp01(1f - body.angularDrag * dt);

			if(solid == null)
				solid = Solid();
			List<Collider> own = new List<Collider>();
			foreach(Obstacle o in solid)
			{
				if(ReferenceEquals(o.body, body))
					own.Add(o.collider);
			}
			Vector3 move = v * dt;
			float smallest = float.PositiveInfinity;
			Bounds region = new Bounds(t.position, Vector3.zero);
			foreach(Collider c in own)
			{
				Bounds box = c.bounds;
				region.Encapsulate(box);
				smallest = Mathf.Min(smallest, Mathf.Min(box.extents.x, Mathf.Min(box.extents.y, box.extents.z)));
			}
			region.Encapsulate(new Bounds(region.center + move, region.size));
			region.extents += Vector3.one * (w.magnitude * dt * region.extents.magnitude + ContactMargin);
			List<Obstacle> obstacles = own.Count == 0 ? new List<Obstacle>() : solid.FindAll(o => !ReferenceEquals(o.body, body) && ColliderShape.BoundsOverlap(o.bounds, region, ContactMargin));

			if(w.sqrMagnitude > 1e-12f)
				t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w.normalized) * t.rotation;
			int steps = Mathf.Clamp(Mathf.CeilToInt(move.magnitude / Mathf.Max(smallest, 0.01f)), 1, 100);
			bool stopped = false;
			for(int i = 0; i < steps && !stopped; i++)
			{
				t.position += move / steps;
				stopped = PushOut(t, own, obstacles);
			}
			Vector3 metAt = v;
			if(stopped)
				v = w = Vector3.zero;
			body.linearVelocity = v;
			body.spin = w;

			bool supported = false;
			foreach(Collider c in own)
			{
				ColliderShape s = c.shape;
				Bounds near = s.bounds;
				near.extents += Vector3.one * ContactMargin;
				foreach(Obstacle o in obstacles)
				{
					Vector3 push;
					if(Ignored(c, o.collider) || !ColliderShape.Overlap(s, o.shape, ContactMargin) || !ColliderShape.Penetration(near, o.bounds, 0f, out push))
						continue;
					Vector3 normal = push.normalized;
					supported |= normal.y > 0.7f;
					Pair pair = new Pair(c, o.collider);
					if(touching.Add(pair) && !_contacts.Contains(pair))
						SendCollision(c, o.collider, o.shape.ClosestPoint(near.center), normal, metAt);
				}
			}
			if(stopped && supported)
				body.Sleep();
			body.RecordPose();
			for(int i = 0; i < solid.Count; i++)
			{
				if(ReferenceEquals(solid[i].body, body))
					solid[i] = new Obstacle(solid[i].collider);
			}
			return true;
		}

		/// <summary>Pushes the body out of the solid colliders it overlaps; true when it had to.</summary>
		private static bool PushOut(Transform t, List<Collider> own, List<Obstacle> obstacles)
		{
			bool any = false;
			for(int pass = 0; pass < 4; pass++)
			{
				bool pushed = false;
				foreach(Collider c in own)
				{
					foreach(Obstacle o in obstacles)
					{
						ColliderShape s = c.shape;
						Vector3 push;
						if(Ignored(c, o.collider) || !ColliderShape.Overlap(s, o.shape, -Skin) || !ColliderShape.Penetration(s.bounds, o.bounds, Skin, out push))
							continue;
						t.position += push;
						pushed = any = true;
					}
				}
				if(!pushed)
					break;
			}
			return any;
		}

		/// <summary>OnCollisionEnter to both sides, each from its own point of view.</summary>
		private static void SendCollision(Collider mine, Collider other, Vector3 point, Vector3 normal, Vector3 velocity)
		{
			Rigidbody otherBody = other.attachedRigidbody;
			Vector3 otherVelocity = otherBody != null && !otherBody.isKinematic ? otherBody.linearVelocity : Vector3.zero;
			Collision toMine = new Collision(other, velocity - otherVelocity, new[] { new ContactPoint(point, normal, mine, other) });
			Collision toOther = new Collision(mine, otherVelocity - velocity, new[] { new ContactPoint(point, -normal, other, mine) });
			Send(mine, "OnCollisionEnter", toMine);
			Send(other, "OnCollisionEnter", toOther);
		}

		/// <summary>Enter on the first step that a pair overlaps, Stay on the next ones, Exit when they
		/// part, or when one is disabled, deactivated or destroyed. A pair counts when one of them is a
		/// trigger and one has a Rigidbody or is a CharacterController.</summary>
		private static void RunTriggers()
		{
			List<Collider> all = Engine.AllComponents<Collider>().FindAll(c => c.detects);
			int n = all.Count;
			ColliderShape[] shapes = new ColliderShape[n];
			Bounds[] boxes = new Bounds[n];
			Rigidbody[] bodies = new Rigidbody[n];
			bool[] moving = new bool[n], triggers = new bool[n];
			List<int> either = new List<int>();
			for(int i = 0; i < n; i++)
			{
				shapes[i] = all[i].shape;
				boxes[i] = shapes[i].bounds;
				bodies[i] = all[i].attachedRigidbody;
				moving[i] = bodies[i] != null || all[i] is CharacterController;
				triggers[i] = all[i].isTrigger;
				if(moving[i] || triggers[i])
					either.Add(i);
			}
			List<Pair> now = new List<Pair>();
			HashSet<Pair> nowSet = new HashSet<Pair>();
			foreach(int i in either)
			{
				for(int j = 0; j < n; j++)
				{
					// Each pair once: a collider that is neither moving nor a trigger only as j.
					if(j == i || ((moving[j] || triggers[j]) && j < i))
						continue;
					if(!(triggers[i] || triggers[j]) || !(moving[i] || moving[j]))
						continue;
					if(ReferenceEquals(all[i].gameObject, all[j].gameObject) || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])))
						continue;
					if(!ColliderShape.BoundsOverlap(boxes[i], boxes[j], 0f) || !ColliderShape.Overlap(shapes[i], shapes[j], 0f) || Ignored(all[i], all[j]))
						continue;
					Pair pair = new Pair(all[i], all[j]);
					now.Add(pair);
					nowSet.Add(pair);
				}
			}
			HashSet<Pair> before = new HashSet<Pair>(_triggers);
			List<Pair> parted = _triggers.FindAll(p => !nowSet.Contains(p));
			_triggers = now;
			foreach(Pair pair in parted)
				SendBoth(pair, "OnTriggerExit");
			foreach(Pair pair in now)
				SendBoth(pair, before.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
		}

		private static void SendBoth(Pair pair, string message)
		{
			Send(pair.a, message, pair.b);
			Send(pair.b, message, pair.a);
		}

		/// <summary>A message to the scripts of the collider's object, and of its Rigidbody's object when
		/// that is another (a parent), as the engine does. A destroyed collider gets none.</summary>
		private static void Send(Collider self, string message, object arg)
		{
			if(self.destroyed)
				return;
			SendTo(self.gameObject, message, arg);
			Rigidbody body = self.attachedRigidbody;
			if(body != null && !ReferenceEquals(body.gameObject, self.gameObject))
				SendTo(body.gameObject, message, arg);
		}

		/// <summary>A message to every script of an active object (disabled ones too, as the engine
		/// sends the physics messages).</summary>
		internal static void SendTo(GameObject go, string message, object arg)
		{
			if(go == null || !go.isLive || !go.activeInHierarchy)
				return;
			foreach(Component c in go.components.ToArray())
			{
				if(c is MonoBehaviour && !c.destroyed && c.awoken && go.activeInHierarchy)
					Engine.Call(c, message, arg);
			}
		}

		/// <summary>Forgets the ignored pairs and the trigger and contact state (Engine.Reset).</summary>
		internal static void ResetState()
		{
			_ignored.Clear();
			_triggers = new List<Pair>();
			_contacts = new HashSet<Pair>();
			_gravity = DefaultGravity;
		}

		#endregion

		/// <summary>Two colliders, in either order.</summary>
		private struct Pair : IEquatable<Pair>
		{
			internal readonly Collider a;
			internal readonly Collider b;

			internal Pair(Collider a, Collider b)
			{
				this.a = a;
				this.b = b;
			}

			public bool Equals(Pair other)
			{
				return (ReferenceEquals(a, other.a) && ReferenceEquals(b, other.b)) || (ReferenceEquals(a, other.b) && ReferenceEquals(b, other.a));
			}

			public override bool Equals(object obj)
			{
				return obj is Pair && Equals((Pair)obj);
			}

			public override int GetHashCode()
			{
				return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a) ^ System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(b);
			}
		}
	}
}
