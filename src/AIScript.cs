/*
 * Abstract hooks an AI behaviour implements, each given its AIController: setup, update, target
 * reached, goal reached.
 */
using UnityEngine;

public abstract class AIScript : MonoBehaviour {
	protected abstract void OnInit(AIController controller);
	protected abstract void OnUpdate(AIController controller);
	protected abstract void OnTargetReached(AIController controller, IAITransform point);
	protected abstract void OnGoalReached(AIController controller, AIGoal goal);
}
