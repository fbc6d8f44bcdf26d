// Stand-in of the engine: the legacy networking (Network, NetworkView, NetworkPlayer, NetworkViewID, RPCMode,
// the RPC attribute), in process. This process is the one peer: the host makes it a server or a client, and
// connects, disconnects and speaks for simulated remote players. An RPC runs the [RPC] methods of its name on
// the view's object when its mode reaches this peer (a method whose last parameter is a NetworkMessageInfo gets
// the sender there); buffered calls are kept until RemoveRPCs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum RPCMode
	{
		Server = 0,
		Others = 1,
		OthersBuffered = 5,
		All = 2,
		AllBuffered = 6
	}

	[AttributeUsage(AttributeTargets.Method)]
	public sealed class RPC : Attribute
	{
	}

	public struct NetworkPlayer
	{
		private readonly int _index;
		private readonly string _guid;

		internal NetworkPlayer(int index)
		{
			_index = index;
			_guid = Guid.NewGuid().ToString("N");
		}

		public string guid
		{
			get { return _guid; }
		}

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a._index == b._index; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return a._index != b._index; }
		public override bool Equals(object other) { return other is NetworkPlayer && (NetworkPlayer)other == this; }
		public override int GetHashCode() { return _index; }
		public override string ToString() { return _index.ToString(); }
	}

	public struct NetworkViewID
	{
		internal readonly int id;

		internal NetworkViewID(int id)
		{
			this.id = id;
		}

		public static bool operator ==(NetworkViewID a, NetworkViewID b) { return a.id == b.id; }
		public static bool operator !=(NetworkViewID a, NetworkViewID b) { return a.id != b.id; }
		public override bool Equals(object other) { return other is NetworkViewID && (NetworkViewID)other == this; }
		public override int GetHashCode() { return id; }
	}

	/// <summary>Given to an RPC method that declares it last: who sent the call.</summary>
	public struct NetworkMessageInfo
	{
		public NetworkPlayer sender;
	}

	public class NetworkView : Behaviour
	{
		[NonSerialized] private NetworkViewID _viewID;

		/// <summary>Given when first asked for; a copy (Network.Instantiate) gets its own.</summary>
		public NetworkViewID viewID
		{
			get
			{
				if(_viewID.id == 0)
					_viewID = new NetworkViewID(++Network.lastViewID);
				return _viewID;
			}
		}

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			if(mode == RPCMode.AllBuffered || mode == RPCMode.OthersBuffered)
				Network.buffered.Add(new KeyValuePair<NetworkViewID, string>(viewID, name));
			if(mode == RPCMode.All || mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer))
				Run(name, args, Network.player);
		}

		/// <summary>Calls the [RPC] methods of the name on the scripts of this view's object, enabled or not.</summary>
		internal void Run(string name, object[] args, NetworkPlayer sender)
		{
			bool found = false;
			foreach(Component c in gameObject.components.ToArray())
			{
				System.Reflection.MethodInfo method = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), name) : null;
				if(method == null || !method.IsDefined(typeof(RPC), true))
					continue;
				found = true;
				System.Reflection.ParameterInfo[] parameters = method.GetParameters();
				bool info = parameters.Length == args.Length + 1 && parameters[args.Length].ParameterType == typeof(NetworkMessageInfo);
				Engine.Call(c, name, info ? new List<object>(args) { new NetworkMessageInfo { sender = sender } }.ToArray() : args);
			}
			if(!found)
				Debug.LogError("RPC call failed because the function '" + name + "' does not exist in any script attached to '" + gameObject.name + "'");
		}
	}

	public static class Network
	{
		private enum Peer
		{
			None,
			Server,
			Client
		}

		private static Peer _peer;
		private static NetworkPlayer _player;
		private static int _lastPlayer;
		private static readonly List<NetworkPlayer> _connections = new List<NetworkPlayer>();
		internal static int lastViewID;
		internal static readonly List<KeyValuePair<NetworkViewID, string>> buffered = new List<KeyValuePair<NetworkViewID, string>>();

		public static bool isServer
		{
			get { return _peer == Peer.Server; }
		}

		public static bool isClient
		{
			get { return _peer == Peer.Client; }
		}

		public static NetworkPlayer player
		{
			get { return _player; }
		}

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			if(_peer == Peer.None)
			{
				Debug.LogError("Failed Network.Instantiate because we are not connected.");
				return null;
			}
			return Object.Instantiate(prefab, position, rotation);
		}

		public static void Destroy(GameObject gameObject)
		{
			Object.Destroy(gameObject);
		}

		public static void RemoveRPCs(NetworkViewID viewID)
		{
			buffered.RemoveAll(call => call.Key == viewID);
		}

		#region Host side

		/// <summary>Host side: makes this peer the server, with its own player.</summary>
		public static void InitializeServer()
		{
			_peer = Peer.Server;
			_player = new NetworkPlayer(0);
		}

		/// <summary>Host side: makes this peer a client of a (simulated) server and sends OnConnectedToServer.</summary>
		public static void Connect()
		{
			_peer = Peer.Client;
			_player = new NetworkPlayer(++_lastPlayer);
			SendToAll("OnConnectedToServer");
		}

		/// <summary>Host side: a remote player connects to this server (OnPlayerConnected).</summary>
		public static NetworkPlayer ConnectPlayer()
		{
			if(_peer != Peer.Server)
				throw new InvalidOperationException("Only a server takes players.");
			NetworkPlayer remote = new NetworkPlayer(++_lastPlayer);
			_connections.Add(remote);
			SendToAll("OnPlayerConnected", remote);
			return remote;
		}

		/// <summary>Host side: a remote player leaves (OnPlayerDisconnected).</summary>
		public static void DisconnectPlayer(NetworkPlayer remote)
		{
			if(_connections.Remove(remote))
				SendToAll("OnPlayerDisconnected", remote);
		}

		/// <summary>Host side: the remote players connected now.</summary>
		public static NetworkPlayer[] connections
		{
			get { return _connections.ToArray(); }
		}

		/// <summary>Host side: an RPC that a remote player sent to this peer through a view.</summary>
		public static void ReceiveRPC(NetworkPlayer sender, NetworkView view, string name, params object[] args)
		{
			if(_connections.Contains(sender))
				view.Run(name, args, sender);
			else
				Debug.LogError("RPC from a player that is not connected: " + name);
		}

		/// <summary>Host side: the names of the buffered calls of a view, in order.</summary>
		public static List<string> BufferedRPCs(NetworkViewID viewID)
		{
			return buffered.FindAll(call => call.Key == viewID).ConvertAll(call => call.Value);
		}

		private static void SendToAll(string message, params object[] args)
		{
			foreach(MonoBehaviour behaviour in Engine.AllComponents<MonoBehaviour>())
			{
				if(behaviour.awoken && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
					Engine.Call(behaviour, message, args);
			}
		}

		internal static void ResetState()
		{
			_peer = Peer.None;
			_player = default(NetworkPlayer);
			_lastPlayer = 0;
			_connections.Clear();
			lastViewID = 0;
			buffered.Clear();
		}

		#endregion
	}
}
