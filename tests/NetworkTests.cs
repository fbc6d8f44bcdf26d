/*
 * Runs the arena with a host and checks how players get characters and how their input moves them.
 * The host's own character appears as the arena starts, and a remote one only after it asks with a
 * RequestSpawn RPC. Remote motion and look arrive as RPCs on the character's network view; values
 * that are not finite or are out of range must not move it beyond normal limits, and calls from
 * other players are ignored. Disconnecting removes the character and its buffered RPCs.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The multiplayer layer (FPSServerManager, FPSClientInput, FPSServerInput) in the example's arena.</summary>
public class NetworkTests : EngineTest
{
	/// <summary>
	/// xUnit makes a new instance for each test, so each test gets its own Host; the Host's output
	/// is discarded.
	/// </summary>
	private readonly Host _host = new Host(TextWriter.Null);

	[Fact]
	public void HostSpawnsItsOwnPlayerAtOnceAndTypedInputMovesIt()
	{
		new Arena(_host, TextWriter.Null);
		FPSClientInput own = Arena.CharacterOf(Network.player);
		Assert.Equal(Network.player.guid, own.owner.guid);
		Assert.False(own.GetComponent<FPSServerInput>().enabled);
		Vector3 start = own.transform.position;
		_host.Execute("axis Vertical 1 1");
		Assert.True(own.transform.position.z > start.z + 1f);
	}

	[Fact]
	public void ARemotePlayerSpawnedOnTheHostsOnlyPushesItAside()
	{
		new Arena(_host, TextWriter.Null);
		FPSClientInput own = Arena.CharacterOf(Network.player);
		Vector3 start = own.transform.position;
		_host.Execute("connect");
		_host.Execute("wait 1");
		// Both characters start at the same spawn point, so the remote one pushes the host's out
		// by up to about a metre.
		Assert.InRange(Vector3.Distance(own.transform.position, start), 0.5f, 1.01f);
		Assert.InRange(Vector3.Distance(Arena.CharacterOf(Network.connections[0]).transform.position, start), 0f, 1.01f);
	}

	[Fact]
	public void RemotePlayerIsQueuedUntilItRequestsItsSpawn()
	{
		FPSServerManager manager = new Arena(_host, TextWriter.Null).manager;
		NetworkPlayer a = Network.ConnectPlayer(), b = Network.ConnectPlayer();
		// Connecting alone spawns nothing; b never asks and stays without a character.
		Assert.Null(Arena.CharacterOf(a));
		Network.ReceiveRPC(a, manager.networkView, "RequestSpawn", a);
		FPSClientInput character = Arena.CharacterOf(a);
		Assert.False(character.GetComponentInChildren<Camera>().enabled);
		Assert.True(character.GetComponent<FPSServerInput>().enabled);
		// A second request from a must not spawn again: the host's character and a's make two.
		Network.ReceiveRPC(a, manager.networkView, "RequestSpawn", a);
		Assert.Equal(2, Object.FindObjectsOfType<FPSClientInput>().Length);
		// As a connected client, this side must refuse to spawn its own player and log an error.
		Network.Connect();
		manager.RequestSpawn(Network.player);
		Assert.Contains("Client tried to spawn itself! Revise logic!", Engine.log);
	}

	[Fact]
	public void RemoteInputMovesAndTurnsOnlyItsOwnCharacterCleaned()
	{
		new Arena(_host, TextWriter.Null);
		// The host's player steps aside and stops; the remote's character comes at the spawn point.
		foreach(string command in new[] { "axis Horizontal 1 1", "wait 0.5", "connect" })
			_host.Execute(command);
		NetworkPlayer remote = Network.connections[0];
		FPSClientInput own = Arena.CharacterOf(Network.player), other = Arena.CharacterOf(remote);
		Vector3 ownStart = own.transform.position, otherStart = other.transform.position;
		// NaN sideways and 7 forward: the test expects no x motion, and no more z motion than the
		// host's axis of 1 gives its own character.
		Network.ReceiveRPC(remote, other.networkView, "UpdateClientMotion", float.NaN, 7f, false);
		// An infinite look value must leave the yaw at 0.
		Network.ReceiveRPC(remote, other.networkView, "UpdateClientLook", float.PositiveInfinity, 0f);
		_host.Execute("axis Vertical 1 1");
		Vector3 moved = other.transform.position - otherStart;
		Assert.Equal(0f, moved.x, 3);
		Assert.Equal((own.transform.position - ownStart).z, moved.z, 2);
		Assert.Equal(0f, other.transform.eulerAngles.y, 3);
		Network.ReceiveRPC(remote, other.networkView, "UpdateClientLook", 2f, 0f);
		Run(0.5f);
		float yaw = other.transform.eulerAngles.y;
		Assert.NotEqual(0f, yaw, 1);
		// Another client's calls on this character are ignored, its SetOwner too: it keeps turning.
		NetworkPlayer intruder = Network.ConnectPlayer();
		// Neither call comes from the owner, so the last look of 2 should keep turning the
		// character by more than 10 degrees in half a second.
		Network.ReceiveRPC(intruder, other.networkView, "SetOwner", intruder);
		Network.ReceiveRPC(intruder, other.networkView, "UpdateClientLook", 0f, 0f);
		Run(0.5f);
		Assert.True(other.transform.eulerAngles.y > yaw + 10f);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void DisconnectDestroysTheCharacterAndItsBufferedCalls()
	{
		new Arena(_host, TextWriter.Null);
		_host.Execute("connect");
		FPSClientInput character = Arena.CharacterOf(Network.connections[0]);
		NetworkViewID id = character.networkView.viewID;
		// The remote character's view holds a single buffered RPC, its SetOwner.
		Assert.Equal(new[] { "SetOwner" }, Network.BufferedRPCs(id));
		_host.Execute("disconnect");
		// A destroyed Unity object compares as false.
		Assert.False(character);
		Assert.Empty(Network.BufferedRPCs(id));
		// The host's own character keeps its buffered calls.
		Assert.NotEmpty(Network.BufferedRPCs(Arena.CharacterOf(Network.player).networkView.viewID));
	}
}
