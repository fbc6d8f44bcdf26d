// Stand-in of the engine: SphereCollider, a sphere around its centre in local space; its radius
// grows with the largest scale of the object.
namespace UnityEngine
{
	public class SphereCollider : Collider
	{
		private Vector3 _center;
		private float _radius = 0.5f;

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

		internal override ColliderShape shape
		{
			get
			{
				Transform t = transform;
				Vector3 s = AbsScale(t);
				Vector3 c = t.TransformPoint(_center);
				return ColliderShape.Capsule(c, c, Mathf.Abs(_radius) * Mathf.Max(s.x, Mathf.Max(s.y, s.z)));
			}
		}
	}
}
