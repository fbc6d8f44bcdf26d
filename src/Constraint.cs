/*
 * ParentConstraint moves its transform onto a target's world position and rotation, with optional
 * offsets. The update method picks which Unity callback applies it. With User it runs only when
 * other code calls UserUpdate.
 */
using UnityEngine;

[System.Serializable]
public enum ConstraintUpdateMethods { Update, Fixed, Late, User }

public class ParentConstraint : MonoBehaviour
{
	[SerializeField] private Transform _target;
	/// <summary>
	/// LateUpdate runs after every Update, so a target moved in Update is followed in the same
	/// frame.
	/// </summary>
	[SerializeField] private ConstraintUpdateMethods _updateMethod = ConstraintUpdateMethods.Late;
	[SerializeField] private bool _maintainOffset;
	[SerializeField] private Vector3 _pointOffset;
	[SerializeField] private Vector3 _rotationOffset;

	private Transform _transform;

	public ConstraintUpdateMethods updateMethod
	{
		get { return _updateMethod; }
		set { _updateMethod = value; }
	}

	public Transform target
	{
		get { return _target; }
		set { _target = value; }
	}

	public bool maintainOffset
	{
		get { return _maintainOffset; }
		set { _maintainOffset = value; }
	}

	public Vector3 pointOffset
	{
		get { return _pointOffset; }
		set { _pointOffset = value; }
	}

	public Vector3 rotationOffset
	{
		get { return _rotationOffset; }
		set { _rotationOffset = value; }
	}

	private void Awake()
	{
		_transform = transform;
	}

	private void UpdateConstraint()
	{
		if(_maintainOffset)
		{
			// The point offset is added in world space and is not turned with the target. The
			// rotation offset is multiplied on the right, so it applies in the target's local
			// frame.
			_transform.position = _target.position + _pointOffset;
			_transform.rotation = _target.rotation * Quaternion.Euler(_rotationOffset);
		}
		else
		{
			// Without maintainOffset, both offset fields are ignored, even if they are set.
			_transform.position = _target.position;
			_transform.rotation = _target.rotation;
		}
	}

	private void Update()
	{
		if(_updateMethod == ConstraintUpdateMethods.Update)
		{ UpdateConstraint(); }
	}

	private void FixedUpdate()
	{
		if(_updateMethod == ConstraintUpdateMethods.Fixed)
		{ UpdateConstraint(); }
	}

	private void LateUpdate()
	{
		if(_updateMethod == ConstraintUpdateMethods.Late)
		{ UpdateConstraint(); }
	}

	/// <summary>
	/// Lets a caller drive the constraint in its own order. It does nothing unless the method is
	/// User.
	/// </summary>
	public void UserUpdate()
	{
		if(_updateMethod == ConstraintUpdateMethods.User)
		{ UpdateConstraint(); }
	}
}

public class TransformConstraint : MonoBehaviour
{
	[SerializeField] private System.Collections.Generic.List<TargetTransform> _targets = new System.Collections.Generic.List<TargetTransform>();

	[System.Serializable]
	public class TargetTransform
	{
		public Transform transform;
		public float weight;
	}

	public void AddTarget(Transform transform, Vector3 offset)
	{

	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
