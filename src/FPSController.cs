/*
 * Drives a first-person character from per-frame input: callers set a turn amount, a pitch delta
 * and a camera-relative move direction, and Update and FixedUpdate pass these to the embedded
 * turner and motor. Pitch is kept as an accumulated angle written to the look transform, and Awake
 * initialises the motor and turner before any update uses them.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class FPSController : MonoBehaviour
{
	public EmbeddedMotor movement
	{
		get
		{
			return _movement;
		}
	}
	public bool inputJump
	{
		get
		{
			return _movement.inputJump;
		}
		set
		{
			_movement.inputJump = value;
		}
	}
	public bool canJump
	{
		get
		{
			return _movement.jumping.enabled;
		}
	}
	public EmbeddedTurner turner
	{
		get
		{
			return _turner;
		}
	}
	public Transform lookTransform
	{
		get
		{
			return  _lookTransform;
		}
	}
	public Camera attachedCamera
	{
		get
		{
			return _camera;
		}
	}
	// called by the component that's responsible for dealing
	// with processing user input
	public void Turn(float amount)
	{
		_turner.inputTurn = amount;
	}
	public void Pitch(float amount)
	{
		_pitch += amount;
		// E.g. a pitch of 75 plus 10 gives 85, clamped to the default 80.
		_pitch = Mathf.Clamp(_pitch, _minPitchAngle, _maxPitchAngle);
		
		if (_lookTransform)
		{
			Vector3 newEuler = new Vector3(_pitch, _lookTransform.localEulerAngles.y, _lookTransform.localEulerAngles.z);
			_lookTransform.localEulerAngles = newEuler;
		}
	}
	private void GetRelativeDirection(out Vector3 direction, float h, float v)
	{
		Vector3 forward = _camera.enabled ?
			_camera.transform.TransformDirection(Vector3.forward) :
			_lookTransform.TransformDirection(Vector3.forward);
		// Dropping the vertical part keeps movement on the ground plane whatever the pitch.
		forward.y = 0.0f;
		forward.Normalize();
		
		// Rotates the flattened forward 90 degrees clockwise about Y, so forward (0, 0, 1) gives
		// right (1, 0, 0).
		Vector3 right = new Vector3(forward.z, 0.0f, -forward.x);
		
		direction = right * h + forward * v;
	}
	public void Move(float forward, float strafe)
	{		
		Vector3 direction;
		// Strafe becomes the horizontal axis and forward the vertical one.
		GetRelativeDirection(out direction, strafe, forward);
		
		_movement.inputMoveDirection = direction;
	}
	protected virtual void Awake()
	{
		_movement.Initialize(gameObject);
		_turner.Initialize(gameObject);
		
		if (_lookTransform)
		{
			// DeltaAngle maps a stored 350 degrees to -10, so the accumulator starts inside the
			// clamp range.
			_pitch = Mathf.DeltaAngle(0.0f, _lookTransform.localEulerAngles.x);
		}
		else
		{
			_pitch = 0.0f;
		}
		
		if (!_camera)
		{
			// Camera lookup order: the look transform's own camera, then a child camera, then the
			// main camera.
			if (_lookTransform)
			{
				_camera = _lookTransform.camera ? _lookTransform.camera : _lookTransform.GetComponentInChildren<Camera>();
			}
			if (!_camera)
			{
				_camera = Camera.main;
			}
		}
	}
	protected virtual void Start()
	{
	}
	protected virtual void Update()
	{
		_turner.Update();
		_movement.Update();
	}
	protected virtual void FixedUpdate()
	{
		_movement.FixedUpdate();
	}
	protected virtual void OnControllerColliderHit(ControllerColliderHit hit)
	{
		if (_movement.HandleControllerColliderHit(hit))
		{
			// do nothing
		}
	}
	
	[SerializeField] private Transform _lookTransform;
	[SerializeField] private Camera _camera;
	
	[SerializeField] private EmbeddedMotor _movement = new EmbeddedMotor();
	[SerializeField] private EmbeddedTurner _turner = new EmbeddedTurner();
	
	[SerializeField] private float _minPitchAngle = -80;
	[SerializeField] private float _maxPitchAngle = 80;
	
	private float _pitch;
}
