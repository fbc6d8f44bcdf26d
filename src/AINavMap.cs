using UnityEngine;

/// <summary>
/// A navigation map that a mover asks for a route between two positions.
/// </summary>
public abstract class AINavMap : MonoBehaviour {
	/// <summary>
	/// Fills path with a route from start to target; returns whether one was found.
	/// </summary>
	public abstract bool GetPath (ref AIPath path, Vector3 start, Vector3 target);
}
