/*
 * A spawn point that adds a trigger sphere at Awake and, with detection on, counts colliders on
 * masked layers inside it. Each qualifying entry sets the detected flag and raises OnDetect, while
 * each exit decrements the count and clears the flag once none remain. Gizmos show an icon and,
 * with detection on, the radius.
 */
using UnityEngine;

public delegate void AISpawnPointHandler(AISpawnPoint spawn);

public class AISpawnPoint : MonoBehaviour {
	public event AISpawnPointHandler OnDetect;

	#region Variables
	[SerializeField]
	private bool _detectTargets = false;
	[SerializeField]
	private LayerMask _targetMask;
	private bool _detected = false;
	private int _targetsInside = 0;
	#endregion

	private SphereCollider _collider;
	[SerializeField]
	private float _detectRadius = 2f;

	public bool hasDetectedTargets {
		get { return _detected; }
	}

	#region Unity Hooks
	void Awake() {
		// Added even with detection off; the radius is copied once here.
		_collider = gameObject.AddComponent<SphereCollider>();
		_collider.radius = _detectRadius;
		_collider.isTrigger = true;
		_collider.hideFlags = HideFlags.HideAndDontSave;
	}

	void OnDrawGizmos() {
		Gizmos.DrawIcon(transform.position, "ai_spawn.png");
		if(!_detectTargets) {
			return;
		}
		// Show helper wege showing detection distance
		Color old = Gizmos.color;
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireSphere(transform.position, _detectRadius);
		Gizmos.color = old;
	}

	void OnTriggerEnter(Collider other) {
		// The layer is an index, so its bit is tested against the mask.
		if (_detectTargets && ((1 << other.gameObject.layer) & _targetMask.value) != 0) {
			_targetsInside++;
			_detected = true;
			if (OnDetect != null) {
				OnDetect(this);
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if (_detectTargets && ((1 << other.gameObject.layer) & _targetMask.value) != 0) {
			_detected = --_targetsInside > 0;
		}
	}
	#endregion
}
