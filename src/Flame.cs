/*
 * Flies a sphere-shaped flame along its forward axis each physics step and sphere-casts over each
 * long step, passing damage to Health and WeakPoint components and igniting Flammable ones without
 * stopping, until it exceeds its range and is destroyed. The cast method chooses between the first
 * hit and every hit along the step.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Projectiles/Flame")]
[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class Flame : Projectile
{
	public enum CastMethod
	{
		SphereCast,
		SphereCastAll
	}
	
	public float speed
	{
		get
		{
			return _speed;
		}
		set
		{
			_speed = value;
		}
	}
	public float maxDistance
	{
		get
		{
			return _maxDistance;
		}
		set
		{
			_maxDistance = value;
		}
	}
	private void Awake()
	{
		_rigidBody = rigidbody;
		_transform = transform;
		
		Collider collider = this.collider;
		
		_minimumExtent = Mathf.Min(Mathf.Min(collider.bounds.extents.x, this.collider.bounds.extents.y), this.collider.bounds.extents.z);
		_partialExtent = _minimumExtent * (1.0f - _impactSkinWidth);
		_sqrMinumumExtent = _minimumExtent * _minimumExtent;
		// The cast uses the collider's local radius, while the extents come from world-space
		// bounds.
		_radius = (this.collider as SphereCollider).radius;
	}
	private void Start()
	{
		_startPosition = _previousPosition = _rigidBody.position;
	}
	private void Hit(ref RaycastHit hit)
	{
		// Inside FixedUpdate Time.deltaTime returns the fixed step, so damage acts as a rate: 10
		// per second at a 0.02 s step gives 0.2 per hit.
		float damage = dealDamage * Time.deltaTime;
		
		Health health = hit.collider.GetComponent<Health>();
		if (health && health.recieveProjectileDamage)
		{
			health.DealDamage(damage);
		}
		
		WeakPoint weakpoint = hit.collider.GetComponent<WeakPoint>();
		if (weakpoint)
		{
			weakpoint.Hit(damage);
		}
		
		Flammable flammable = hit.collider.GetComponent<Flammable>();
		if (flammable)
		{
			flammable.Ignite();
		}
	}
	private void FixedUpdate()
	{
		if (Vector3.Distance(_startPosition, _rigidBody.position) >= _maxDistance)
		{
			Destroy(gameObject);
			return;
		}
		
		Vector3 move = _transform.forward * _speed * Time.fixedDeltaTime;
		_rigidBody.position += move;
		
		Vector3 movementThisStep = _rigidBody.position - _previousPosition;
		float movementSqrMagnitude = movementThisStep.sqrMagnitude;
		
		// Steps no longer than the smallest extent cast nothing; e.g. with extent 0.5, the default
		// speed of 3 at 0.02 s moves 0.06 and is not swept.
		if (movementSqrMagnitude > _sqrMinumumExtent)
		{
			float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
			
			if (_castMethod == CastMethod.SphereCastAll)
			{
				// Every collider along the step receives Hit, so one step can damage several
				// targets.
				RaycastHit[] hitInfos = Physics.SphereCastAll(_previousPosition, _radius, movementThisStep, movementMagnitude, layerMask.value);
				for (int i = 0; i < hitInfos.Length; ++i)
				{
					Hit(ref hitInfos[i]);
				}
			}
			else
			{
				RaycastHit hitInfo;
				if (Physics.SphereCast(_previousPosition, _radius, movementThisStep, out hitInfo, movementMagnitude, layerMask.value))
				{
					Hit(ref hitInfo);
				}
			}
		}
		
		_previousPosition = _rigidBody.position;
	}
	private void OnDrawGizmos()
	{
		Vector3 pos = transform.position;
		
		Color color = Gizmos.color;
		// Draws the collider radius as a translucent orange wire sphere, restoring the previous
		// gizmo colour afterwards.
		Gizmos.color = new Color(1.0f, 0.5f, 0.0f, 0.5f);
		Gizmos.DrawWireSphere(pos, (collider as SphereCollider).radius);
		Gizmos.color = color;
	}
	
	[SerializeField] float _speed = 3.0f;
	[SerializeField] float _impactSkinWidth = 0.1f;
	[SerializeField] float _maxDistance = 200.0f;
	[SerializeField] CastMethod _castMethod;
	
	float _sqrMinumumExtent;
	float _minimumExtent;
	float _partialExtent;
	float _radius;
	
	Vector3 _startPosition;
	Vector3 _previousPosition;
	
	Transform _transform;
	Rigidbody _rigidBody;
}
