/*
 * Launches a rigidbody on a ballistic arc toward a point, computing its initial velocity from the
 * launch angle, the horizontal distance, the height difference and gravity, and resolves the first
 * collision as an impact with effects, an optional push and a sound before destroying itself.
 */
using UnityEngine;

[AddComponentMenu("Combat Kit/Projectiles/Volley")]
[RequireComponent(typeof(Rigidbody))]
public class Volley : Projectile
{
	public Vector3 GetBallisticVelocity(Vector3 target, Vector3 origin, float angle)
	{
		// Works on the flattened offset: direction is rebuilt to rise at the launch angle, and the
		// height difference is folded into the range through deltaY / tan(angle).
		Vector3 direction = target - origin;
		
		float deltaY = direction.y;
		direction.y = 0.0f;
		
		float deltaXZ = direction.magnitude;
		
		float angleRadians = angle * Mathf.Deg2Rad;
		
		direction.y = deltaXZ * Mathf.Tan(angleRadians);
		deltaXZ += deltaY / Mathf.Tan(angleRadians);
		
		// Range equation v = sqrt(R g / sin 2θ); e.g. a level target 20 m away at 45 degrees with
		// g 9.81 gives sqrt(196.2), about 14.0 m/s.
		float velocity = Mathf.Sqrt(deltaXZ * Physics.gravity.magnitude / Mathf.Sin(2.0f * angleRadians));
		
		return velocity * direction.normalized;
	}
	
	private void Awake()
	{
		_rigidbody = rigidbody;
		_transform = transform;
	}
	private void Start()
	{
	}
	public void Fire(float distance, Transform fireTransform)
	{
		// calculate target position
		Vector3 projectedForward = fireTransform.forward;
		projectedForward.y = 0.0f;
		// The flattened forward is not renormalised, so a 30 degree upward aim with distance 20
		// places the target about 17.3 ahead.
		Vector3 target = projectedForward * distance + fireTransform.position;
		
		// The elevation of fireTransform, at least 5 degrees as below, so a level aim still arcs.
		float angle = Mathf.Max(5.0f, Vector3.Angle(projectedForward, fireTransform.forward));
		_rigidbody.velocity = GetBallisticVelocity(target, _transform.position, angle);
	}
	public void Fire(Transform fireTransform, Transform target)
	{	
		Vector3 projectedForward = fireTransform.forward;
		projectedForward.y = 0.0f;
		
		float angle = Mathf.Max(5.0f, Vector3.Angle(projectedForward, fireTransform.forward));
		_rigidbody.velocity = GetBallisticVelocity(target.position, _transform.position, angle);
	}
	public void Fire(Vector3 position, Vector3 target)
	{	
		float angle = Mathf.Max(5.0f, _angle);
		// This overload arcs from the given position rather than the body's current one, at the
		// serialized angle, which defaults to 10 degrees.
		_rigidbody.velocity = GetBallisticVelocity(target, position, angle);
	}
	private void HitObject(Vector3 point, Vector3 normal, Collider other)
	{
		ProjectileSurface surface = other.GetComponent<ProjectileSurface>();
		AudioClip clip = surface && surface.impactSound ? surface.impactSound : _impactSound;
		GameObject prefab = surface && surface.impactParticles ? surface.impactParticles : _genericParticlePrefab;
		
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
			
			// A kinematic body takes no force, but the hit still sounds and ends the projectile.
			if (!otherRigidBody.isKinematic)
			{
				otherRigidBody.AddForceAtPosition(-normal * _speed, point);
			}
		}
		
		if (clip)
		{
			// Unlike Bullet, the clip plays at the contact point at the set impact volume.
			AudioPlayer.PlayAtPoint(clip, point, _impactVolume);
		}
		
		Destroy(gameObject);
	}
	private void OnCollisionEnter(Collision collision)
	{
		ContactPoint contact = collision.contacts[0];
		HitObject(contact.point, contact.normal, contact.otherCollider);
	}
	
	#region Internal Members
	[SerializeField] private float _angle = 10.0f;
	[SerializeField] private float _speed = 10.0f;
	[SerializeField] private float _impactVolume = 0.5f;
	[SerializeField] private AudioClip _impactSound;
	[SerializeField] private bool _impartForce;
	[SerializeField] private GameObject _genericParticlePrefab;
	
	private Transform _transform;
	private Rigidbody _rigidbody;
	private Vector3 _targetPosition;
	#endregion
}
