using UnityEngine;

public class ShrimpBBQ : MonoBehaviour {

	private bool _isTriggered = false;

	void OnTriggerEnter(Collider other) {
		Rigidbody body = other.attachedRigidbody;
		// Only a body tagged Shrimp uses up the trigger.
		if( !body || _isTriggered ) { return; }

		if( body.CompareTag("Shrimp") ) {
			_isTriggered = true;
			if( !Achievements.HasAchieved(Achievements.Identity.ShrimpOnBBQ) ) {
				Achievements.DoAchieve(Achievements.Identity.ShrimpOnBBQ);
			}
		}
	}

}
