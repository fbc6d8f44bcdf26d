/*
 * Turns this object every frame to face the current camera. With a BillboardShare assigned, it
 * copies the shared rotation; otherwise it looks along the normalized direction to the camera,
 * keeping the camera's up. Unless _alwaysUpdate is set, it turns itself off while not visible.
 */
using UnityEngine;

public class BillboardTransform : MonoBehaviour 
{
	[SerializeField] private BillboardShare _Shared;
	[SerializeField] private bool _invert;
	[SerializeField] private bool _alwaysUpdate;

	private Transform _transform;
	
	private void Awake()
	{
		_transform = transform;
	}

	private void OnBecameVisible()
	{
		if(_alwaysUpdate)
		{ return; }
		enabled = true;
	}

	private void OnBecameInvisible()
	{
		if(_alwaysUpdate)
		{ return; }
		enabled = false;
	}

	// Update is called once per frame
	void Update() 
	{
		if (Camera.current == null)
		{
			return;
		}

		if(_Shared)
		{
			_transform.rotation = _Shared.BillboardRotation;
		}
		else
		{
			Transform cameraTransform = Camera.current.transform;
			Vector3 dif = Vector3.Normalize(cameraTransform.position - _transform.position);
			// With _invert the object faces away from the camera.
			if(_invert)
			{ dif = -dif; }
			_transform.rotation = Quaternion.LookRotation(dif, cameraTransform.up);
		}
	}
}
