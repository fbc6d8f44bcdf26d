/*
 * Flies a projectile along its forward axis at a fixed speed each physics step, ray-sweeping long
 * steps so it cannot pass through thin colliders, and turns the first trigger or collision contact
 * into an impact. Awake derives the sweep thresholds from the collider, Start records the launch
 * point, and HitObject spawns effects, pushes the struck body, plays a sound and destroys the
 * bullet.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Projectiles/Bullet")]
[RequireComponent(typeof(Rigidbody))]
public class Bullet : Projectile
{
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
		_audio = audio;
		
		if (!_audio)
		{
			_audio = gameObject.AddComponent<AudioSource>();
			_audio.playOnAwake = false;
		}
		
		Collider collider = this.collider;
		_minimumExtent = Mathf.Min(Mathf.Min(collider.bounds.extents.x, this.collider.bounds.extents.y), this.collider.bounds.extents.z);
		// E.g. extents (0.1, 0.2, 0.3) with skin 0.1 give minimum extent 0.1, partial extent 0.09
		// and squared threshold 0.01.
		_partialExtent = _minimumExtent * (1.0f - _impactSkinWidth);
		_sqrMinumumExtent = _minimumExtent * _minimumExtent;
	}
	private void Start()
	{
		_startPosition = _previousPosition = _rigidBody.position;
	}
	private void FixedUpdate()
	{
		// Range is checked before moving, so the final step may carry the bullet up to one step
		// past maxDistance.
		if (Vector3.Distance(_startPosition, _rigidBody.position) >= _maxDistance)
		{
			Destroy(gameObject);
			return;
		}
		
		Vector3 move = _transform.forward * _speed * Time.fixedDeltaTime;
		_rigidBody.position += move;
		
		Vector3 movementThisStep = _rigidBody.position - _previousPosition;
		float movementSqrMagnitude = movementThisStep.sqrMagnitude;
		
		// Only a step longer than the smallest extent can skip a collider; e.g. speed 50 at a 0.02
		// s step moves 1.0, and since 1.0 squared exceeds 0.01, a ray of length 1.0 is cast.
		if (movementSqrMagnitude > _sqrMinumumExtent)
		{
			float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);
			RaycastHit hitInfo;
			
			if (Physics.Raycast(_previousPosition, movementThisStep, out hitInfo, movementMagnitude, layerMask.value))
			{
				// Sets the bullet back so it overlaps the hit surface by the skin width, which
				// lets the engine report the contact.
				_rigidBody.position = hitInfo.point - (movementThisStep / movementMagnitude) * _partialExtent;
			}
		}
		
		_previousPosition = _rigidBody.position;
	}
	private void HitObject(Vector3 point, Vector3 normal, Collider other)
	{
		ProjectileSurface surface = other.GetComponent<ProjectileSurface>();
		AudioClip clip = surface && surface.impactSound ? surface.impactSound : _impactSound;
		GameObject prefab = surface && surface.impactParticles ? surface.impactParticles : _genericParticles;
		
		if (prefab)
		{
			GameObject particles = Instantiate(prefab, point, Quaternion.LookRotation(normal)) as GameObject;
			particles.SetActive(true);
			
			ParticleSystem particleSystem = particles.GetComponent<ParticleSystem>();
			if (particleSystem)
			{
				particleSystem.enableEmission = true;
			}
			
			Destroy(particles, particleSystem ? particleSystem.duration : 1.0f);
		}
		
		if (_impartForce && other && other.rigidbody)
		{
			Rigidbody otherRigidBody = other.rigidbody;
			
			// A kinematic body takes no force, but the hit still sounds and ends the bullet.
			if (!otherRigidBody.isKinematic)
			{
				// The push uses the bullet's speed as its force magnitude, applied against the
				// surface normal at the contact point.
				otherRigidBody.AddForceAtPosition(-normal * _speed, point);
			}
		}
		
		if (clip && _audio)
		{
			AudioPlayer.PlayAtPoint(_audio, clip);
		}
		
		Destroy(gameObject);
	}
	private void OnTriggerEnter(Collider other)
	{
		// When the previous and current positions coincide, as they do right after FixedUpdate,
		// the ray falls back to 1% of the path from the launch point, e.g. 0.4 units after 40
		// travelled.
		Vector3 dir = _rigidBody.position - _previousPosition;
		if (dir == Vector3.zero)
		{
			dir = (_rigidBody.position - _startPosition) * 0.01f;
		}
		
		RaycastHit hit;
		if (Physics.Raycast(_previousPosition, dir, out hit, dir.magnitude, layerMask.value))
		{
			HitObject(hit.point, hit.normal, other);
		}
		else
		{
			// With no ray hit, the impact is placed at the midpoint of the last step with a normal
			// facing back along the motion.
			Vector3 normal = -Vector3.Normalize(dir);
			
			HitObject(Vector3.Lerp(_rigidBody.position, _previousPosition, 0.5f), normal, other);
		}
	}
	private void OnCollisionEnter(Collision collision)
	{
		ContactPoint contact = collision.contacts[0];
		HitObject(contact.point, contact.normal, contact.otherCollider);
	}
	
	[SerializeField] private float _speed;
	[SerializeField] private float _impactSkinWidth = 0.1f;
	[SerializeField] private float _maxDistance = 200.0f;
	[SerializeField] private GameObject _genericParticles;
	[SerializeField] private bool _impartForce;
	[SerializeField] private AudioClip _impactSound;
	
	private float _sqrMinumumExtent;
	private float _minimumExtent;
	private float _partialExtent;
	
	private Transform _transform;
	private Rigidbody _rigidBody;
	private AudioSource _audio;
	private Vector3 _startPosition;
	private Vector3 _previousPosition;
}
