// Stand-in of the engine: CharacterController, an upright capsule that Move walks through the scene:
// it stops at solid colliders and slides along them, steps up onto low ones, stands on floors
// (isGrounded) and tells its scripts what it touched (OnControllerColliderHit).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum CollisionFlags
	{
		None = 0,
		Sides = 1,
		Above = 2,
		Below = 4
	}

	public class CharacterController : Collider
	{
		private const float Skin = 1e-4f;

		private Vector3 _center;
		private float _height = 2f;
		private float _radius = 0.5f;
		private float _slopeLimit = 45f;
		private float _stepOffset = 0.3f;
		[NonSerialized] private bool _detectCollisions = true;
		[NonSerialized] private CollisionFlags _collisionFlags;
		[NonSerialized] private Vector3 _velocity;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public float height
		{
			get { return _height; }
			set { _height = value; }
		}

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

		/// <summary>Kept for the motors; the stand-in's floors are boxes, so every floor is flat.</summary>
		public float slopeLimit
		{
			get { return _slopeLimit; }
			set { _slopeLimit = value; }
		}

		/// <summary>Obstacles whose top is at most this far above the feet are stepped onto.</summary>
		public float stepOffset
		{
			get { return _stepOffset; }
			set { _stepOffset = value; }
		}

		/// <summary>When false, rigidbodies and other controllers pass through this one.</summary>
		public bool detectCollisions
		{
			get { return _detectCollisions; }
			set { _detectCollisions = value; }
		}

		/// <summary>Where the last Move touched something.</summary>
		public CollisionFlags collisionFlags
		{
			get { return _collisionFlags; }
		}

		/// <summary>True when the last Move ended standing on a collider.</summary>
		public bool isGrounded
		{
			get { return (_collisionFlags & CollisionFlags.Below) != 0; }
		}

		/// <summary>How fast the last Move carried it.</summary>
		public Vector3 velocity
		{
			get { return _velocity; }
		}

		internal override ColliderShape shape
		{
			get
			{
				Transform t = transform;
				Vector3 s = AbsScale(t);
				float r = Mathf.Abs(_radius) * Mathf.Max(s.x, s.z);
				float reach = Mathf.Max(0f, Mathf.Abs(_height) * s.y * 0.5f - r);
				Vector3 c = t.TransformPoint(_center);
				return ColliderShape.Capsule(c - Vector3.up * reach, c + Vector3.up * reach, r);
			}
		}

		/// <summary>Moves by motion, in substeps no longer than half the radius (the sideways part, then the
		/// vertical part of each); an overlap with a solid collider is pushed out along the axis where it
		/// is least deep, and the rest of the motion into that collider is dropped, so the capsule slides.</summary>
		public CollisionFlags Move(Vector3 motion)
		{
			if(!isLiveAndEnabled)
			{
				Debug.LogError("CharacterController.Move called on inactive controller");
				return CollisionFlags.None;
			}
			Transform t = transform;
			Vector3 start = t.position;
			ColliderShape startShape = shape;
			Bounds sweep = startShape.bounds;
			sweep.Encapsulate(new Bounds(sweep.center + motion, sweep.size));
			sweep.extents += Vector3.one * (Mathf.Abs(_stepOffset) + 0.1f);
			List<Physics.Obstacle> obstacles = Physics.Obstacles(this, sweep);
			List<ControllerColliderHit> hits = new List<ControllerColliderHit>();
			CollisionFlags flags = CollisionFlags.None;

			int steps = Mathf.Clamp(Mathf.CeilToInt(motion.magnitude / Mathf.Max(startShape.radius * 0.5f, 0.01f)), 1, 200);
			Vector3 across = new Vector3(motion.x, 0f, motion.z) / steps;
			Vector3 vertical = new Vector3(0f, motion.y, 0f) / steps;
			for(int i = 0; i < steps; i++)
			{
				if(across != Vector3.zero || i == 0)
				{
					t.position += across;
					flags |= Resolve(obstacles, start, motion, true, ref across, ref vertical, hits);
				}
				if(vertical != Vector3.zero)
				{
					t.position += vertical;
					flags |= Resolve(obstacles, start, motion, false, ref across, ref vertical, hits);
				}
				if(across == Vector3.zero && vertical == Vector3.zero)
					break;
			}

			_collisionFlags = flags;
			_velocity = Time.deltaTime > 0f ? (t.position - start) / Time.deltaTime : Vector3.zero;
			foreach(ControllerColliderHit hit in hits)
				Physics.SendTo(gameObject, "OnControllerColliderHit", hit);
			return flags;
		}

		private CollisionFlags Resolve(List<Physics.Obstacle> obstacles, Vector3 start, Vector3 motion, bool sideways, ref Vector3 across, ref Vector3 vertical, List<ControllerColliderHit> hits)
		{
			Transform t = transform;
			CollisionFlags flags = CollisionFlags.None;
			for(int pass = 0; pass < 4; pass++)
			{
				bool pushed = false;
				foreach(Physics.Obstacle o in obstacles)
				{
					ColliderShape me = shape;
					Bounds mine = me.bounds;
					Vector3 push;
					if(Physics.Ignored(this, o.collider) || !ColliderShape.Overlap(me, o.shape, -Skin) || !ColliderShape.Penetration(mine, o.bounds, Skin, out push))
						continue;
					Vector3 normal = push.normalized;
					float rise = o.bounds.max.y - mine.min.y;
					if(sideways && normal.y == 0f && rise > 0f && rise <= _stepOffset && !Blocked(obstacles, Vector3.up * rise))
					{
						push = Vector3.up * rise;
						normal = Vector3.up;
					}
					t.position += push;
					pushed = true;
					flags |= normal.y > 0.5f ? CollisionFlags.Below : normal.y < -0.5f ? CollisionFlags.Above : CollisionFlags.Sides;
					if(Vector3.Dot(across, normal) < 0f)
						across -= normal * Vector3.Dot(across, normal);
					if(Vector3.Dot(vertical, normal) < 0f)
						vertical -= normal * Vector3.Dot(vertical, normal);
					AddHit(hits, o, normal, start, motion);
				}
				if(!pushed)
					break;
			}
			return flags;
		}

		/// <summary>True when the capsule, moved by offset, would overlap a solid collider.</summary>
		private bool Blocked(List<Physics.Obstacle> obstacles, Vector3 offset)
		{
			ColliderShape me = shape;
			me.a += offset;
			me.b += offset;
			Bounds mine = me.bounds;
			Vector3 push;
			foreach(Physics.Obstacle o in obstacles)
			{
				if(!Physics.Ignored(this, o.collider) && ColliderShape.Overlap(me, o.shape, -Skin) && ColliderShape.Penetration(mine, o.bounds, Skin, out push))
					return true;
			}
			return false;
		}

		private void AddHit(List<ControllerColliderHit> hits, Physics.Obstacle o, Vector3 normal, Vector3 start, Vector3 motion)
		{
			foreach(ControllerColliderHit known in hits)
			{
				if(known.collider == o.collider)
					return;
			}
			Vector3 here = shape.ClosestPoint(o.shape.ClosestPoint(shape.bounds.center));
			Vector3 point = o.shape.ClosestPoint(here);
			hits.Add(new ControllerColliderHit(this, o.collider, point, normal, motion.normalized, (transform.position - start).magnitude));
		}
	}

	/// <summary>What OnControllerColliderHit receives: the collider that a Move touched.</summary>
	public class ControllerColliderHit
	{
		private readonly CharacterController _controller;
		private readonly Collider _collider;
		private readonly Vector3 _point;
		private readonly Vector3 _normal;
		private readonly Vector3 _moveDirection;
		private readonly float _moveLength;

		internal ControllerColliderHit(CharacterController controller, Collider collider, Vector3 point, Vector3 normal, Vector3 moveDirection, float moveLength)
		{
			_controller = controller;
			_collider = collider;
			_point = point;
			_normal = normal;
			_moveDirection = moveDirection;
			_moveLength = moveLength;
		}

		public CharacterController controller
		{
			get { return _controller; }
		}

		public Collider collider
		{
			get { return _collider; }
		}

		public Rigidbody rigidbody
		{
			get { return _collider.attachedRigidbody; }
		}

		public GameObject gameObject
		{
			get { return _collider.gameObject; }
		}

		public Transform transform
		{
			get { return _collider.transform; }
		}

		/// <summary>On the surface of the collider touched.</summary>
		public Vector3 point
		{
			get { return _point; }
		}

		/// <summary>The surface's normal there, towards the controller.</summary>
		public Vector3 normal
		{
			get { return _normal; }
		}

		/// <summary>The direction of the whole Move.</summary>
		public Vector3 moveDirection
		{
			get { return _moveDirection; }
		}

		/// <summary>How far the controller had gone in that Move when it touched the collider.</summary>
		public float moveLength
		{
			get { return _moveLength; }
		}
	}
}
