using System;
using UnityEngine;

/// <summary>
/// One wire of the breaker box, on a collider tagged BreakerWire. It is cut once and stays cut;
/// its box tells the house which colour went.
/// </summary>
public class BreakerWire : MonoBehaviour
{
	private bool _isDisconnected = false;

	public event EventHandler OnDisconnect;

	public bool isDisconnected
	{
		get { return _isDisconnected; }
	}

	public void Disconnect()
	{
		if(_isDisconnected)
			return;
		_isDisconnected = true;
		if(OnDisconnect != null)
			OnDisconnect(this, EventArgs.Empty);
	}
}
