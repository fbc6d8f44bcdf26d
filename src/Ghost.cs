/*
 * Moves a ghost through states that FixedUpdate steps. It waits until anything in the detect mask
 * comes within the detect radius, then fades its body to transparent, spawns a prefab and listens
 * for that object's OnTake. When the object is taken, the ghost jumps behind the taker, shows its
 * face and fades back in. It then follows the taker with its character motor while facing them.
 * Disappear, called from outside, fades it back out to Hiding.
 */
using UnityEngine;

/// <summary>
/// Base class for a 'ghost' in the games
/// </summary>
[RequireComponent(typeof(CharacterMotorSharp))]
public class Ghost : MonoBehaviour
{
	//---------------------------------------
	// Enums
	//---------------------------------------
	public enum State
	{
		Waiting,
		Spawn,
		Hiding,
		Appear,
		Spook,
		Surprise,
		Disappear
	}

	//--------------------------------------------
	// Inspector Values
	//--------------------------------------------
	[SerializeField] private GameObject _spawnPrefab;
	[SerializeField] private Transform  _spawnPoint;
	[SerializeField] private float      _detectRadius;
	[SerializeField] private LayerMask  _detectMask;
	//-- Rendering
	[SerializeField] private Renderer   _bodyRenderer;
	[SerializeField] private Renderer   _faceRenderer;
	[SerializeField] private float		_fadeSpeed = 1.0f;
	//-- Spoopy Values
	[SerializeField] private float      _surpriseDistance = 0.5f;
	[SerializeField] private float      _standingDistance = 2.0f;
	[SerializeField] private float      _surpriseInterval = 30.0f;

	//--------------------------------------------
	// Private Values
	//--------------------------------------------
	private Transform _transform;
	//-- State
	private State _state;
	private float _surpriseNextInterval = 30.0f;
	//-- Rendering
	private Material _material;
	private Color    _initialColor;
	//-- Spook
	GameObject _taker;
	Transform  _takerTransform;
	CharacterMotorSharp _motor;
	float _surpriseTimer;
	Animator _animator;

	//--------------------------------------------
	// Implementations
	//--------------------------------------------
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		_transform = this.transform;
		_animator = this.GetComponent<Animator>();
		// Reading .material gives this renderer its own material instance, so alpha changes affect
		// only this ghost. _initialColor keeps the starting alpha that Appear fades back to.
		_material = _bodyRenderer.material;
		_initialColor = _material.color;
		_bodyRenderer.material = _material;
		_motor = this.GetComponent<CharacterMotorSharp>();
		//-- Faceless start
		if (_faceRenderer)
		{
			_faceRenderer.enabled = false;
		}

	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	private void OnEnable()
	{
		// The animator and motor are switched on and off together with this component, so a
		// disabled ghost neither animates nor moves.
		_animator.enabled = true;
		_motor.enabled = true;
	}

	/// <summary>
	/// Raises the disable event.
	/// </summary>
	private void OnDisable()
	{
		_animator.enabled = false;
		_motor.enabled = false;
	}

	/// <summary>
	/// Spawns the cleanable
	/// </summary>
	private void Spawn()
	{
		GameObject obj = Instantiate(_spawnPrefab, _spawnPoint.position, _spawnPoint.rotation) as GameObject;
		// The spawned rigidbody is woken so it responds to physics at once.
		if (obj.rigidbody)
		{
			obj.rigidbody.WakeUp();
		}

		Stealable stealable = obj.GetComponent<Stealable>();
		if (stealable)
		{
			// This subscription is the only route from Hiding to Appear. A prefab without a
			// Stealable leaves the ghost hidden.
			stealable.OnTake += this.Stealable_OnTake;
		}
	}

	/// <summary>
	/// Handles disappear
	/// </summary>
	public void Disappear()
	{
		_state = State.Disappear;
	}


	/// <summary>
	/// Raises the stealable ontake event.
	/// </summary>
	/// <param name="stealable">Stealable.</param>
	/// <param name="taker">Taker.</param>
	private void Stealable_OnTake(Stealable stealable, GameObject taker)
	{
		_state = State.Appear;
		_taker = taker;
		_takerTransform = _taker.transform;
		// Places the ghost _surpriseDistance behind the taker, for example 0.5 units opposite the
		// direction the taker faces.
		_transform.position = _takerTransform.position + -_takerTransform.forward * _surpriseDistance;
		this.FaceTaker();

		if (_faceRenderer)
		{
			_faceRenderer.enabled = true;
		}
	}

	/// <summary>
	/// Faces the taker.
	/// </summary>
	private void FaceTaker()
	{
		Vector3 direction = _takerTransform.position - _transform.position;
		// Zeroing y makes the ghost turn only about the vertical axis, so it stays upright.
		direction.y = 0.0f;
		_transform.rotation = Quaternion.LookRotation(direction.normalized, Vector3.up);
	}

	//-------------------------------------------------
	// Updating
	//-------------------------------------------------
	/// <summary>
	/// Frame Update
	/// </summary>
	private void FixedUpdate()
	{
		switch (_state)
		{
		case State.Waiting:
			if (Physics.CheckSphere(_transform.position, _detectRadius, _detectMask.value))
			{
				_state = State.Spawn;
			}
			break;

		//-- Fade Out & Spawn (Bye rendering!)
		case State.Spawn:
			Color fadeColor = _material.color;
			// MoveTowards lowers alpha by _fadeSpeed per second, so a speed of 1 takes one second
			// to go from alpha 1 to 0. The prefab is spawned once, when alpha reaches 0, and
			// Hiding then does nothing.
			fadeColor.a = Mathf.MoveTowards(fadeColor.a, 0.0f, _fadeSpeed * Time.deltaTime);
			_material.color = fadeColor;
			if (fadeColor.a <= 0.0f)
			{
				this.Spawn();
				_state = State.Hiding;
			}
			break;

		//-- Bye-bye!
		case State.Hiding:
			break;

		//-- fade away
		case State.Disappear:
			Color fadeOutColor = _material.color;
			fadeOutColor.a = Mathf.MoveTowards(fadeOutColor.a, 0.0f, _fadeSpeed * Time.deltaTime);
			_material.color = fadeOutColor;
			if (fadeOutColor.a <= 0.0f)
			{
				_state = State.Hiding;
			}
			break;

		//-- Fade IN!
		case State.Appear:
			Color fadeInColor = _material.color;
			fadeInColor.a = Mathf.MoveTowards(fadeInColor.a, _initialColor.a, _fadeSpeed * Time.deltaTime);
			_material.color = fadeInColor;
			// Because MoveTowards never overshoots, alpha lands exactly on the starting value and
			// the >= test ends the fade-in.
			if (fadeInColor.a >= _initialColor.a)
			{
				_state = State.Spook;
			}
			break;

			//-- Boo!
		case State.Spook:
			this.FaceTaker();
			float animSpeed = 1.0f;
			// Beyond _standingDistance the ghost walks toward the taker and eases its height
			// toward theirs at up to the motor's max fall speed per second. Within that distance
			// it stops, and the animator's speed value moves four times faster toward the motor's
			// normalized speed.
			if (Vector3.Distance(_takerTransform.position, _transform.position) > _standingDistance)
			{
				Vector3 direction = (_takerTransform.position - _transform.position);
				direction.Normalize();
				_motor.inputMoveDirection = direction;
				//-- Align Height
				Vector3 posAlign          = _transform.position;
				posAlign.y = Mathf.MoveTowards(_transform.position.y, _takerTransform.position.y, _motor.movement.maxFallSpeed * Time.deltaTime);
				_transform.position = posAlign;
			} else {
				_motor.inputMoveDirection = Vector3.zero;
				animSpeed = 4.0f;
				_motor.SetVelocity(Vector3.zero);
			}
			_animator.SetFloat(PersonAvatar.SpeedID, Mathf.MoveTowards(_animator.GetFloat(PersonAvatar.SpeedID), _motor.normalizedSpeed, animSpeed * Time.deltaTime));
			break;
		}
	}

	private void OnDrawGizmos()
	{
		Gizmos.DrawWireSphere(this.transform.position, _detectRadius);
	}
} //-- class Ghost --
