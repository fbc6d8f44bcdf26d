using UnityEngine;

public delegate void AISpawnPointHandler(AISpawnPoint spawnPoint);
