using UnityEngine;

public delegate void EmbeddedMotorHandler(EmbeddedMotor motor);
