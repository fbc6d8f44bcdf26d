/*
 * Launches a physics-driven grenade that explodes on contact, after a timer, or either, depending
 * on the detonation method. An explosion spawns a timed effect, plays a sound and damages Health
 * components of colliders in range whose layer is in the detonator mask, then destroys the
 * grenade.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Projectiles/Grenade")]
[RequireComponent(typeof(SphereCollider)), RequireComponent(typeof(Rigidbody))]
public class Grenade : Projectile
{
	public enum DetonationMethod
	{
		Contact,
		Timed,
		Both
	}
	
	[SerializeField] private float _speed = 100.0f;
	[SerializeField] private bool _impartForce = false;
	[SerializeField] private DetonationMethod _detonationMethod;
	[SerializeField] private float _damageRadius = 5.0f;
	[SerializeField] private float _detonationTimer = 5.0f;
	
	[SerializeField] private GameObject _explodePrefab;
	[SerializeField] private AudioSource _explodeSound;
	[SerializeField] private LayerMask _contactDetonators = new LayerMask();
	
	private Rigidbody _rigidbody;
	private float _birthTime;
	
	private void Awake()
	{
		_rigidbody = rigidbody;
	}
	
	private void Start()
	{
		Vector3 force = transform.forward * _speed;
		// VelocityChange sets the launch speed directly, ignoring the grenade's mass.
		_rigidbody.AddForce(force, ForceMode.VelocityChange);
		
		_birthTime = Time.time;
	}
	
	private void Update()
	{
		// Contact mode never times out; Timed and Both detonate once the timer elapses.
		if (_detonationMethod == DetonationMethod.Contact)
		{
			return;
		}
		
		if (Time.time - _birthTime >= _detonationTimer)
		{
			DoDetonate();
		}
	}
	
	private void DoDetonate()
	{
		Transform thisTransform = transform;
		
		if (_explodePrefab)
		{
			GameObject explodeInstance = Instantiate(_explodePrefab, thisTransform.position, thisTransform.rotation) as GameObject;
			ParticleSystem particleSystem = explodeInstance.particleSystem;
			
			if (particleSystem)
			{
				// The effect outlives its particle duration by 0.1 s, or lasts one second without
				// a ParticleSystem.
				Destroy(explodeInstance, particleSystem.duration + 0.1f);
			}
			else
			{
				Destroy(explodeInstance, 1.0f);
			}
		}
		
		if (_explodeSound)
		{
			AudioPlayer.PlayAtPoint(_explodeSound, _explodeSound.clip);
		}
		
		Collider[] hitColliders = Physics.OverlapSphere(thisTransform.position, _damageRadius);
		
		foreach (Collider hitCollider in hitColliders)
		{
			// Damage is filtered by layer: a collider on layer 8 passes when bit 256 is set in the
			// mask. An object with several colliders in range is damaged once per collider.
			if ((_contactDetonators.value & (1 << hitCollider.gameObject.layer)) > 0)
			{
				Health health = hitCollider.gameObject.GetComponent<Health>();
				if (health)
				{
					health.DealDamage(dealDamage, gameObject);
				}
			}
		}
		
		Destroy(gameObject);
	}
	
	private void HitObject(Vector3 point, Vector3 normal, Collider other)
	{
		ProjectileSurface surface = other.GetComponent<ProjectileSurface>();
		
		DoDetonate();
	}
	
	private void OnCollisionEnter(Collision collision)
	{
		// Contact and Both explode on any collision; the layer mask filters only who takes damage.
		if (_detonationMethod != DetonationMethod.Timed)
		{
			ContactPoint contact = collision.contacts[0];
			HitObject(contact.point, contact.normal, contact.otherCollider);
		}
	}

	private void OnDrawGizmos()
	{
		Color color = Gizmos.color;
		
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(transform.position, _damageRadius);
		
		Gizmos.color = color;
	}
}
