using System;
using UnityEngine;

/// <summary>
/// The house's breaker box with its red, green and blue wires; it raises the event of the colour
/// that is cut (the house: red sets off the alarm, green cuts the power, blue disarms the alarm).
/// </summary>
public class BreakerBox : MonoBehaviour
{
	[SerializeField]
	private BreakerWire _redWire;
	[SerializeField]
	private BreakerWire _greenWire;
	[SerializeField]
	private BreakerWire _blueWire;

	public event EventHandler OnDisconnectRed;
	public event EventHandler OnDisconnectGreen;
	public event EventHandler OnDisconnectBlue;

	private void Awake()
	{
		if(_redWire)
			_redWire.OnDisconnect += (sender, e) => Raise(OnDisconnectRed);
		if(_greenWire)
			_greenWire.OnDisconnect += (sender, e) => Raise(OnDisconnectGreen);
		if(_blueWire)
			_blueWire.OnDisconnect += (sender, e) => Raise(OnDisconnectBlue);
	}

	private void Raise(EventHandler handler)
	{
		if(handler != null)
			handler(this, EventArgs.Empty);
	}
}
