// Stand-in of the engine: Rigidbody, plain: forces and velocity move it in the physics step (see
// Physics.Simulate); a kinematic body is moved only by code; it sleeps once at rest on something and
// wakes on a force, a new velocity, WakeUp or when code moves it.
using System;

namespace UnityEngine
{
	public enum ForceMode
	{
		Force = 0,
		Impulse = 1,
		VelocityChange = 2,
		Acceleration = 5
	}

	public class Rigidbody : Component
	{
		private float _mass = 1f;
		private float _drag;
		private float _angularDrag = 0.05f;
		private bool _useGravity = true;
		private bool _isKinematic;
		private bool _freezeRotation;
		[NonSerialized] private bool _detectCollisions = true;

		// Runtime state, not copied by Instantiate.
		[NonSerialized] internal Vector3 linearVelocity;
		[NonSerialized] internal Vector3 spin;
		[NonSerialized] internal Vector3 pendingVelocity;
		[NonSerialized] internal Vector3 pendingSpin;
		[NonSerialized] internal bool sleeping;
		[NonSerialized] internal bool posed;
		[NonSerialized] internal Vector3 posePosition;
		[NonSerialized] internal Quaternion poseRotation;

		public float mass
		{
			get { return _mass; }
			set { _mass = Mathf.Max(value, 1e-7f); }
		}

		public float drag
		{
			get { return _drag; }
			set { _drag = Mathf.Max(value, 0f); }
		}

		public float angularDrag
		{
			get { return _angularDrag; }
			set { _angularDrag = Mathf.Max(value, 0f); }
		}

		public Vector3 velocity
		{
			get { return linearVelocity; }
			set
			{
				linearVelocity = value;
				WakeUp();
			}
		}

		/// <summary>In radians per second, around the world axes.</summary>
		public Vector3 angularVelocity
		{
			get { return spin; }
			set
			{
				spin = value;
				WakeUp();
			}
		}

		public bool useGravity
		{
			get { return _useGravity; }
			set { _useGravity = value; }
		}

		public bool isKinematic
		{
			get { return _isKinematic; }
			set
			{
				if(_isKinematic && !value)
					WakeUp();
				_isKinematic = value;
			}
		}

		/// <summary>When false its colliders take part in no collision or trigger (casts still hit them).</summary>
		public bool detectCollisions
		{
			get { return _detectCollisions; }
			set { _detectCollisions = value; }
		}

		public bool freezeRotation
		{
			get { return _freezeRotation; }
			set
			{
				_freezeRotation = value;
				if(value)
					spin = Vector3.zero;
			}
		}

		/// <summary>The centre of its solid colliders' bounds, relative to the body's position and rotation.</summary>
		public Vector3 centerOfMass
		{
			get
			{
				Transform t = transform;
				Vector3 center = t.position;
				bool any = false;
				Bounds all = new Bounds();
				foreach(Collider c in GetComponentsInChildren<Collider>())
				{
					if(c.isTrigger || c.attachedRigidbody != this)
						continue;
					if(!any)
						all = c.bounds;
					else
						all.Encapsulate(c.bounds);
					any = true;
				}
				if(any)
					center = all.center;
				return Quaternion.Inverse(t.rotation) * (center - t.position);
			}
		}

		public Vector3 position
		{
			get { return transform.position; }
			set { transform.position = value; }
		}

		public Quaternion rotation
		{
			get { return transform.rotation; }
			set { transform.rotation = value; }
		}

		#region Forces

		public void AddForce(Vector3 force)
		{
			AddForce(force, ForceMode.Force);
		}

		public void AddForce(Vector3 force, ForceMode mode)
		{
			if(_isKinematic)
				return;
			pendingVelocity += Change(force, mode);
			WakeUp();
		}

		public void AddForceAtPosition(Vector3 force, Vector3 position)
		{
			AddForceAtPosition(force, position, ForceMode.Force);
		}

		/// <summary>The force, and the torque it makes about the centre of mass.</summary>
		public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode)
		{
			if(_isKinematic)
				return;
			Vector3 worldCenter = transform.position + transform.rotation * centerOfMass;
			pendingVelocity += Change(force, mode);
			pendingSpin += Change(Vector3.Cross(position - worldCenter, force), mode);
			WakeUp();
		}

		public void AddTorque(float x, float y, float z)
		{
			AddTorque(new Vector3(x, y, z), ForceMode.Force);
		}

		/// <summary>Plain: the body turns as if its inertia were its mass.</summary>
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if(_isKinematic)
				return;
			pendingSpin += Change(torque, mode);
			WakeUp();
		}

		private Vector3 Change(Vector3 force, ForceMode mode)
		{
			switch(mode)
			{
				case ForceMode.Force: return force * (Time.fixedDeltaTime / _mass);
				case ForceMode.Acceleration: return force * Time.fixedDeltaTime;
				case ForceMode.Impulse: return force / _mass;
				default: return force;
			}
		}

		#endregion

		#region Sleep

		/// <summary>Stops the body where it is until a force, a velocity, WakeUp or a move by code wakes it.</summary>
		public void Sleep()
		{
			sleeping = true;
			linearVelocity = spin = pendingVelocity = pendingSpin = Vector3.zero;
			RecordPose();
		}

		public void WakeUp()
		{
			sleeping = false;
		}

		internal void RecordPose()
		{
			if(attachedTo == null)
				return;
			posed = true;
			posePosition = transform.position;
			poseRotation = transform.rotation;
		}

		/// <summary>True when code moved or turned the body since the physics last placed it.</summary>
		internal bool movedByCode
		{
			get
			{
				if(!posed)
					return false;
				Transform t = transform;
				return (t.position - posePosition).sqrMagnitude > 1e-10f || Mathf.Abs(Quaternion.Dot(t.rotation, poseRotation)) < 1f - 1e-6f;
			}
		}

		#endregion
	}
}
