// Stand-in of the engine: CapsuleCollider, a capsule around its centre in local space, of the given
// height (end to end) along the local axis named by direction (0 x, 1 y, 2 z).
namespace UnityEngine
{
	public class CapsuleCollider : Collider
	{
		private Vector3 _center;
		private float _radius = 0.5f;
		private float _height = 2f;
		private int _direction = 1;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public float radius
		{
			get { return _radius; }
			set { _radius = value; }
		}

		public float height
		{
			get { return _height; }
			set { _height = value; }
		}

		public int direction
		{
			get { return _direction; }
			set { _direction = value; }
		}

		internal override ColliderShape shape
		{
			get
			{
				Transform t = transform;
				Vector3 s = AbsScale(t);
				int axis = Mathf.Clamp(_direction, 0, 2);
				Vector3 local = Vector3.zero;
				local[axis] = 1f;
				float r = Mathf.Abs(_radius) * Mathf.Max(s[(axis + 1) % 3], s[(axis + 2) % 3]);
				float reach = Mathf.Max(0f, Mathf.Abs(_height) * s[axis] * 0.5f - r);
				Vector3 c = t.TransformPoint(_center);
				Vector3 along = t.rotation * local * reach;
				return ColliderShape.Capsule(c - along, c + along, r);
			}
		}
	}
}
