using UnityEngine;

/// <summary>
/// What an AIDetector found: the collider, and whether it is in view (InScope), near (NearBy) or both.
/// </summary>
public struct AIDetectInfo {
	public Collider collider;
	public AIProximity proximity;

	public bool isInScope {
		get {
			return (proximity & AIProximity.InScope) != 0;
		}
	}

	public bool isNearBy {
		get {
			return (proximity & AIProximity.NearBy) != 0;
		}
	}
}
