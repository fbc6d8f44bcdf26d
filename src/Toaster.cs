/*
 * Pops two bread slices from a toaster. DoPop lowers the lever and starts one Eject coroutine per
 * eject point. Each coroutine gets a speed of _ejectSpeed plus a random extra of up to
 * _ejectSpeedVariant. Eject spawns a sleeping slice at its point, waits one second, plays the pop
 * and launches the slice upward with a random spin. Only the first point's coroutine raises the
 * lever again, which undoes the single drop in DoPop.
 */
using System.Collections;

using UnityEngine;

public class Toaster : MonoBehaviour
{
	[SerializeField]
	private GameObject _breadSlicePrefab;
	
	[SerializeField]
	private Transform _ejectPoint1, _ejectPoint2;
	
	[SerializeField]
	private Transform _leverTransform;
	
	[SerializeField]
	private AudioSource _toasterPopSound;
	
	[SerializeField]
	private float _ejectSpeed = 1.0f;
	
	[SerializeField]
	private float _ejectSpeedVariant = 1.0f;
	
	[SerializeField]
	private float _leverMoveAmount = 0.1f;
	
	private IEnumerator Eject(Transform ejectPoint, float speed)
	{
		GameObject slice = Instantiate(_breadSlicePrefab, ejectPoint.position, ejectPoint.rotation) as GameObject;
		Rigidbody body = slice.GetComponent<Rigidbody>();
		
		body.position = ejectPoint.position;
		body.rotation = ejectPoint.rotation;
		// The slice is put to sleep so it rests during the wait, and the later AddForce wakes it.
		body.Sleep();
		
		Vector3 direction = body.transform.up;

		yield return new WaitForSeconds(1.0f);
		
		if(_toasterPopSound)
		{
			_toasterPopSound.Play();
		}
		
		if(_leverTransform && ejectPoint == _ejectPoint1)
		{
			// The lever comes back up once for the two slices.
			_leverTransform.localPosition += new Vector3(0.0f, _leverMoveAmount, 0.0f);
		}
		
		body.AddForce(body.transform.up * speed, ForceMode.VelocityChange);
		// The torque is speed times a random factor in [-1, 1], so the spin's direction and size
		// differ per slice.
		body.AddTorque(body.transform.right * speed * Random.Range(-1.0f, 1.0f), ForceMode.VelocityChange);
		
		yield return null;
	}
	
	[ContextMenu("Eject")]
	public void DoPop()
	{
		// The lever goes down while the slices toast.
		if(_leverTransform)
		{
			_leverTransform.localPosition -= new Vector3(0.0f, _leverMoveAmount, 0.0f);
		}
		// With the defaults 1 and 1, each slice gets a velocity change between 1 and 2.
		StartCoroutine(Eject(_ejectPoint1, _ejectSpeed + Random.Range(0.0f, _ejectSpeedVariant)));
		StartCoroutine(Eject(_ejectPoint2, _ejectSpeed + Random.Range(0.0f, _ejectSpeedVariant)));
	}
}
