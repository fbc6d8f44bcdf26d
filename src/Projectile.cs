/*
 * Base for the projectiles, holding a layer mask that the Bullet and Flame casts filter by and a
 * damage amount that defaults to 1.
 */
using UnityEngine;

public abstract class Projectile : MonoBehaviour
{
	#region Public Properties
	public LayerMask layerMask
	{
		get
		{
			return _layerMask;
		}
	}
	public float dealDamage
	{
		get
		{
			return _dealDamage;
		}
		set
		{
			_dealDamage = value;
		}
	}
	#endregion
	
	#region Internal Members
	[SerializeField] private LayerMask _layerMask;
	[SerializeField] private float _dealDamage = 1.0f;
	#endregion
}
