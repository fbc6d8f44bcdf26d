using UnityEngine;

public delegate void EmbeddedMotorHandler(EmbeddedMotor motor);

/// <summary>
/// The walk and jump motor that FPSController embeds: it drives the object's CharacterController
/// from inputMoveDirection (world space, up to one unit long) and inputJump, with gravity. The
/// speed limit is the ellipse of the forward, backward and sideways limits in the character's own
/// space; velocity is what the controller really moved, so a wall stops the character, but no
/// more than the input asked for, so a push out of an overlap does not carry it on.
/// </summary>
[System.Serializable]
public class EmbeddedMotor
{
	[System.Serializable]
	public class Movement
	{
		public float maxForwardSpeed = 3.0f;
		public float maxSidewaysSpeed = 2.5f;
		public float maxBackwardsSpeed = 2.0f;
		public float maxGroundAcceleration = 30.0f;
		public float maxAirAcceleration = 10.0f;
		public float gravity = 20.0f;
		public float maxFallSpeed = 20.0f;
	}

	[System.Serializable]
	public class Jumping
	{
		public bool enabled = true;
		/// <summary>
		/// How high a jump rises, in units.
		/// </summary>
		public float height = 1.0f;
	}

	public Movement movement = new Movement();
	public Jumping jumping = new Jumping();
	/// <summary>
	/// Normal moves in Update, Fixed in FixedUpdate; User never moves by itself.
	/// </summary>
	public CharacterUpdateMethods updateMethod = CharacterUpdateMethods.Fixed;

	private Transform _transform;
	private CharacterController _controller;
	private Vector3 _inputMoveDirection;
	private bool _inputJump;
	private bool _jumpHeld;
	private bool _grounded;
	private Vector3 _velocity;

	public Vector3 inputMoveDirection
	{
		get { return _inputMoveDirection; }
		set { _inputMoveDirection = value; }
	}

	public bool inputJump
	{
		get { return _inputJump; }
		set { _inputJump = value; }
	}

	public CharacterController characterController { get { return _controller; } }
	public float height { get { return _controller.height; } }
	public Vector3 velocity { get { return _velocity; } }

	private Vector3 localVelocity { get { return _transform.InverseTransformDirection(_velocity); } }
	public float forwardSpeed { get { return Mathf.Max(0.0f, localVelocity.z); } }
	/// <summary>
	/// Negative while moving back, zero otherwise.
	/// </summary>
	public float backwardSpeed { get { return Mathf.Min(0.0f, localVelocity.z); } }
	public float strafeSpeed { get { return Mathf.Abs(localVelocity.x); } }
	/// <summary>
	/// Sideways speed over the sideways limit, -1 (left) to 1 (right).
	/// </summary>
	public float normalizedStrafe { get { return Mathf.Clamp(localVelocity.x / Mathf.Max(movement.maxSidewaysSpeed, 0.0001f), -1.0f, 1.0f); } }

	public void Initialize(GameObject go)
	{
		_transform = go.transform;
		_controller = go.GetComponent<CharacterController>();
	}

	public void Update()
	{
		if(updateMethod == CharacterUpdateMethods.Normal)
			Move(Time.deltaTime);
	}

	public void FixedUpdate()
	{
		if(updateMethod == CharacterUpdateMethods.Fixed)
			Move(Time.deltaTime);
	}

	/// <summary>
	/// True when the hit is ground under the character.
	/// </summary>
	public bool HandleControllerColliderHit(ControllerColliderHit hit)
	{
		return hit.moveDirection.y < 0.0f && hit.normal.y > 0.5f;
	}

	/// <summary>
	/// Sets the capsule's height, keeping its bottom where it is.
	/// </summary>
	public void SetHeight(float height)
	{
		Vector3 center = _controller.center;
		center.y += (height - _controller.height) * 0.5f;
		_controller.height = height;
		_controller.center = center;
	}

	public void SetVelocity(Vector3 velocity)
	{
		_velocity = velocity;
	}

	public void StopMovement()
	{
		_inputMoveDirection = Vector3.zero;
		_inputJump = false;
		_velocity = Vector3.zero;
	}

	private Vector3 DesiredVelocity()
	{
		Vector3 direction = _inputMoveDirection;
		direction.y = 0.0f;
		if(direction.sqrMagnitude > 1.0f)
			direction.Normalize();
		if(direction == Vector3.zero)
			return Vector3.zero;
		// The radius of the speed ellipse in the local direction of the input.
		Vector3 local = _transform.InverseTransformDirection(direction).normalized;
		float side = local.x / Mathf.Max(movement.maxSidewaysSpeed, 0.0001f);
		float ahead = local.z / Mathf.Max(local.z > 0.0f ? movement.maxForwardSpeed : movement.maxBackwardsSpeed, 0.0001f);
		return direction / Mathf.Sqrt(side * side + ahead * ahead);
	}

	private void Move(float deltaTime)
	{
		if(!_controller || deltaTime <= 0.0f)
			return;

		Vector3 horizontal = new Vector3(_velocity.x, 0.0f, _velocity.z);
		float acceleration = _grounded ? movement.maxGroundAcceleration : movement.maxAirAcceleration;
		horizontal = Vector3.MoveTowards(horizontal, DesiredVelocity(), acceleration * deltaTime);

		// On the ground a little fall each step keeps the controller pressed onto it.
		float vertical = _grounded ? Mathf.Min(0.0f, _velocity.y) - movement.gravity * deltaTime
			: Mathf.Max(_velocity.y - movement.gravity * deltaTime, -movement.maxFallSpeed);
		// A jump starts when the button goes down on the ground; holding it does not jump again.
		if(jumping.enabled && _inputJump && !_jumpHeld && _grounded)
			vertical = Mathf.Sqrt(2.0f * jumping.height * movement.gravity);
		_jumpHeld = _inputJump;

		Vector3 start = _transform.position;
		Vector3 wanted = horizontal + Vector3.up * vertical;
		_controller.Move(wanted * deltaTime);
		// A wall or a push out of an overlap can only slow the character, never speed it up.
		Vector3 moved = (_transform.position - start) / deltaTime;
		_velocity = new Vector3(Slowed(moved.x, wanted.x), Slowed(moved.y, wanted.y), Slowed(moved.z, wanted.z));
		_grounded = _controller.isGrounded && vertical <= 0.0f;
	}

	private static float Slowed(float moved, float wanted)
	{
		return Mathf.Clamp(moved, Mathf.Min(0.0f, wanted), Mathf.Max(0.0f, wanted));
	}
}
