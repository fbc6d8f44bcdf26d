using UnityEngine;

/// <summary>
/// A weak spot on a child of a Health object: a hit here is scaled by the multiplier and reported
/// to the Health through OnHit. The event carries whole points, so fractions (a flame's damage per
/// step) are kept until they add up to a point.
/// </summary>
public class WeakPoint : MonoBehaviour
{
	public event WeakPointDelegate OnHit;

	[SerializeField] private float _damageMultiplier = 2f;

	private float _pendingDamage;

	public void Hit(float damage)
	{
		_pendingDamage += damage * _damageMultiplier;
		int whole = (int)_pendingDamage;
		if(whole <= 0)
			return;
		_pendingDamage -= whole;
		if(OnHit != null)
			OnHit(this, whole);
	}
}
