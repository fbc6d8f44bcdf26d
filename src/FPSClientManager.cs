/*
 * When this peer connects as a client, it asks the server by RPC to spawn a character it owns.
 */
using UnityEngine;

[RequireComponent(typeof(NetworkView))]
public class FPSClientManager : MonoBehaviour
{
	private void OnConnectedToServer()
	{
		if (Network.isClient)
		{
			Debug.Log("Client requesting respawn!");
			
			networkView.RPC("RequestSpawn", RPCMode.Server, new object[] { Network.player });
		}
	}
}
