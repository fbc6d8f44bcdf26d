/*
 * Orbits the camera around _center, turning the fixed offset by _turnSpeed degrees per second
 * about world up. It re-aims at the center every frame, and Start places it at the unrotated
 * offset.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraTurntable : MonoBehaviour 
{
	public Vector3 _center = Vector3.zero;
	public Vector3 _offsetPosition = new Vector3(0, 10, 20);
	public float _turnSpeed = 1.0f;

	private Transform _transform;
	private float _currentTurn;
	private Vector3 _turnPosition;

	private void Start() 
	{
		_transform = transform;
		_turnPosition = _offsetPosition;
		_transform.position = _center + _offsetPosition;
		_transform.LookAt(_center, Vector3.up);
	}
	
	// Update is called once per frame
	private void Update () 
	{
		_currentTurn += _turnSpeed * Time.deltaTime;
		// Keeps the angle near 0 to 360 so it never grows without bound. A negative speed turns
		// the other way.
		if(_currentTurn > 360.0f)
		{ _currentTurn -= 360.0f; }
		else if(_currentTurn < 0.0f)
		{ _currentTurn += 360.0f; }

		Matrix4x4 rotation = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(_currentTurn, Vector3.up), Vector3.one);
		_turnPosition = rotation.MultiplyVector(_offsetPosition);
		_transform.position = _center + _turnPosition;
		_transform.LookAt(_center, Vector3.up);
	}
}
