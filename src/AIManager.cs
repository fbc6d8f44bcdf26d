using UnityEngine;

public delegate void AIControllerHandler(AIController controller);
