/*
 * Delegate types: a Health with its DamageInfo, and a WeakPoint with integer damage.
 */
using UnityEngine;

public delegate void HealthHandler(Health health, DamageInfo damage);
public delegate void WeakPointDelegate(WeakPoint point, int damage);
