// Stand-in of the engine: Collider, the base of the colliders: its own enabled (as in Unity 4, no
// messages), isTrigger, its world bounds and the Rigidbody it belongs to.
namespace UnityEngine
{
	public abstract class Collider : Component
	{
		private bool _enabled = true;
		private bool _isTrigger;

		public bool enabled
		{
			get { return _enabled; }
			set { _enabled = value; }
		}

		public bool isTrigger
		{
			get { return _isTrigger; }
			set { _isTrigger = value; }
		}

		/// <summary>The world axis-aligned box around the collider.</summary>
		public Bounds bounds
		{
			get { return shape.bounds; }
		}

		/// <summary>The Rigidbody on this object or on the nearest parent that has one.</summary>
		public Rigidbody attachedRigidbody
		{
			get { return attachedTo == null ? null : attachedTo.GetComponentInParent<Rigidbody>(); }
		}

		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Bounds box = bounds;
			return Vector3.Max(box.min, Vector3.Min(box.max, position));
		}

		/// <summary>The collider's shape in the world, from its transform.</summary>
		internal abstract ColliderShape shape { get; }

		/// <summary>Enabled, on an active object of the scene.</summary>
		internal bool isLiveAndEnabled
		{
			get { return _enabled && !destroyed && attachedTo != null && attachedTo.isLive && attachedTo.activeInHierarchy; }
		}

		/// <summary>Takes part in collisions and triggers: live and enabled, and its Rigidbody (if any)
		/// detects collisions.</summary>
		internal bool detects
		{
			get
			{
				if(!isLiveAndEnabled)
					return false;
				Rigidbody body = attachedRigidbody;
				return body == null || body.detectCollisions;
			}
		}

		internal static Vector3 AbsScale(Transform t)
		{
			Vector3 s = t.lossyScale;
			return new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
		}
	}
}
