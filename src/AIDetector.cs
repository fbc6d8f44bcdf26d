using UnityEngine;

/// <summary>
/// Sight and nearness, polled by the AI states. A target is in scope when it is within the view cone
/// and range of the eye and a ray from the eye on testMask reaches it first (or meets nothing on the
/// way); it is near when it is within the near radius of nearPosition.
/// </summary>
public class AIDetector : MonoBehaviour {
	[SerializeField]
	private Transform _eye;
	[SerializeField]
	private float _viewAngle = 90f;
	[SerializeField]
	private float _viewDistance = 10f;
	[SerializeField]
	private float _nearRadius = 2f;
	[SerializeField]
	private LayerMask _testMask = Physics.DefaultRaycastLayers;

	private float _nearTarget;
	private float _nearRate;

	public Vector3 eyePosition {
		get {
			return (_eye ? _eye : transform).position;
		}
	}

	public Vector3 eyeForwards {
		get {
			return (_eye ? _eye : transform).forward;
		}
	}

	public Vector3 nearPosition {
		get {
			return transform.position;
		}
	}

	public LayerMask testMask {
		get {
			return _testMask;
		}
	}

	void Awake () {
		_nearTarget = _nearRadius;
	}

	void Update () {
		_nearRadius = Mathf.MoveTowards(_nearRadius, _nearTarget, _nearRate * Time.deltaTime);
	}

	/// <summary>
	/// Changes the near radius to the given one over the given seconds.
	/// </summary>
	public void ChangeNearTest (float radius, float time) {
		_nearTarget = radius;
		if (time <= 0f) {
			_nearRadius = radius;
		} else {
			_nearRate = Mathf.Abs(radius - _nearRadius) / time;
		}
	}

	/// <summary>
	/// Finds the closest collider with the tag that is in scope or near.
	/// </summary>
	public bool CanDetect (string tag, out AIDetectInfo info) {
		return Find(tag, AIProximity.InScope | AIProximity.NearBy, out info);
	}

	public bool CanDetect (Collider target) {
		return Sense(target) != AIProximity.None;
	}

	/// <summary>
	/// Finds the closest collider with the tag that is in scope.
	/// </summary>
	public bool InScope (string tag, out AIDetectInfo info) {
		return Find(tag, AIProximity.InScope, out info);
	}

	public bool InScope (Collider target) {
		if (!Usable(target)) {
			return false;
		}
		Vector3 eye = eyePosition;
		Vector3 toTarget = target.bounds.center - eye;
		float distance = toTarget.magnitude;
		if (distance > _viewDistance) {
			return false;
		}
		if (distance > 0f && Vector3.Angle(eyeForwards, toTarget) > _viewAngle * 0.5f) {
			return false;
		}
		RaycastHit hit;
		if (Physics.Raycast(eye, toTarget, out hit, distance, _testMask.value)) {
			return hit.collider == target;
		}
		return true;
	}

	public bool IsNear (Collider target) {
		return IsNear(target, _nearRadius);
	}

	public bool IsNear (Collider target, float radius) {
		if (!Usable(target)) {
			return false;
		}
		Vector3 near = nearPosition;
		return Vector3.Distance(target.ClosestPointOnBounds(near), near) <= radius;
	}

	private AIProximity Sense (Collider target) {
		AIProximity proximity = AIProximity.None;
		if (InScope(target)) {
			proximity |= AIProximity.InScope;
		}
		if (IsNear(target)) {
			proximity |= AIProximity.NearBy;
		}
		return proximity;
	}

	private bool Find (string tag, AIProximity wanted, out AIDetectInfo info) {
		info = new AIDetectInfo();
		float best = float.MaxValue;
		foreach (GameObject go in GameObject.FindGameObjectsWithTag(tag)) {
			Collider target = go.collider;
			AIProximity proximity = Sense(target);
			if ((proximity & wanted) == AIProximity.None) {
				continue;
			}
			float distance = Vector3.Distance(target.bounds.center, eyePosition);
			if (distance < best) {
				best = distance;
				info.collider = target;
				info.proximity = proximity;
			}
		}
		return info.collider != null;
	}

	private static bool Usable (Collider target) {
		return target && target.enabled && target.gameObject.activeInHierarchy;
	}
}
