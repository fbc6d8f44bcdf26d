/*
 * Re-raises the sphere collider's trigger enter, stay and exit messages as events carrying this
 * hit sphere and the other collider. It switches the collider on and off with the component. The
 * id is only stored and returned.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class HitSphere : MonoBehaviour
{
	private int _id;
	private SphereCollider _collider;

	public event HitSphereHandler Entered;
	public event HitSphereHandler Stayed;
	public event HitSphereHandler Exited;

	public int id
	{
		get { return _id; }
		set { _id = value; }
	}

	public float radius
	{
		// radius and center read the collider cached in Awake, so they need Awake to have run.
		get { return _collider.radius; }
	}

	public Vector3 center
	{
		get { return _collider.center; }
	}

	private void Awake()
	{
		_collider = collider as SphereCollider;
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
}
