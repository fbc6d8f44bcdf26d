// Stand-in of the engine: BoxCollider, a box of the given size around its centre in local space.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		private Vector3 _center;
		private Vector3 _size = Vector3.one;

		public Vector3 center
		{
			get { return _center; }
			set { _center = value; }
		}

		public Vector3 size
		{
			get { return _size; }
			set { _size = value; }
		}

		internal override ColliderShape shape
		{
			get
			{
				Transform t = transform;
				Vector3 half = Vector3.Scale(AbsScale(t), _size) * 0.5f;
				half = new Vector3(Mathf.Abs(half.x), Mathf.Abs(half.y), Mathf.Abs(half.z));
				return ColliderShape.Box(t.TransformPoint(_center), t.rotation, half);
			}
		}
	}
}
