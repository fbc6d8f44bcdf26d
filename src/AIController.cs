using UnityEngine;

public delegate void AIControllerHandler (AIController controller);

/// <summary>
/// AI controllers should be attached to any object that should be allowed to have some
/// sort of artifical intelligence.  The AIController is the one doling out orders to
/// the internal AI system.  Don't confuse the AIController as the AI cortex in which
/// all of it's logic comes from.  Rather, the AIController is just a way to interperet
/// commands of intent (move to, rather than "walk), and to provide a single place for
/// your objects to reference when wanting to communicate with your AI.
/// </summary>

public abstract class AIController : MonoBehaviour, IAIObject {
	// Allows you to send a message that the objects parameters may have changed and 
	// what should be done to incorporate into your AI logic, or any internal value.
	private bool _updateParameters;
	// Reference to the transform, as CachedProperty may be null when called to early.
	protected Transform _transform;
	private IAIData _data;
	// Keep track of the states and the timers.
	private IAIState _prevState;
	private IAIState _currentState;
	private float _stateStartTime;

	/// <summary>
	/// Called when the AIController needs to release itself from the AISystem, such as being despawned.
	/// </summary>

	public event AIControllerHandler OnRelease;

	/// <summary>
	/// Sets the destination for the AI controller.  A return value of true
	/// indicates the controller can reach its' destination. A return value of
	/// false indicates that the controller doesn't have the ability to move to
	/// the designated destination.
	/// </summary>
	public abstract bool SetDestination (Vector3 target);
	
	/// <summary>
	/// Directs the AI Controller to face the designated object.
	/// </summary>
	public abstract void Face (Vector3 target);

	/// <summary>
	/// Moves the AI directly towards the designated target. Useful for homing.
	/// </summary>
	public abstract void MoveTowards (Vector3 target);

	/// <summary>
	/// Tells the AI to stop moving.  Does not clear the destination, so it can still
	/// resume moving.  If no movement can be performed, it does nothing.
	/// </summary>
	public abstract void StopMoving ();

	/// <summary>
	/// Outside play mode the transform is read fresh each call and never cached, so an edit-time
	/// call leaves _transform unset.
	/// </summary>
	public Vector3 position {
		get {
			if (!_transform) {
				if (Application.isPlaying) {
					_transform = transform;
				}
				else {
					return transform.position;
				}
			}
			return _transform.position;
		}
	}

	/// <summary>
	/// Same caching rule as position: the reference is cached only while playing, and edit-time
	/// calls go through transform directly.
	/// </summary>
	public Quaternion rotation {
		get {
			if (!_transform) {
				if (Application.isPlaying) {
					_transform = transform;
				}
				else {
					return transform.rotation;
				}
			}
			return _transform.rotation;

		}
	}

	/// <summary>
	/// Releases any resources used by this AIController and
	/// and stops tracking it.
	/// </summary>
	protected void Release () {
		// OnRelease may have no subscribers, for example a controller that no AIGroup ever
		// registered, so invoking it without this check would throw.
		if (OnRelease != null) {
			OnRelease(this);
		}
	}

	/// <summary>
	/// Caches the transform early so IsFacing and the position and rotation getters can use it
	/// without a lookup; subclasses overriding Awake must call the base.
	/// </summary>
	protected virtual void Awake () {
		_transform = transform;
	}

	/// <summary>
	/// Quick determination if the AI is looking at the provided object.
	/// </summary>
	/// <param name="minAngle">The minimum angle need to be looking.</param>
	public bool IsFacing (Vector3 target, float minAngle) {
		// Both points are flattened to y = 0, so only the horizontal bearing counts: a target
		// straight above or below still has a direction in the ground plane.
		Vector3 pos1 = new Vector3(_transform.position.x, 0f, _transform.position.z);
		Vector3 pos2 = new Vector3(target.x, 0f, target.z);
		Vector3 dir = (pos2 - pos1).normalized;
		// Vector3.Angle returns 0 to 180 degrees, so a minAngle of 180 or more always returns
		// true; a target at the same x and z gives a zero direction.
		float angle = Vector3.Angle(_transform.forward, dir);
		if (angle <= minAngle) {
			return true;
		}

		return false;
	}

	#region IAIObject
	/// <summary>
	/// Gets the data normally associated with the AIController.
	/// </summary>
	public IAIData data {
		get {
			return _data;
		}
	}

	/// <summary>
	/// Assigns a certain AI state to the controller, along with the associated IAIData.
	/// </summary>
	/// <param name="data">The AI data to send with the controller.</param>
	public bool Store<T> (IAIData data) where T : IAIState {
		// Hands this controller to the singleton AISystem, which needs AISystem.Instance to exist
		// when this is called.
		return AISystem.Instance.Store<T>(this, data);
	}
	
	/// <summary>
	/// Assigns the specified IAIData for future use by the AIController.
	/// This does not change the current state the AI is in.
	/// </summary>
	/// <param name="data">The IAIData to assign.</param>
	public void SetData (IAIData data) {
		_data = data;
	}

	/// <summary>
	/// Gets the time (relative to Time.now) that the current state of the AI started.
	/// </summary>
	public float stateStartTime {
		get {
			return _stateStartTime;
		}
	}

	/// <summary>
	/// Gets the relavitve time since the state changed last.  This value
	/// is equivalent to Time.time - AIController.stateStartTime.
	/// </summary>
	public float stateTimer {
		get {
			return Time.time - _stateStartTime;
		}
	}

	/// <summary>
	/// Determines whether the specific object type has already been assigned
	/// to an AI system.
	/// </summary>
	/// <param name="gameObjType">The Type of the object to query</param>
	public bool IsRegistered (System.Type gameObjType) {
		return AISystem.Instance.IsRegistered(gameObjType);
	}

	/// <summary>
	/// Assigns a certain type of State handler for a specific type of GameObject.
	/// </summary>
	/// <param name="gameObjType">The Type which a system will be created.</param>
	/// <returns>True if the assignment was successful, otherwise false,
	/// such as if a state was already assigned to the given type.</returns>
	public bool RegisterState<T> (System.Type gameObjType) where T : IAIState {
		return AISystem.Instance.RegisterState<T>(gameObjType);
	}

	/// <summary>
	/// Assigns the specified IAIData for future use by the AIController.
	/// This does not change the current state the AI is in.
	/// </summary>
	/// <param name="data">The IAIData to assign.</param>
	public bool StoreData<T> (IAIData data) where T : IAIState {
		// Forwards to the same AISystem.Store call as Store, so the two methods do exactly the
		// same thing.
		return AISystem.Instance.Store<T>(this, data);
	}

	public void SetState<T> () where T : IAIState {
		AISystem.Instance.SetState<T>(this);
	}

	public void SetState (IAIState state) {
		// The old state is shifted into _prevState before anything runs, so End, OnStateChanged
		// and Begin all see the new CurrentState and the old PreviousState.
		_prevState = _currentState;
		_currentState = state;

		if (_prevState != null) {
			_prevState.End(this);
		}

		// Runs after the old state's End and before the new state's Begin.
		OnStateChanged();

		// A null state throws here; by then the previous state has already ended and the fields
		// have already been swapped.
		_currentState.Begin(this);
		
		// The start time is stamped after Begin, so stateTimer reads zero from Begin's point of
		// view.
		_stateStartTime = Time.time;
	}

	/// <summary>
	/// Gets the previous state being handled by the AIController.
	/// </summary>
	public IAIState PreviousState {
		get {
			return _prevState;
		}
	}

	/// <summary>
	/// Gets the current state being handled by the AIController.
	/// </summary>
	public IAIState CurrentState {
		get {
			return _currentState;
		}
	}
	#endregion

	#region Unity Methods
	/// <summary>
	/// Handle the regular non-physics update for the AI.
	/// </summary>
	protected virtual void Update () {
	}

	protected virtual void FixedUpdate () {
		// All AI logic runs on the physics step, at the fixed timestep rather than once per
		// rendered frame.
		DoUpdate();
	}

	private void DoUpdate () {
		// Check if our parameters have changed, if we need to re-evaluate
		// anything first.
		if (_updateParameters) {
			// The flag is cleared only after the hook returns, so an exception in
			// OnUpdateParameters leaves it set and the hook runs again next step.
			OnUpdateParameters();
			_updateParameters = false;
		}

		// Handle any movement update first, and then let the state handle the
		// whileAction.
		OnMovement();

		// Update our state.
		IAIState state = _currentState;
		if (state != null) {
			state.Update(this);
		}
	}

	public void Hide () {
		gameObject.SetActive(false);
		Debug.Log("Hiding AI " + name);
	}

	#endregion

	#region AISensor
	/// <summary>
	/// Registers a sense with the AI.
	/// </summary>
	/// <param name="sense"></param>
	public void Sense (AISensor sense) {
		OnSense(sense);
	}
	#endregion

	#region Virtual Methods
	/// <summary>
	/// Called when the destination has changed.
	/// </summary>
	/// <param name="old"></param>
	/// <param name="next"></param>
	protected virtual void OnChangeDestination ( Vector3 old, Vector3 next) {
	}

	/// <summary>
	/// Called when the parameters of the object have changed, and prompted the AIController
	/// to check with any external controllers.
	/// </summary>
	protected virtual void OnUpdateParameters () {
	}
	
	/// <summary>
	/// Called when the AI has switched states, just before it's enter function is called.
	/// </summary>
	protected virtual void OnStateChanged () {
	}
	
	/// <summary>
	/// Called on FixedUpdate
	/// </summary>
	protected virtual void OnMovement () {
	}
	
	/// <summary>
	/// Called when the AI registers a sense.
	/// </summary>
	/// <param name="sense"></param>
	protected virtual void OnSense(AISensor sense) {
	}
	#endregion
}
