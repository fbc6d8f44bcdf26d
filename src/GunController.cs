using UnityEngine;

/// <summary>
/// The gun as a whole: set on its parts through GunComponent.SetController, it turns their base
/// damage into the damage each projectile deals.
/// </summary>
public class GunController : MonoBehaviour
{
	[SerializeField] private float _damageMultiplier = 1f;

	public float ComputeDamage(GameObject projectile, float baseDamage)
	{
		return baseDamage * _damageMultiplier;
	}
}
