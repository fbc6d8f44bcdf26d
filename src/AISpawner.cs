using UnityEngine;

public delegate void AISpawnerHandler(AISpawner spawner);
