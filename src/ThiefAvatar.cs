/*
 * Exposes the crouching flag as a property stored in the base avatar's animator.
 */
using UnityEngine;

public class ThiefAvatar : PersonAvatar {

	public bool isCrouching {
		get { return _animator.GetBool(IsCrouchingID); }
		set { _animator.SetBool(IsCrouchingID, value); }
	}

}
