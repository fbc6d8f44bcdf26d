/*
 * Slides a drawer along its local forward axis, between its starting local position and a point
 * _slideDistance away, and plays the open or close sound. Each command sets the state and then
 * starts a coroutine that eases the drawer toward its target. A coroutine quits once the state no
 * longer matches the one it was started with, so a reversed command takes over mid-slide.
 */
using UnityEngine;
using System.Collections;

public class SlideDrawer : MonoBehaviour {

	public enum InternalState {
		Closed, Open
	}

	[SerializeField] private AudioSource _openSound = default(AudioSource);
	[SerializeField] private AudioSource _closeSound = default(AudioSource);
	[SerializeField] private float _slideDistance = 1.0f;
	[SerializeField] private float _speed = 10.0f;

	private Vector3 _origin_position = default(Vector3);
	private Transform _transform = null;
	private InternalState _state = default(InternalState);

	public bool isOpen { get { return _state == InternalState.Open; } }

	void Awake() {
		_transform = this.transform;
		_origin_position = _transform.localPosition;
	}

	IEnumerator HandleSlide(Vector3 localPosition, InternalState state) {
		Vector3 velocity = Vector3.zero;
		// The loop ends within 0.01 units of the target, or as soon as a newer command changes
		// _state.
		while( Vector3.Distance(localPosition, _transform.localPosition) > 0.01f
		      && state == _state
		      ) {
			// The delta time passed in is scaled by _speed, so a higher _speed both moves the
			// damping along faster and raises its speed cap of _speed.
			_transform.localPosition = Vector3.SmoothDamp(_transform.localPosition,
			                                              localPosition, ref velocity,
			                                              1, _speed, Time.deltaTime * _speed);
			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}

	public void DoOpen() {
		if( _state == InternalState.Open ) { return; }
		_state = InternalState.Open;
		if( _closeSound && _closeSound.isPlaying ) {
			_closeSound.Stop();
		}
		if( _openSound ) {
			_openSound.Play();
		}
		// The target is built from the stored origin rather than the current position, so repeated
		// opens don't drift; the offset follows the drawer's local rotation.
		StartCoroutine(HandleSlide(_origin_position + _transform.localRotation * Vector3.forward * _slideDistance, _state));
	}

	public void DoClose() {
		if( _state == InternalState.Closed ) { return; }
		_state = InternalState.Closed;
		if( _openSound && _openSound.isPlaying ) {
			_openSound.Stop();
		}
		if( _closeSound ) {
			_closeSound.Play();
		}
		StartCoroutine(HandleSlide(_origin_position, _state));
	}

	public void DoToggle() {
		if( _state == InternalState.Open ) {
			DoClose();
		}
		else {
			DoOpen();
		}
	}
}
