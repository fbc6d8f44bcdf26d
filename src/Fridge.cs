/*
 * Tracks teddy bears whose rigidbodies are inside this object's trigger and, whenever the
 * serialized door raises OnClosed, calls DoPolarBear on each tracked teddy whose isPolarBear is
 * false. Only the trigger callbacks fill and empty the list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The Fridge for the kitchen
/// </summary>
public class Fridge : MonoBehaviour
{
	[SerializeField] private Door _door;
	private List<TeddyBear> _teddyBears = new List<TeddyBear>();

	//------------------------------------------------
	private void Awake()
	{
		_door.OnClosed += this.Door_OnClosed;
	}

	private void Door_OnClosed(BaseDoor door)
	{
		if (_teddyBears.Count > 0)
		{
			foreach (TeddyBear teddy in _teddyBears)
			{
				// The isPolarBear check stops a teddy that is already converted from being
				// converted again when the door closes a second time.
				if (!teddy.isPolarBear)
				{
					teddy.DoPolarBear();
				}
			}
		}
	}

	//------------------------------------------------------------------
	//	Triggers
	//------------------------------------------------------------------
	private void OnTriggerEnter(Collider other)
	{
		Debug.Log("Other: " + other.name);
		Rigidbody body = other.attachedRigidbody;
		if (!body)
		{
			return;
		}
		Debug.Log("Other Body: " + body.name);
		if (body.CompareTag("TeddyBear"))
		{
			TeddyBear teddy = body.GetComponent<TeddyBear>();
			Debug.Log("Enter Teddy!");
			// Each entering collider of a tagged body adds one entry, so a body with two colliders
			// is listed twice, and each exit removes one entry.
			_teddyBears.Add(teddy);

		}
	}

	private void OnTriggerExit(Collider other)
	{
		Rigidbody body = other.attachedRigidbody;
		if (!body)
		{
			return;
		}

		if (body.CompareTag("TeddyBear"))
		{
			TeddyBear teddy = body.GetComponent<TeddyBear>();
			if (_teddyBears.Contains(teddy))
			{
				_teddyBears.Remove(teddy);
			}
		}
	}
} //-- class Fridge --
