/*
 * Converts the bears inside this trigger to the configured kit when the watched doors settle, but
 * only while the player isn't inside. It subscribes to each door's change event on wake and tracks
 * bears and the player through trigger enter and exit. On a door change it checks that all doors
 * are open or all are closed (a lone door must be closed). It then converts every tracked bear
 * that isn't already that kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class TeddyBearChanger : MonoBehaviour {

	public enum TeddyKit {
		Normal = 0, Polar, Thief, Security
	}

	[SerializeField] private TeddyKit _teddyKit = default(TeddyKit);
	[SerializeField] private List<BaseDoor> _doors = new List<BaseDoor>();

	private bool _playerIsInside = false;
	private List<TeddyBear> _teddyBears = new List<TeddyBear>();

	void Awake() {
		foreach( var it in _doors ) {
			it.OnChanged += Door_OnChanged;
		}
	}

	/// <summary>
	/// Returns true when every door is in the requested state, and also when the list is empty.
	/// </summary>
	bool CheckDoors(bool closed) {
		bool result = true;
		foreach( var door in _doors ) {
			// We're checking for closed doors, and this isn't
			if( closed && !door.isClosed ) {
				result = false; break;
			}
			// We're checking for open doors, and this isn't
			if( !closed && door.isClosed ) {
				result = false; break;
			}
		}
		return result;
	}

	void Door_OnChanged(BaseDoor door) {
		if( _playerIsInside || _doors.Count == 0 ) { return; }
		bool canFire = false;
		if( _doors.Count > 1 ) {
			// Either all open or all closed is enough; for example, two doors with one open and
			// one closed fire nothing.
			canFire = CheckDoors(false) || CheckDoors(true);
		} else {
			canFire = _doors[0].isClosed;
		}
		if( !canFire ) { return; }

		// TeddyKit.Normal has no case, so with that setting no bear is ever changed.
		switch( _teddyKit ) {
		case TeddyKit.Polar:
			foreach( var bear in _teddyBears ) {
				if( bear.isPolarBear ) { continue; }
				bear.DoPolarBear();
			}
			break;
		case TeddyKit.Security:
			foreach( var bear in _teddyBears ) {
				if( bear.isSecurityBear ) { continue; }
				bear.DoSecurityBear();
			}
			break;
		case TeddyKit.Thief:
			foreach( var bear in _teddyBears ) {
				if( bear.isThiefBear ) { continue; }
				bear.DoThiefBear();
			}
			break;
		}
	}

	void OnTriggerEnter(Collider other) {
		if( other.CompareTag("Player") ) {
			_playerIsInside = true;
			return;
		}
		Rigidbody body = other.attachedRigidbody;
		if( !body ) { return; }
		// Bears are found through the collider's attached rigidbody, so the tag and the TeddyBear
		// component must be on the rigidbody's object.
		if( body.CompareTag("TeddyBear") ) {
			TeddyBear entered = body.GetComponent<TeddyBear>();
			Debug.Log ("Teddy bear in Closest");
			if( !entered ) { return; }
			_teddyBears.Add(entered);
		}
	}

	void OnTriggerExit(Collider other) {
		if( other.CompareTag("Player") ) {
			_playerIsInside = false;
			return;
		}
		Rigidbody body = other.attachedRigidbody;
		if( !body ) { return; }
		if( body.CompareTag("TeddyBear") ) {
			TeddyBear bear = body.GetComponent<TeddyBear>();
			if( !bear ) { return; }
			_teddyBears.Remove(bear);
		}
	}
}
