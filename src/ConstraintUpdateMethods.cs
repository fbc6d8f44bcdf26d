using UnityEngine;

/// <summary>
/// Late runs after other updates, so constraints see final positions for the frame.
/// </summary>
public enum ConstraintUpdateMethods {
	Default,
	Fixed,
	Late,
	User
}
