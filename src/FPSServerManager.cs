/*
 * Spawns a networked player prefab for each connecting client and destroys it when that client
 * disconnects. Spawn queues a NetworkPlayer and turns on request processing. RequestSpawn runs
 * only on the server: it instantiates the prefab at the spawn point, records its FPSClientInput,
 * broadcasts SetOwner and removes the player from the queue. OnPlayerDisconnected finds the
 * tracked input owned by that player, clears its buffered RPCs and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(NetworkView))]
public class FPSServerManager : MonoBehaviour {
	#region Variables
	[SerializeField]
	private GameObject _playerPrefab;
	
	[SerializeField]
	private Transform _spawnPoint;
	
	private bool _processSpawnRequests;
	
	[SerializeField]
	private bool _isDedicatedServer = true;
	
	private List<FPSClientInput> _playerTracker = new List<FPSClientInput>();
	
	private List<NetworkPlayer> _scheduledSpawns = new List<NetworkPlayer>();
	#endregion
	
	#region Methods
	public void Spawn (NetworkPlayer player) {
		Debug.Log("Spawning prefab for new client");
		_scheduledSpawns.Add(player);
		_processSpawnRequests = true;
		// Only the server's own player is spawned immediately here; other queued players are
		// spawned when a RequestSpawn call reaches the server.
		if (Network.isServer && Network.player == player)
			RequestSpawn(player);
	}
	
	private void OnPlayerConnected (NetworkPlayer player) {
		Spawn(player);
	}
	
	private void OnPlayerDisconnected (NetworkPlayer player) {
		FPSClientInput removePlayer = null;
		foreach (FPSClientInput client in _playerTracker) {
			if (client.owner != player)
				continue;
			Network.RemoveRPCs(client.gameObject.networkView.viewID);
			Network.Destroy(client.gameObject);
			removePlayer = client;
			break;
		}
		
		if (removePlayer)
			_playerTracker.Remove(removePlayer);
	}
	
	[RPC]
	public void RequestSpawn (NetworkPlayer requester) {
		if (Network.isClient) {
			Debug.LogError("Client tried to spawn itself! Revise logic!");
			return;
		}
		
		if (!_processSpawnRequests)
			return;
		
		int index = _scheduledSpawns.IndexOf(requester);
		if (index == -1)
			return;
		NetworkPlayer spawnee = _scheduledSpawns[index];
		Debug.Log("Found Player: " + spawnee.guid);
		GameObject playerClone = Network.Instantiate(_playerPrefab, _spawnPoint.position, _spawnPoint.rotation, 0) as GameObject;
		FPSClientInput client = playerClone.GetComponent<FPSClientInput>();
		if (Network.isServer && Network.player == requester) {
			playerClone.GetComponent<FPSServerInput>().enabled = false;
		}
		_playerTracker.Add(client);
		
		// AllBuffered makes clients that connect later also receive the owner assignment.
		playerClone.networkView.RPC("SetOwner", RPCMode.AllBuffered, spawnee);
		_scheduledSpawns.RemoveAt(index);
		// Processing stays enabled while other players remain queued.
		_processSpawnRequests = _scheduledSpawns.Count > 0;
	}
	#endregion
}
