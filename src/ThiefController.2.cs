using UnityEngine;

/// <summary>
/// Raised for thief events with no extra data.
/// </summary>
public delegate void ThiefHandler(ThiefController thief);
public delegate void ThiefHitHandler(ThiefController thief, DamageInfo damageInfo);
