using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class FPSClientInput : MonoBehaviour
{
	public NetworkPlayer owner
	{
		get
		{
			return _owner;
		}
	}
	[RPC]
	public void SetOwner(NetworkPlayer player, NetworkMessageInfo info)
	{
		// On the server only its own call (FPSServerManager.RequestSpawn) sets an owner; one
		// that a client sends is ignored, so no client can take another player's character.
		if (Network.isServer && info.sender != Network.player)
		{
			return;
		}
		Debug.Log("Setting Owner!");
		
		_owner = player;
		
		// Only the owner's instance keeps its camera, listener and GUI layer; on other instances
		// they are turned off so only one view renders locally.
		if (player == Network.player) // our own instance
		{
			enabled = true;
		}
		else // someone else's instance
		{
			if (GetComponentInChildren<Camera>())
			{
				GetComponentInChildren<Camera>().enabled = false;
			}
			
			if (GetComponentInChildren<AudioListener>())
			{
				GetComponentInChildren<AudioListener>().enabled = false;
			}
			
			if (GetComponentInChildren<GUILayer>())
			{
				GetComponentInChildren<GUILayer>().enabled = false;
			}
		}
	}
	
	private void Awake()
	{
		_networkView = networkView;
		
		// Disabled on clients; SetOwner re-enables it for the local player's own instance.
		if (Network.isClient)
		{
			// clients don't need to keep track of us!
			enabled = false;
		}
		else if (Network.isServer)
		{
			// servers need to process input from clients
			_controller = GetComponent<FPSController>();
		}
	}
	private void ApplyLook()
	{	
		if (Network.player != _owner)
		{
			// not our instance, ignore input
			return;
		}
		
		float moveX = Input.GetAxis("Mouse X") * _lookSensitivity.x;
		float moveY = -Input.GetAxis("Mouse Y") * _lookSensitivity.y;
		
		if (_invertX)
		{
			moveX = -moveX;
		}
		
		if (_invertY)
		{
			moveY = -moveY;
		}
		
		if (_controller)
		{
			_controller.Turn(moveX);
			_controller.Pitch(moveY);
		}
		// if were a client, report our input to the server
		else if (_networkView)
		{
			// Look is sent only when it changes, so the server keeps applying the last value it
			// received.
			if ((_lastLookX != moveX) || (_lastLookY != moveY))
			{
				_networkView.RPC("UpdateClientLook", RPCMode.Server, new object[] { moveX, moveY });
			}
		}
		
		_lastLookX = moveX;
		_lastLookY = moveY;
	}
	private void ApplyMovement()
	{
		if (Network.player != _owner)
		{
			// not our instance, ignore input
			return;
		}
		
		float moveH = Input.GetAxis("Horizontal");
		float moveV = Input.GetAxis("Vertical");
		bool jump = Input.GetButton("Jump");
		
		if (_controller)
		{
			_controller.Move(moveV, moveH);
			_controller.inputJump = jump;
		}
		// if were a client, report our input to the server
		else if (_lastMoveV != moveV || _lastMoveH != moveH || _lastJump != jump)
		{
			_networkView.RPC("UpdateClientMotion", RPCMode.Server, new object[] { moveH, moveV, jump  });
		}
		
		_lastMoveH = moveH;
		_lastMoveV = moveV;
		_lastJump = jump;
	}
	private void Update()
	{
		// only process client input on the server
		if (Network.isServer && !_controller)
		{
			return;
		}

		ApplyLook();
		ApplyMovement();
	}
	
	[SerializeField] private bool _invertX;
	[SerializeField] private bool _invertY;
	
	[SerializeField] private Vector2 _lookSensitivity = Vector2.one;
	
	private NetworkPlayer _owner;
	private NetworkView _networkView;
	private FPSController _controller;
	
	private float _lastMoveH;
	private float _lastMoveV;
	private bool _lastJump;
	
	private float _lastLookX;
	private float _lastLookY;
}
