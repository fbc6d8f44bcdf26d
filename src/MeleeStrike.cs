using System.Collections.Generic;
using UnityEngine;

/**
 * Events handler for Melee strkies.
 * */
public delegate void StrikeHandler(MeleeStrike strike, StrikeInfo info);

/// <summary>
/// One strike volume of a melee attack: the HitBox or HitSphere trigger sensor on this object,
/// live only while the strike is. Each Health it touches takes the damage once per strike, and
/// OnStrike reports what was hit.
/// </summary>
public class MeleeStrike : MonoBehaviour
{
	public event StrikeHandler OnStrike;

	[SerializeField] private float _damage = 1f;

	private HitBox _hitBox;
	private HitSphere _hitSphere;
	private GameObject _origin;
	private bool _isStriking;
	private readonly List<Health> _struck = new List<Health>();

	private void Awake()
	{
		_hitBox = GetComponent<HitBox>();
		if(_hitBox)
		{
			_hitBox.Entered += HitBox_Touch;
			_hitBox.Stayed += HitBox_Touch;
		}

		_hitSphere = GetComponent<HitSphere>();
		if(_hitSphere)
		{
			_hitSphere.Entered += HitSphere_Touch;
			_hitSphere.Stayed += HitSphere_Touch;
		}
	}

	private void Start()
	{
		// The sensors wake up live; they are turned off here, once their own Awake has run.
		if(!_isStriking)
			SetSensors(false);
	}

	/// <summary>
	/// Makes the volume live. The origin is who strikes: its own Health is never hit, and it is
	/// the origin of the damage.
	/// </summary>
	public void Begin(GameObject origin)
	{
		_origin = origin;
		_struck.Clear();
		_isStriking = true;
		SetSensors(true);
	}

	public void End()
	{
		_isStriking = false;
		SetSensors(false);
	}

	private void SetSensors(bool live)
	{
		if(_hitBox)
			_hitBox.enabled = live;
		if(_hitSphere)
			_hitSphere.enabled = live;
	}

	private void HitBox_Touch(HitBox origin, Collider other)
	{
		Strike(other);
	}

	private void HitSphere_Touch(HitSphere origin, Collider other)
	{
		Strike(other);
	}

	private void Strike(Collider other)
	{
		if(!_isStriking)
			return;

		Health health = other.GetComponentInParent<Health>();
		if(!health || _struck.Contains(health) || (_origin && health.transform.IsChildOf(_origin.transform)))
			return;

		_struck.Add(health);
		health.DealDamage(_damage, _origin);

		if(OnStrike != null)
			OnStrike(this, new StrikeInfo(other, health, _damage));
	}
}
