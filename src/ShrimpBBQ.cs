using UnityEngine;

public class ShrimpBBQ : MonoBehaviour {

	private bool _isTriggered = false;

	void OnTriggerEnter(Collider other) {
		Rigidbody body = other.attachedRigidbody;
		// The flag is set for any rigidbody, so the first body to enter uses up the trigger even
		// when it is not tagged Shrimp.
		if( !body || _isTriggered ) { return; }
		_isTriggered = true;

		if( body.CompareTag("Shrimp") ) {
			if( !Achievements.HasAchieved(Achievements.Identity.ShrimpOnBBQ) ) {
				Achievements.DoAchieve(Achievements.Identity.ShrimpOnBBQ);
			}
		}
	}

}
