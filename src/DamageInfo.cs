/*
 * Carries the source object and amount of one damage event to handlers.
 */
using UnityEngine;

public class DamageInfo
{
	public GameObject  origin;
	
	public float amount;
	
	public DamageInfo ()
	{
	}
	
	public DamageInfo (GameObject origin, float amount)
	{
		this.origin = origin;
		this.amount = amount;
	}
}
