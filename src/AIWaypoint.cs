using UnityEngine;

/// <summary>
/// A point in the scene that the AI heads for, such as a room's search point.
/// </summary>
public class AIWaypoint : MonoBehaviour, IAITransform {
	public Vector3 position {
		get {
			return transform.position;
		}
	}
}
