using UnityEngine;

public delegate void AIGraphMovementHit (AIGraphMovement movement, ControllerColliderHit hit);
