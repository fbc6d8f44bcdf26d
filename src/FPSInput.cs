/*
 * Reads local mouse and keyboard axes each frame and feeds them to the FPSController on the same
 * object as turn, pitch, move and jump input, skipping frames while that controller is disabled.
 */
using UnityEngine;

[RequireComponent(typeof(FPSController))]
public class FPSInput : MonoBehaviour
{
	public Vector2 lookSensitivity
	{
		get
		{
			return _lookSensitivity;
		}
		set
		{
			_lookSensitivity = value;
		}
	}
	public Vector2 deadzone
	{
		get
		{
			return _deadzone;
		}
		set
		{
			_deadzone = value;
		}
	}
	public bool invertX
	{
		get
		{
			return _invertX;
		}
		set
		{
			_invertX = value;
		}
	}
	public bool invertY
	{
		get
		{
			return _invertY;
		}
		set
		{
			_invertY = value;
		}
	}
	public FPSController controller
	{
		get
		{
			return _controller;
		}
	}
	
	public T GetController<T>() where T : FPSController
	{
		// Returns null when the controller is not of type T.
		return _controller as T;
	}

	protected virtual void Awake()
	{
		_controller = GetComponent<FPSController>();
	}
	private void ApplyLook()
	{
		float moveX = Input.GetAxis("Mouse X") * _lookSensitivity.x;
		float moveY = -Input.GetAxis("Mouse Y") * _lookSensitivity.y;
		
		if (_invertX)
		{
			moveX = -moveX;
		}
		
		if (_invertY)
		{
			moveY = -moveY;
		}
		
		_controller.Turn(moveX);
		_controller.Pitch(moveY);
	}
	private void ApplyMovement()
	{
		float moveH = Input.GetAxis("Horizontal");
		float moveV = Input.GetAxis("Vertical");
		
		// Axis values whose magnitude is at or below the deadzone count as zero, so 0.05 is
		// dropped with the default deadzone while 0.06 passes.
		if (Mathf.Abs(moveH) <= _deadzone.x)
		{
			moveH = 0.0f;
		}
		
		if (Mathf.Abs(moveV) <= _deadzone.y)
		{
			moveV = 0.0f;
		}
		
		_controller.Move(moveV, moveH);
		
		// When the motor's jumping is disabled, the jump flag is left as it was instead of
		// following the button.
		if (_controller.canJump)
		{
			_controller.inputJump = Input.GetButton("Jump");
		}
	}
	protected virtual void Update()
	{
		if (!_controller.enabled)
		{
			return;
		}

		ApplyLook();
		ApplyMovement();
	}
	protected virtual void FixedUpdate()
	{ }

	[SerializeField] protected bool _invertX;
	[SerializeField] protected bool _invertY;
	
	[SerializeField] private Vector2 _lookSensitivity = Vector2.one;
	[SerializeField] private Vector2 _deadzone = new Vector2(0.05f, 0.05f);
	
	private FPSController _controller;
}
