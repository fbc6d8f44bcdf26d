using UnityEngine;

public delegate void CharacterMoterHandler(CharacterMotorSharp cm);

/// <summary>
/// Normal moves in Update, Fixed in FixedUpdate, User only when called by hand.
/// </summary>
public enum CharacterUpdateMethods {
	Normal,
	Fixed,
	User
}
