using UnityEngine;

public delegate void CharacterMoterHandler(CharacterMotorSharp cm);

/// <summary>
/// Normal moves in Update, Fixed in FixedUpdate, User only when called by hand.
/// </summary>
public enum CharacterUpdateMethods {
	Normal,
	Fixed,
	User
}

/// <summary>
/// The motor as a component of its own (the Ghost's): it holds an EmbeddedMotor on this object's
/// CharacterController and runs it in Update or FixedUpdate, as its updateMethod says.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class CharacterMotorSharp : MonoBehaviour
{
	[SerializeField] private EmbeddedMotor _motor = new EmbeddedMotor();

	public EmbeddedMotor.Movement movement { get { return _motor.movement; } }

	public Vector3 inputMoveDirection
	{
		get { return _motor.inputMoveDirection; }
		set { _motor.inputMoveDirection = value; }
	}

	/// <summary>
	/// Ground speed over the forward limit, 0 to 1.
	/// </summary>
	public float normalizedSpeed
	{
		get
		{
			Vector3 v = _motor.velocity;
			v.y = 0.0f;
			return Mathf.Clamp01(v.magnitude / Mathf.Max(_motor.movement.maxForwardSpeed, 0.0001f));
		}
	}

	public void SetVelocity(Vector3 velocity)
	{
		_motor.SetVelocity(velocity);
	}

	void Awake()
	{
		_motor.Initialize(gameObject);
	}

	void Update()
	{
		_motor.Update();
	}

	void FixedUpdate()
	{
		_motor.FixedUpdate();
	}
}
