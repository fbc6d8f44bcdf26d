// Stand-in of the engine: what OnCollisionEnter receives (Collision, ContactPoint), from the point of
// view of the object that gets it.
namespace UnityEngine
{
	public class Collision
	{
		private readonly Collider _collider;
		private readonly Vector3 _relativeVelocity;
		private readonly ContactPoint[] _contacts;

		internal Collision(Collider other, Vector3 relativeVelocity, ContactPoint[] contacts)
		{
			_collider = other;
			_relativeVelocity = relativeVelocity;
			_contacts = contacts;
		}

		/// <summary>The other collider.</summary>
		public Collider collider
		{
			get { return _collider; }
		}

		public GameObject gameObject
		{
			get { return _collider.gameObject; }
		}

		public Rigidbody rigidbody
		{
			get { return _collider.attachedRigidbody; }
		}

		/// <summary>The other's Rigidbody's transform, or its collider's when it has none.</summary>
		public Transform transform
		{
			get
			{
				Rigidbody body = rigidbody;
				return body != null ? body.transform : _collider.transform;
			}
		}

		/// <summary>This side's velocity less the other's, when they met.</summary>
		public Vector3 relativeVelocity
		{
			get { return _relativeVelocity; }
		}

		public ContactPoint[] contacts
		{
			get { return _contacts; }
		}
	}

	public struct ContactPoint
	{
		private readonly Vector3 _point;
		private readonly Vector3 _normal;
		private readonly Collider _thisCollider;
		private readonly Collider _otherCollider;

		internal ContactPoint(Vector3 point, Vector3 normal, Collider thisCollider, Collider otherCollider)
		{
			_point = point;
			_normal = normal;
			_thisCollider = thisCollider;
			_otherCollider = otherCollider;
		}

		public Vector3 point
		{
			get { return _point; }
		}

		/// <summary>Away from the other collider's surface, towards this side.</summary>
		public Vector3 normal
		{
			get { return _normal; }
		}

		public Collider thisCollider
		{
			get { return _thisCollider; }
		}

		public Collider otherCollider
		{
			get { return _otherCollider; }
		}
	}
}
