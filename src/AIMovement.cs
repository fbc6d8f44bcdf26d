/*
 * Abstract movement contract for AI agents: subclasses report velocity, accept destinations, face
 * and step toward targets, and stop; the enums classify move and path outcomes.
 */
using UnityEngine;

public abstract class AIMovement : MonoBehaviour {
	public const int MAX_PATH_LENGTH = 16;

	public enum MoveResult {
		Stopped,
		Moving,
		Blocked
	};

	public enum PathResult {
		Unreachable,
		Incomplete,
		Complete
	};

	public abstract Vector3 velocity { get; }
	public abstract bool SetDestination(Vector3 target);

	public abstract bool IsFacing(Vector3 target);
	public abstract void Face(Vector3 target);

	public abstract void MoveTowards(Vector3 target);

	public abstract void Stop();
}
