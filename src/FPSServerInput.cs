/*
 * Applies each remote player's latest look, motion and jump input to the character on the server
 * every frame, taking those values only from RPCs sent by the character's owner.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class FPSServerInput : MonoBehaviour
{
	private void Start()
	{
		if (Network.isServer)
		{
			_controller = GetComponent<FPSController>();
		}
	}
	private void Update()
	{
		// client side - nothing to do
		if (Network.isClient)
		{
			return;
		}
		
		// Stored look values are reapplied every frame until the next RPC replaces them.
		_controller.Turn(_lookX);
		_controller.Pitch(_lookY);
		_controller.Move(_verticalMotion, _horizontalMotion);
		_controller.inputJump = _jumping;
	}
	
	[RPC]
	public void UpdateClientLook(float x, float y, NetworkMessageInfo info)
	{
		if (!FromOwner(info))
		{
			return;
		}
		_lookX = FiniteOrZero(x);
		_lookY = FiniteOrZero(y);
	}
	
	[RPC]
	public void UpdateClientMotion(float h, float v, bool jump, NetworkMessageInfo info)
	{
		if (!FromOwner(info))
		{
			return;
		}
		_horizontalMotion = ClampAxis(h);
		_verticalMotion = ClampAxis(v);
		_jumping = jump;
	}
	
	// Only the player who owns this character may steer it.
	private bool FromOwner(NetworkMessageInfo info)
	{
		// The owner is read from the FPSClientInput on the same object.
		return info.sender == GetComponent<FPSClientInput>().owner;
	}
	
	private static float FiniteOrZero(float value)
	{
		if (float.IsNaN(value) || float.IsInfinity(value))
		{
			return 0.0f;
		}
		return value;
	}
	
	// movement axes come from Input.GetAxis, which stays within [-1, 1]
	private static float ClampAxis(float value)
	{
		// E.g. 3.0 becomes 1.0 and NaN becomes 0.
		return Mathf.Clamp(FiniteOrZero(value), -1.0f, 1.0f);
	}
	
	private FPSController _controller;
	
	private float _lookX;
	private float _lookY;
	
	private float _horizontalMotion;
	private float _verticalMotion;
	private bool _jumping;
}
