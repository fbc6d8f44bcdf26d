using UnityEngine;

public delegate void AISpawnerHandler(AISpawner spawner);

/// <summary>
/// Spawns AI into the scene.
/// </summary>
public class AISpawner : MonoBehaviour {
}
