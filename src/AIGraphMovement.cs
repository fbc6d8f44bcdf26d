using System.Collections.Generic;
using UnityEngine;

public delegate void AIGraphMovementHit (AIGraphMovement movement, ControllerColliderHit hit);

/// <summary>
/// Walks a CharacterController along the path its AIGraph gives, node to node and then on to the
/// destination itself, or straight at a point (MoveTowards). It turns toward where it goes, or toward
/// the point given to Face, at turnSpeed degrees a second, and falls when nothing holds it up.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class AIGraphMovement : AIMovement {
	[SerializeField]
	private AIGraph _graph;
	[SerializeField]
	private float _speed = 3f;
	[SerializeField]
	private float _turnSpeed = 180f;
	[SerializeField]
	private float _stoppingDistance = 0.5f;
	[SerializeField]
	private float _facingAngle = 5f;

	private CharacterController _controller;
	private AIPath _path = new AIPath();
	private List<Vector3> _waypoints = new List<Vector3>();
	private int _waypoint;
	private Vector3 _destination;
	private Vector3 _pathDestination;
	private bool _movingTowards;
	private Vector3 _towards;
	private bool _facing;
	private Vector3 _faceTarget;
	private bool _stopped;
	private bool _paused;
	private Vector3 _velocity;
	private float _turnDirection;
	private float _fallSpeed;

	/// <summary>
	/// Raised for each collider the controller touches as it moves.
	/// </summary>
	public event AIGraphMovementHit HandleControllerColliderHit;

	#region Properties
	public AIGraph graph {
		get {
			return _graph;
		}
	}

	public float speed {
		get {
			return _speed;
		}
		set {
			_speed = value;
		}
	}

	/// <summary>
	/// Degrees a second.
	/// </summary>
	public float turnSpeed {
		get {
			return _turnSpeed;
		}
		set {
			_turnSpeed = value;
		}
	}

	public float stoppingDistance {
		get {
			return _stoppingDistance;
		}
	}

	/// <summary>
	/// The point last asked for with SetDestination.
	/// </summary>
	public Vector3 destination {
		get {
			return _destination;
		}
	}

	/// <summary>
	/// Where the graph path ends: its last node, or the destination when there is no path.
	/// </summary>
	public Vector3 pathDestination {
		get {
			return _pathDestination;
		}
	}

	public override Vector3 velocity {
		get {
			return _velocity;
		}
	}

	/// <summary>
	/// The share of speed going forwards, 0 to 1.
	/// </summary>
	public float normalizedSpeed {
		get {
			return Share(transform.forward);
		}
	}

	/// <summary>
	/// The share of speed going sideways, 0 to 1.
	/// </summary>
	public float normalizedStrafe {
		get {
			return Mathf.Max(Share(transform.right), Share(-transform.right));
		}
	}

	/// <summary>
	/// How hard it turned in the last step: -1 (left at full turn speed) to 1 (right).
	/// </summary>
	public float turnDirection {
		get {
			return _turnDirection;
		}
	}
	#endregion

	public void SetGraph (AIGraph graph) {
		_graph = graph;
	}

	/// <summary>
	/// Follows the graph's path to the target; false (and no move) when the graph has no path there.
	/// </summary>
	public override bool SetDestination (Vector3 target) {
		_destination = target;
		_pathDestination = target;
		_waypoints.Clear();
		_waypoint = 0;
		_movingTowards = false;
		_facing = false;
		_stopped = false;
		if (_graph == null || !_graph.GetPath(ref _path, transform.position, target) || _path.Count == 0) {
			return false;
		}
		foreach (AINode node in _path) {
			_waypoints.Add(node.position);
		}
		_pathDestination = _waypoints[_waypoints.Count - 1];
		_waypoints.Add(target);
		return true;
	}

	/// <summary>
	/// Within the stopping distance of the point, on the same level (height within the controller's
	/// height).
	/// </summary>
	public bool HasReached (Vector3 point) {
		return HasReached(point, _stoppingDistance);
	}

	public bool HasReached (Vector3 point, float distance) {
		Vector3 offset = point - transform.position;
		if (Mathf.Abs(offset.y) > _controller.height) {
			return false;
		}
		offset.y = 0f;
		return offset.magnitude <= distance;
	}

	public override bool IsFacing (Vector3 target) {
		Vector3 dir = target - transform.position;
		dir.y = 0f;
		return Vector3.Angle(AIHelper.FlattenY(transform.forward), dir) <= _facingAngle;
	}

	/// <summary>
	/// Turns toward the point (and keeps turning toward it) until a new destination is set.
	/// </summary>
	public override void Face (Vector3 target) {
		_faceTarget = target;
		_facing = true;
	}

	/// <summary>
	/// Heads straight for the point once there is no path to follow.
	/// </summary>
	public override void MoveTowards (Vector3 target) {
		_towards = target;
		_movingTowards = true;
		_stopped = false;
	}

	public void ClearPath () {
		_waypoints.Clear();
		_waypoint = 0;
	}

	/// <summary>
	/// Stops moving but keeps the path, so Resume goes on with it; it still turns to Face.
	/// </summary>
	public override void Stop () {
		_stopped = true;
		_velocity = Vector3.zero;
	}

	/// <summary>
	/// Freezes moving and turning until Resume.
	/// </summary>
	public void Pause () {
		_paused = true;
		_velocity = Vector3.zero;
		_turnDirection = 0f;
	}

	public void Resume () {
		_paused = false;
		_stopped = false;
	}

	#region Unity Methods
	void Awake () {
		_controller = GetComponent<CharacterController>();
	}

	void FixedUpdate () {
		float dt = Time.deltaTime;
		if (_paused || dt <= 0f) {
			return;
		}
		Vector3 start = transform.position;
		Vector3 step = Vector3.zero;
		if (!_stopped) {
			while (_waypoint < _waypoints.Count && HasReached(_waypoints[_waypoint])) {
				_waypoint++;
			}
			bool going = true;
			Vector3 goal = Vector3.zero;
			if (_waypoint < _waypoints.Count) {
				goal = _waypoints[_waypoint];
			} else if (_movingTowards && !HasReached(_towards)) {
				goal = _towards;
			} else {
				going = false;
			}
			if (going) {
				Vector3 offset = goal - start;
				offset.y = 0f;
				step = Vector3.ClampMagnitude(offset, _speed * dt);
			}
		}
		Turn(_facing ? _faceTarget - start : step, dt);

		_fallSpeed = _controller.isGrounded ? 0f : _fallSpeed + Physics.gravity.magnitude * dt;
		_controller.Move(step + Vector3.down * (_fallSpeed * dt));
		Vector3 moved = transform.position - start;
		moved.y = 0f;
		_velocity = moved / dt;
	}

	void OnControllerColliderHit (ControllerColliderHit hit) {
		if (HandleControllerColliderHit != null) {
			HandleControllerColliderHit(this, hit);
		}
	}
	#endregion

	private void Turn (Vector3 direction, float dt) {
		direction.y = 0f;
		float turned = 0f;
		if (direction.sqrMagnitude > 1e-8f) {
			float current = transform.eulerAngles.y;
			float wanted = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
			float next = Mathf.MoveTowardsAngle(current, wanted, _turnSpeed * dt);
			transform.rotation = Quaternion.Euler(0f, next, 0f);
			turned = Mathf.DeltaAngle(current, next);
		}
		_turnDirection = _turnSpeed > 0f ? Mathf.Clamp(turned / (_turnSpeed * dt), -1f, 1f) : 0f;
	}

	private float Share (Vector3 axis) {
		if (_speed <= 0f) {
			return 0f;
		}
		return Mathf.Clamp01(Vector3.Dot(_velocity, axis) / _speed);
	}
}
