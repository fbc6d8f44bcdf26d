/*
 * Slides a door along its local x axis between its starting x and an offset of _distance, which is
 * negated when _invert is set. Open and close set the state first and then start a coroutine that
 * eases x toward the target. BaseDoor's opened, closed and changed events fire only if the state
 * still matches when the slide ends, so an interrupted slide raises nothing.
 */
using UnityEngine;
using System.Collections;

public class SlidingDoor : BaseDoor {

	public enum InternalState {
		Open, Closed
	}

	[SerializeField] private float _distance = 1.0f;
	[SerializeField] private bool _locked = false;
	[SerializeField] private bool _invert = false;
	[SerializeField] private float _speed = 0;

	private Transform _transform = null;
	private Vector3 _origin_localPosition = default(Vector3);
	private InternalState _state = InternalState.Closed;
	
	public bool isLocked { get { return _locked; } }
	public bool isOpen { get { return _state == InternalState.Open; } }
	public override bool isClosed { get { return _state == InternalState.Closed; } }

	void Awake() {
		_transform = this.transform;
		_origin_localPosition = _transform.localPosition;
	}

	IEnumerator HandleSlide(InternalState state, float targetX) {
		Vector3 current = _transform.localPosition;
		float velocity = 0;
		while( _state == state && Mathf.Abs(targetX - current.x) >= 0.01f ) {
			// The smooth time is _speed times deltaTime, so a larger _speed gives a slower slide;
			// y and z keep their values from when the slide began.
			current.x = Mathf.SmoothDamp(current.x, targetX, ref velocity, _speed * Time.deltaTime);
			_transform.localPosition = current;
			yield return new WaitForEndOfFrame();
		}

		// This is checked again because a reversed command changes _state and ends this loop
		// early, and the newer coroutine reports its own result instead.
		if( _state == state ) {
			if( _state == InternalState.Closed ) {
				Raise_OnClosed();
			} else if( _state == InternalState.Open ) {
				Raise_OnOpened();
			}
			Raise_OnChanged();
		}

		yield return null;
	}

	[ContextMenu("Open")]
	public override void DoOpen() {
		if( _state == InternalState.Open ) { return; }
		_state = InternalState.Open;
		StartCoroutine(HandleSlide(_state, _origin_localPosition.x + (_invert ? -_distance : _distance)));
	}

	[ContextMenu("Close")]
	public override void DoClose() {
		if( _state == InternalState.Closed ) { return; }
		_state = InternalState.Closed;
		StartCoroutine(HandleSlide(_state, _origin_localPosition.x));
	}

	[ContextMenu("Toggle")]
	public override void DoToggle() {
		if( _state == InternalState.Open ) {
			DoClose();
		}
		else if( _state == InternalState.Closed ) {
			DoOpen();
		}
	}
}
