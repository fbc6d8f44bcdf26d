using UnityEngine;
using System.Collections;

#region Lambdas
public delegate void BaseDoorHandler(BaseDoor door);
#endregion

#region Interface
/// <summary>
/// Open and Close are called on a door's delegate.
/// </summary>
public interface IDoorDelegate
{
	void Open();
	void Close();
}	
#endregion

/// <summary>
/// A hinged door. It sits on the hinge, the parent of the collider tagged Door, SafeDoor,
/// OfficeDoor or CabinetDoor, and swings about its local up axis by _openAngle at _speed degrees a
/// second. A locked door does not open until it is unlocked.
/// </summary>
public class Door : BaseDoor
{
	public enum InternalState
	{
		Closed, Open
	}

	[SerializeField] private bool _locked = false;
	/// <summary>
	/// A negative angle swings the door the other way.
	/// </summary>
	[SerializeField] private float _openAngle = 90.0f;
	[SerializeField] private float _speed = 180.0f;

	private Transform _transform = null;
	private Quaternion _closedRotation = Quaternion.identity;
	private float _angle = 0.0f;
	private InternalState _state = InternalState.Closed;

	public bool isLocked
	{
		get { return _locked; }
		set { _locked = value; }
	}
	public bool isOpen { get { return _state == InternalState.Open; } }
	public override bool isClosed { get { return _state == InternalState.Closed; } }

	void Awake()
	{
		_transform = this.transform;
		_closedRotation = _transform.localRotation;
	}

	IEnumerator HandleSwing(InternalState state, float targetAngle)
	{
		// A newer open or close changes _state and ends this swing; its events are then left to
		// the newer one.
		while(_state == state && Mathf.Abs(Mathf.DeltaAngle(_angle, targetAngle)) > 0.01f)
		{
			_angle = Mathf.MoveTowardsAngle(_angle, targetAngle, _speed * Time.deltaTime);
			_transform.localRotation = _closedRotation * Quaternion.AngleAxis(_angle, Vector3.up);
			yield return null;
		}

		if(_state == state)
		{
			if(_state == InternalState.Closed)
				Raise_OnClosed();
			else
				Raise_OnOpened();
			Raise_OnChanged();
		}
	}

	public override void DoOpen()
	{
		if(_locked || _state == InternalState.Open)
			return;
		_state = InternalState.Open;
		StartCoroutine(HandleSwing(_state, _openAngle));
	}

	public override void DoClose()
	{
		if(_state == InternalState.Closed)
			return;
		_state = InternalState.Closed;
		StartCoroutine(HandleSwing(_state, 0.0f));
	}

	public override void DoToggle()
	{
		if(_state == InternalState.Open)
			DoClose();
		else
			DoOpen();
	}

	public void DoUnlock()
	{
		_locked = false;
	}
}
