/*
 * Animates a flush handle as an ActionObject. DoAction sets the state to Down, plays the sound and
 * resets the timer. Update then rotates _target about local Z to _turnAngle, switches to Up and
 * turns it back to 0. Update does nothing while _prevState equals _currentState, which is the
 * resting case. canPerform allows a new flush only in the Up state after _reflushDelay seconds.
 */
using UnityEngine;

public class ToiletFlusher : ActionObject
{
	[SerializeField]
	private Transform _target;
	
	[SerializeField]
	private AudioSource _sound = null;
	
	[SerializeField]
	private float _reflushDelay = 5.0f;
	
	[SerializeField]
	private float _turnAngle = 70.0f;
	
	[SerializeField]
	private float _speed = 120.0f;
	
	[SerializeField]
	private float _threshold = 0.01f;
	
	private InternalState _prevState = InternalState.Up;
	
	private InternalState _currentState = InternalState.Up;
	
	[SerializeField]
	private bool _invert = false;
		
	[SerializeField]
	private float _downAngle = 30.0f;
	
	[SerializeField]
	private float _holdLength = 0.8f;
	
	public Transform handPoint
	{
		get { return _handPoint; }
	}
	
	[SerializeField]
	private Transform _handPoint;
	
	private float _angle;
	private float _turn;
	private float _timer;
	
	private void Awake()
	{
		if(!_target)
		{
			_target = transform;
		}
		
		if(!_handPoint)
		{
			_handPoint = transform;
		}
	}
	
	private void Update()
	{
		_timer += Time.deltaTime;
		
		if(_prevState == _currentState)
		{
			return;
		}
		
		switch(_currentState)
		{
		case InternalState.Down:
			{
				// With the defaults of 120 degrees per second, the 70-degree swing takes about
				// 0.58 s each way.
				_angle = Mathf.MoveTowardsAngle(_angle, _turnAngle, _speed * Time.deltaTime);
				_target.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);
				if(Mathf.Abs(_angle - _turnAngle) <= _threshold)
				{
					_prevState = _currentState;
					_currentState = InternalState.Up;
				}
				break;
			}
		case InternalState.Up:
			{
				_angle = Mathf.MoveTowardsAngle(_angle, 0.0f, _speed * Time.deltaTime);
				_target.localRotation = Quaternion.AngleAxis(_angle, Vector3.forward);
				// Once the handle is back at 0, the states match again and Update goes idle.
				if(_angle <= _threshold)
				{
					_prevState = _currentState;
				}
				break;
			}
		}
	}
	
	public override bool canPerform
	{
		// The return swing also counts as Up, but the default 5 s delay outlasts the roughly 1.17
		// s round trip.
		get { return _currentState == InternalState.Up && _timer >= _reflushDelay; }
	}
	
	public override void DoAction()
	{
		_currentState = InternalState.Down;
		if(_sound)
		{
			_sound.Play();
		}
		_timer = 0.0f;
	}
	
	public enum InternalState
	{
		Down,
		Up
	}
}
