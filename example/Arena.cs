/*
 * Runs the arena as the network server: it starts the server, builds a floor, a spawn point, a
 * player prefab and a server manager, then spawns the local player. Command is hooked into the
 * Host, and it simulates a remote client by sending RPCs as that client would. Look is hooked in
 * the same way and adds one line per character to `look`.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using static SceneData;

/// <summary>
/// The arena (`dotnet run --project example -- arena`): the multiplayer layer on a small floor. This process
/// is the server and spawns its own player through FPSServerManager; the typed commands move it, and
/// connect, disconnect and remote &lt;h&gt; &lt;v&gt; &lt;seconds&gt; drive a simulated remote player.
/// </summary>
public class Arena
{
	public FPSServerManager manager { get; private set; }
	private readonly TextWriter _out;
	private NetworkPlayer? _remote;

	public Arena(Host host, TextWriter output)
	{
		_out = output;
		Network.InitializeServer();
		// Only this lambda assigns manager, so the Spawn call on the next line depends on
		// Engine.Build having already run it.
		Engine.Build(() => manager = Build());
		manager.Spawn(Network.player);
		// Host calls this for words it doesn't know itself; returning false makes Host print
		// "Unknown command".
		host.extraCommand = Command;
		host.extraLook = Look;
		_out.WriteLine("The arena: you are player 0 on the server; connect, disconnect, remote <h> <v> <seconds>, look.");
	}

	private static FPSServerManager Build()
	{
		GameObject floor = new GameObject("floor");
		floor.AddComponent<BoxCollider>().size = new Vector3(20f, 1f, 20f);
		floor.transform.position = new Vector3(0f, -0.5f, 0f);
		GameObject spawn = new GameObject("spawn point");
		spawn.transform.position = new Vector3(0f, 1f, 0f);

		// RequireComponent adds the player's CharacterController and NetworkView.
		GameObject player = Engine.Prefab("player");
		FPSController controller = player.AddComponent<FPSController>();
		player.AddComponent<FPSClientInput>();
		player.AddComponent<FPSServerInput>();
		GameObject head = new GameObject("head");
		head.transform.parent = player.transform;
		head.transform.localPosition = new Vector3(0f, 0.8f, 0f);
		head.AddComponent<Camera>();
		head.AddComponent<AudioListener>();
		// Set fills the named field, here the controller's look transform, with the camera head.
		Set(controller, "_lookTransform", head.transform);

		FPSServerManager manager = new GameObject("server manager").AddComponent<FPSServerManager>();
		Set(manager, "_playerPrefab", player);
		Set(manager, "_spawnPoint", spawn.transform);
		return manager;
	}

	/// <summary>The character a player owns, if any.</summary>
	public static FPSClientInput CharacterOf(NetworkPlayer player)
	{
		// Yields null when no character has this owner, for example before the spawn or after a
		// disconnect.
		return Array.Find(UnityEngine.Object.FindObjectsOfType<FPSClientInput>(), c => c.owner == player);
	}

	private bool Command(string[] words)
	{
		switch(words[0].ToLowerInvariant())
		{
			case "connect":
				// The remote's FPSClientManager asks for its spawn once connected.
				if(_remote == null)
					_remote = Network.ConnectPlayer();
				Network.ReceiveRPC(_remote.Value, manager.networkView, "RequestSpawn", _remote.Value);
				return true;
			case "disconnect":
				// With no remote, this only clears the state; the frame below is stepped either
				// way.
				if(_remote != null)
					Network.DisconnectPlayer(_remote.Value);
				_remote = null;
				Engine.Step(Host.FrameLength);
				return true;
			case "remote":
				FPSClientInput character = _remote == null ? null : CharacterOf(_remote.Value);
				if(character == null)
				{
					_out.WriteLine("No remote player: connect first");
					return true;
				}
				// A missing word or a bad number throws, and Host's Execute catches it and reports
				// "Bad command".
				float h = float.Parse(words[1], CultureInfo.InvariantCulture), v = float.Parse(words[2], CultureInfo.InvariantCulture);
				Network.ReceiveRPC(_remote.Value, character.networkView, "UpdateClientMotion", h, v, false);
				// For example, "remote 0 1 2" holds forward motion for 2 s in 0.02 s frames; the
				// next line zeroes the motion so the character stops.
				Engine.Run(words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : Host.FrameLength, Host.FrameLength);
				Network.ReceiveRPC(_remote.Value, character.networkView, "UpdateClientMotion", 0f, 0f, false);
				return true;
		}
		return false;
	}

	private IEnumerable<string> Look()
	{
		foreach(FPSClientInput character in UnityEngine.Object.FindObjectsOfType<FPSClientInput>())
		{
			Vector3 p = character.transform.position;
			yield return string.Format(CultureInfo.InvariantCulture, "player {0}{1} at ({2:0.0}, {3:0.0}, {4:0.0}) facing {5:0} deg",
				character.owner, character.owner == Network.player ? " (you)" : "", p.x, p.y, p.z, character.transform.eulerAngles.y);
		}
	}
}
