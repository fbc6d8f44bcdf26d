/*
 * Turns the box collider into a trigger and re-raises its trigger enter, stay and exit messages as
 * events. Each event carries this hit box and the other collider. Awake adds a kinematic,
 * gravity-free rigidbody if none exists. Enabling or disabling the component switches the collider
 * with it.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("DalviTra/Weapons/Hit Box")]
public class HitBox : MonoBehaviour
{
	private BoxCollider _collider;
	private Rigidbody _rigidbody;

	public event HitBoxHandler Entered;
	public event HitBoxHandler Stayed;
	public event HitBoxHandler Exited;

	public Vector3 center
	{
		get
		{
			// Before Awake has cached the collider, the getter falls back to GetComponent. The
			// setter has no such fallback.
			if(!_collider)
			{ return GetComponent<BoxCollider>().center; }
			return _collider.center;
		}
		set
		{ _collider.center = value; }
	}

	public Vector3 size
	{
		get
		{
			if(!_collider)
			{ return GetComponent<BoxCollider>().size; }
			return _collider.size;
		}
		set
		{ _collider.size = value; }
	}

	private void Awake()
	{
		_collider = collider as BoxCollider;
		_collider.isTrigger = true;

		_rigidbody = rigidbody;
		if(!_rigidbody)
		{
			_rigidbody = gameObject.AddComponent<Rigidbody>();
			_rigidbody.isKinematic = true;
			_rigidbody.useGravity = false;
		}
	}

	private void OnEnable()
	{
		_collider.enabled = true;
	}

	private void OnDisable()
	{
		_collider.enabled = false;
	}

	private void OnTriggerEnter(Collider other)
	{
		if(Entered != null)
		{ Entered(this, other); }
	}

	private void OnTriggerStay(Collider other)
	{
		if(Stayed != null)
		{ Stayed(this, other); }
	}

	private void OnTriggerExit(Collider other)
	{
		if(Exited != null)
		{ Exited(this, other); }
	}

	private void OnCollisionEnter(Collision hit)
	{
		if(Entered == null)
		{ return; }
		// A collision raises Entered once per contact point, so one hit can raise it several times
		// with the same collider.
		foreach(ContactPoint c in hit.contacts)
		{
			Entered(this, c.otherCollider);
		}
	}
}
