using UnityEngine;

/// <summary>
/// Drives the melee strikes on its object and under it: DoAttack makes their volumes live for the
/// strike length, then the attack recovers before another can start.
/// </summary>
public class MeleeController : MonoBehaviour
{
	[SerializeField] private float _strikeLength = 0.4f;
	[SerializeField] private float _recoverLength = 0.6f;

	private MeleeStrike[] _strikes;
	private float _attackTime = float.NegativeInfinity;
	private bool _isStriking;

	public bool isStriking
	{
		get { return _isStriking; }
	}

	public bool canAttack
	{
		get { return !_isStriking && Time.time >= _attackTime + _strikeLength + _recoverLength; }
	}

	private void Awake()
	{
		_strikes = GetComponentsInChildren<MeleeStrike>();
	}

	public void DoAttack()
	{
		if(!canAttack)
			return;

		_attackTime = Time.time;
		_isStriking = true;
		foreach(MeleeStrike strike in _strikes)
			strike.Begin(gameObject);
	}

	private void Update()
	{
		if(!_isStriking || Time.time < _attackTime + _strikeLength)
			return;

		_isStriking = false;
		foreach(MeleeStrike strike in _strikes)
			strike.End();
	}
}
