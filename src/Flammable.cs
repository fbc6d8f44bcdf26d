/*
 * Burns for a fixed time. Ignite starts the optional particle system and records the time, and
 * Update puts the fire out once _burnLength seconds have passed. An object already marked on fire
 * ignites at Start.
 */
using UnityEngine;

public class Flammable : MonoBehaviour
{
	[SerializeField] private ParticleSystem _particleSystem;
	[SerializeField] private float _burnLength = 3.0f;

	[SerializeField] private bool _onFire;
	float _ignitionStartTime;

	public bool IsOnFire
	{ get { return _onFire; } }

	public float ignitionStartTime
	{ get { return _ignitionStartTime; } }

	/// <summary>
	/// Calling Ignite while already burning restarts the burn timer.
	/// </summary>
	public void Ignite()
	{
		_onFire = true;
		if(_particleSystem)
		{ _particleSystem.Play(); }
		_ignitionStartTime = Time.time;
	}

	private void Start()
	{
		if(_onFire)
		{ Ignite(); }
		else if(_particleSystem)
		{ _particleSystem.Stop(); }
	}

	private void Update()
	{
		if(!_onFire)
		{ return; }

		if(Time.time > _ignitionStartTime + _burnLength)
		{
			if(_particleSystem)
			{ _particleSystem.Stop(); }
			_onFire = false;
		}
	}
}
