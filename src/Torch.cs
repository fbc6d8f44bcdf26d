/*
 * Turns a light and an optional sphere-collider beam on and off together with the component. When
 * _projectLight is set, each physics step moves the beam along the torch's forward ray so it sits
 * just before the first surface hit within the light's range.
 */
using UnityEngine;

public class Torch : MonoBehaviour
{
	[SerializeField]
	private SphereCollider _beamCollider;
	
	[SerializeField]
	private bool _projectLight;
	
	[SerializeField]
	private Light _light;
	
	[SerializeField]
	private LayerMask _layerMask;
	
	private Transform _transform;
	private Transform _beamTransform;
	
	public Vector3 position
	{
		get { return _transform.position; }
	}
	
	private void Awake()
	{
		if(!_light)
		{
			// Falls back to the Light on this object when none is assigned.
			_light = light;
		}
		_transform = transform;
		if(_beamCollider)
		{
			_beamTransform = _beamCollider.transform;
		}
	}
	
	private void OnEnable()
	{
		_light.enabled = true;
		if(_beamCollider)
		{
			_beamCollider.enabled = true;
		}
	}
	
	private void OnDisable()
	{
		_light.enabled = false;
		if(_beamCollider)
		{
			_beamCollider.enabled = false;
		}
	}
	
	private void FixedUpdate()
	{
		if(_projectLight)
		{
			if(_beamTransform)
			{
				Ray ray = new Ray(_transform.position, _transform.forward);
				Debug.DrawLine(ray.origin, ray.origin + ray.direction * _light.range, Color.yellow);
				RaycastHit hit;
				if(Physics.Raycast(ray, out hit, _light.range, _layerMask.value))
				{
					// For example, a hit at 6 with a radius of 0.5 puts the beam centre at 5.5 on
					// local Z, so the sphere's far edge meets the surface.
					_beamTransform.localPosition = new Vector3(0.0f, 0.0f, hit.distance - _beamCollider.radius);
				}
				else
				{
					// When nothing is hit, the beam goes back to the torch's origin.
					_beamTransform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
				}
			}
		}
	}
}
