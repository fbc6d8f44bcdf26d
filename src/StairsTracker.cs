/*
 * While a home owner or the player is inside this box trigger, their climbing-stairs flag is set,
 * and it is cleared on exit. The tag decides which component is looked up.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class StairsTracker : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if( other.CompareTag("HomeOwner") ) {
			other.GetComponent<HomeOwner>().isClimbingStairs = true;
		} else if( other.CompareTag("Player") ) {
			other.GetComponent<ThiefController>().isClimbingStairs = true;
		}
	}

	void OnTriggerExit(Collider other) {
		if( other.CompareTag("HomeOwner") ) {
			other.GetComponent<HomeOwner>().isClimbingStairs = false;
		} else if( other.CompareTag("Player") ) {
			other.GetComponent<ThiefController>().isClimbingStairs = false;
		}
	}
}
