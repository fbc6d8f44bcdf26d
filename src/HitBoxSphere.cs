/*
 * Touch callbacks for HitBox or HitSphere with the other Collider; MeleeStrike subscribes to them.
 */
using UnityEngine;

public delegate void HitBoxHandler(HitBox origin, Collider other);
public delegate void HitSphereHandler(HitSphere origin, Collider other);
