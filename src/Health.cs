/*
 * Tracks hit points up to a maximum and raises OnDamage or OnDeath as damage arrives. Damage can
 * come from direct calls, projectile triggers, collisions or hits on child WeakPoints. Each damage
 * records the time it landed. Update either advances a regeneration started by Regenerate or
 * RegenerateAll by the regeneration rate each frame or, when idle, applies auto-regeneration once
 * the configured delay has passed since the last damage. Awake subscribes to every WeakPoint among
 * the children, and OnDestroy unsubscribes them.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Stats/Health")]
public class Health : MonoBehaviour
{
	/// <summary>
	/// Auto regeneration settings for health.
	/// </summary>
	[System.Serializable]
	public class AutoRegenerate
	{
		public bool enabled;
		
		/// <summary>
		/// Accumulates elapsed seconds; Update consumes the whole seconds and keeps the fraction.
		/// </summary>
		[System.NonSerialized]
		public float regenTimer;
		/// <summary>
		/// Seconds after the last damage before auto-regeneration begins.
		/// </summary>
		public float timer = 30f;
		public float amountPerSecond = 1f;
	}
	
	public enum InternalStates
	{
		None,
		Regenerate,
		RegenerateAll,
	}
	
	public enum Precision
	{
		Number,
		Integer,
	}
	
	[SerializeField]
	private Precision _precision;

	public Precision precision {
		get { return _precision; }
		set { _precision = value; }
	}
	
	[SerializeField]
	private bool _infinite;
	public bool infinite {
		get { return _infinite; }
	}
	
	[SerializeField]
	private bool _recieveProjectileDamage = true;
	
	public bool recieveProjectileDamage {
		get { return _recieveProjectileDamage; }
		set { _recieveProjectileDamage = value; }
	}
	
	[SerializeField]
	private float _health = 100f;
	public float health {
		get { return _health; }
	}
	
	[SerializeField]
	private float _maxHealth = 100f;
	public float maxHealth {
		get { return _maxHealth; }
	}
	
	public bool isDead {
		get { return _health <= 0; }
	}
	
	public void SetHealth (float health)
	{
		_health = health;
		_maxHealth = health;
	}
	
	public void SetHealth (float health, float maxHealth)
	{
		_maxHealth = maxHealth;
		// Health is capped at the new maximum; for example, SetHealth(150, 100) gives 100.
		_health = Mathf.Min(health, _maxHealth);
	}
	
	[SerializeField]
	private float _regenerationRate;
	
	public float regenerationRate {
		get { return _regenerationRate; }
		set { _regenerationRate = value; }
	}

	[SerializeField]
	private AutoRegenerate _autoRegenerate = new AutoRegenerate();
	
	public AutoRegenerate autoRegenerate {
		get { return _autoRegenerate; }
	}
	
	private float _regenerateTarget;
	private float _lastDamageTime;
	
	private InternalStates _currentState;
	
	// Hooks up weak points
	void Awake ()
	{
		WeakPoint[] weakPoints = GetComponentsInChildren<WeakPoint>();
		
		if (weakPoints != null && weakPoints.Length > 0) {
			foreach (WeakPoint weakPoint in weakPoints) {
				weakPoint.OnHit += OnWeakPoint_Hit;
			}
		}
	}
	
	void OnDestroy ()
	{
		WeakPoint[] weakPoints = GetComponentsInChildren<WeakPoint>();

		if (weakPoints != null && weakPoints.Length > 0) {
			foreach (WeakPoint weakPoint in weakPoints) {
				weakPoint.OnHit -= OnWeakPoint_Hit;
			}
		}
	}
	
	public event HealthHandler OnDamage;
	public event HealthHandler OnDeath;
		
	public bool isHealed {
		get { return _health == _maxHealth; }
	}

	public void Heal(int amount)
	{
		_health += amount;
		if (_health > _maxHealth)
			_health = _maxHealth;
	}
	
	public void Regenerate (float healthTarget, float speed)
	{
		// The target is clamped between current health and the maximum. For example, with health
		// 40, max 100 and target 30, the target becomes 40 and the method returns.
		_regenerateTarget = Mathf.Clamp(healthTarget, _health, _maxHealth);
		
		if (_health == _regenerateTarget || _health == _maxHealth)
			return;
		
		// A speed of zero heals to the target at once instead of entering the per-frame state.
		if (speed == 0) {
			_health = _regenerateTarget;
			return;
		}	
		
		// The per-frame step is at least 1 point.
		_regenerationRate = Mathf.Max(1, speed);
		_currentState = InternalStates.Regenerate;
	}
	
	public void RegenerateAll (int speed)
	{
		if (speed == 0f) {
			_health = _maxHealth;
			return;
		}
		
		_regenerationRate = speed;
		_currentState = InternalStates.RegenerateAll;
	}
	
	public void DealDamage (float amount)
	{
		DealDamage(amount, null);
	}
	
	public void DealDamage (float amount, GameObject origin)
	{
		// no sense to deal damage if we're already dead
		if (_health <= 0f)
			return;
		
		var info = new DamageInfo(origin, amount);
		
		// Infinite health reports damage but never lowers health or updates the last damage time.
		if (_infinite) {
			if (OnDamage != null)
				OnDamage(this, info);
			return;
		}
		
		
		_health -= amount;

		// Health is floored at zero, and only OnDeath fires, not OnDamage.
		if (_health <= 0) {
			_health = 0f;
			
			if (OnDeath != null)
				OnDeath(this, info);
		} else {
			
			if (OnDamage != null)
				OnDamage(this, info);
		}
		
		_lastDamageTime = Time.time;
	}
	
	public void Kill()
	{
		Kill(null);
	}
	
	public void Kill(GameObject origin)
	{
		float amount = _health;
		
		// Kill raises OnDeath even when health is infinite or already zero, reporting the
		// remaining health as the amount.
		_health = 0f;
		
		if (OnDeath != null)
			OnDeath(this, new DamageInfo(origin, amount));
	}
	
	void Update ()
	{
		if (_currentState == InternalStates.None) {
			// Auto-regeneration runs only when no explicit regeneration is active, and not at full
			// or zero health.
			if (_autoRegenerate.enabled && _health != _maxHealth && _health != 0 && Time.time >= _lastDamageTime + _autoRegenerate.timer) {
				_autoRegenerate.regenTimer += Time.deltaTime;
			
				if (_autoRegenerate.regenTimer >= 1f) {
					// Adds whole elapsed seconds times the per-second amount, rounded up. For
					// example, regenTimer 1.3 with amountPerSecond 1.5 adds 2 and leaves 0.3.
					_health += Mathf.CeilToInt(_autoRegenerate.amountPerSecond * Mathf.Floor(_autoRegenerate.regenTimer));
					_autoRegenerate.regenTimer %= 1f;
					_health = Mathf.Min(_health, _maxHealth);
				}
			}
			return;
		}
		
		var regenSpeed = _regenerationRate;
		
		switch (_currentState) {
			case InternalStates.Regenerate :
				// The rate is added once per frame and is not scaled by frame time.
				_health += regenSpeed;

				if (_health >= _regenerateTarget) {
					_currentState = InternalStates.None;
					_health = _regenerateTarget;
				}
			
				break;
			
			case InternalStates.RegenerateAll :
				_health += regenSpeed;

				if (_health >= _maxHealth) {
					_currentState = InternalStates.None;
					_health = _maxHealth;
				}
			
				break;
		}
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (!_recieveProjectileDamage)
			return;
		
		Debug.Log("Hitting!");
		
		var projectile = other.GetComponent<Projectile>();
		if (projectile)
			DealDamage(projectile.dealDamage, other.gameObject);
	}
	
	void OnCollisionEnter (Collision collision)
	{
		if (!_recieveProjectileDamage)
			return;
			
		Debug.Log("Hitting Health1");
		
		var contact = collision.contacts;
		
		// Each contact point with a Projectile deals its damage, so one collision can deal damage
		// more than once.
		foreach (var cp in contact)
		{
			var projectile = cp.otherCollider.GetComponent<Projectile>();
			if (projectile) {
				DealDamage(projectile.dealDamage, projectile.gameObject);
			}
		}
	}
	
	public void OnWeakPoint_Hit (WeakPoint weakPoint, int damage)
	{
		// Weak point damage carries no origin.
		DealDamage(damage);
	}

}
