/*
 * Delegate types for firearm events; FireArmHandler also passes a Projectile.
 */
using UnityEngine;

#region Lambda
public delegate void FireArmHandler(FireArm firearm, Projectile projectile);
public delegate void AmmoHandler(FireArm fireArm);
#endregion
