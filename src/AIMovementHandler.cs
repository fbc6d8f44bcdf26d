/*
 * Delegate type for handlers that receive the AIMovement that raised them.
 */
using UnityEngine;

public delegate void AIMovementHandler(AIMovement movement);
