using UnityEngine;

/// <summary>
/// One point of a patrol route (see AIPatrolPoints).
/// </summary>
public class AIPatrolPoint : MonoBehaviour {
}
