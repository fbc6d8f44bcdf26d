using UnityEngine;

/// <summary>
/// What a melee strike hit: the collider its volume touched, the Health behind it and the damage
/// dealt there. Passed to the StrikeHandler of a MeleeStrike.
/// </summary>
public class StrikeInfo
{
	public Collider collider;

	public Health health;

	public float damage;

	public StrikeInfo (Collider collider, Health health, float damage)
	{
		this.collider = collider;
		this.health = health;
		this.damage = damage;
	}
}
