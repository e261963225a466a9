using UnityEngine;

public enum EnumConnectionMode
{
    /// <summary>
    /// Undef is -1, so the first real mode starts at 0 and the modes are numbered implicitly by
    /// order.
    /// </summary>
    Undef = -1,
    Server_ConnectToMC,
    Server_PlayMode,
    Client,
    Server_EditMode
}

public enum EnumCreateMode
{
    EditExisting,
    CreateFlat,
    LoadFromHeightmap
}

/// <summary>
/// Entries are numbered by position, so inserting one shifts every later value; add new settings
/// just before Last.
/// </summary>
public enum GamePrefsEnum
{
    CreateLevelName,
    CreateLevelDim,
    OptionsMusicVolumeLevel,
    OptionsOverallAudioVolumeLevel,
    OptionsImageEffects,
    OptionsReflectiveWater,
    OptionsChunksViewDim,
    OptionsShadowDistance,
    OptionsPlayerClass,
    OptionsPlayerSkinIndex,
    OptionsAA,
    OptionsMouseSensitivity,
    OptionsInvertMouse,
    GameName,
    GameLevelName,
    GameConnectionMode,
    GameServerPort,
    GameDedicatedServer,
    GameConnectToServerIP,
    GameConnectToServerPort,
    PlayerName,
    PlayerPassword,
    PlayerAutologin,
    DebugShowEntityTasks,
    DebugMenuEnabled,
    /// <summary>
    /// Last stays the final entry, so its value equals the count of settings before it.
    /// </summary>
    Last,
}

public enum EnumGameSubState
{
    None,
    DefeatedAllZombies,
    TimeRanOut,
    MaxTicketsReached
}
public interface IDecorator
{
    void DecorateChunk(World _world, Chunk _chunk, ArrayWithOffset<byte> _decoPossible, System.Random _random);
}

/// <summary>
/// The game's connections, NetConnections on the game port. A server listens there and keeps a
/// connection for each client by its client id, which is the entity id its player gets: the
/// server tells it to the client first thing. A client connects to its server. Each frame the
/// packages received are processed, with GameManager as the callbacks, and the queues are sent.
/// </summary>
public class ConnectionManager : SingletonMonoBehaviour<ConnectionManager>
{
	private GameManager gameManager;

	private System.Net.Sockets.TcpListener listener;

	private System.Collections.Generic.Dictionary<int, NetConnection> clients = new System.Collections.Generic.Dictionary<int, NetConnection>();

	/// <summary>
	/// A client's connection to its server.
	/// </summary>
	private NetConnection server;

	public void StartServer(GameManager _gameManager, int _port)
	{
		gameManager = _gameManager;
		listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, _port);
		listener.Start();
		ThreadMaster.Create("thread_ConnectionAccept", thread_Accept).Start();
	}

	private void thread_Accept()
	{
		try
		{
			while (true)
			{
				System.Net.Sockets.TcpClient client = listener.AcceptTcpClient();
				try
				{
					int id = System.Threading.Interlocked.Increment(ref gameManager.World.nextEntityID) - 1;
					NetworkUtils.writeInt(client.GetStream(), id);
					lock (clients)
					{
						clients[id] = new NetConnectionTcp(client, id);
					}
				}
				catch (System.IO.IOException)
				{
					client.Close();
				}
			}
		}
		catch (System.Net.Sockets.SocketException)
		{
		}
		catch (System.ObjectDisposedException)
		{
		}
	}

	/// <summary>
	/// Connects to the server and answers the client id it gives.
	/// </summary>
	public int Connect(GameManager _gameManager, string _ip, int _port)
	{
		gameManager = _gameManager;
		System.Net.Sockets.TcpClient client = new System.Net.Sockets.TcpClient(_ip, _port);
		int id = NetworkUtils.readInt(client.GetStream());
		server = new NetConnectionTcp(client, id);
		return id;
	}

	public void SendToServer(Package _package)
	{
		if (server != null)
		{
			server.AddToSendQueue(_package);
		}
	}

	public void SendToClient(int _clientId, Package _package)
	{
		lock (clients)
		{
			NetConnection connection;
			if (clients.TryGetValue(_clientId, out connection))
			{
				connection.AddToSendQueue(_package);
			}
		}
	}

	/// <summary>
	/// Each client gets it but the one it came from.
	/// </summary>
	public void SendToAllConnectedClients(NetworkNotificationType _type, Package _package)
	{
		foreach (NetConnection connection in Connections())
		{
			connection.AddToSendQueue(_package);
		}
	}

	/// <summary>
	/// A change made here: a client sends it to its server, a server to all its clients.
	/// </summary>
	public void SendToOthers(NetworkNotificationType _type, Package _package)
	{
		if (server != null)
		{
			SendToServer(_package);
		}
		else
		{
			SendToAllConnectedClients(_type, _package);
		}
	}

	public NetConnection GetConnection(int _clientId)
	{
		lock (clients)
		{
			NetConnection connection;
			return clients.TryGetValue(_clientId, out connection) ? connection : null;
		}
	}

	/// <summary>
	/// The client's player, or -1 while it has none.
	/// </summary>
	public int GetEntityIdForClientId(int _clientId)
	{
		return gameManager.World.Players.ContainsKey(_clientId) ? _clientId : EntityBase.NoEntityId;
	}

	private System.Collections.Generic.List<NetConnection> Connections()
	{
		lock (clients)
		{
			return new System.Collections.Generic.List<NetConnection>(clients.Values);
		}
	}

	/// <summary>
	/// The packages received are processed; a client that left takes its player along, and every
	/// second the clients hear how the others' pings are.
	/// </summary>
	private void Update()
	{
		if (gameManager == null || gameManager.World == null)
		{
			return;
		}
		if (server != null)
		{
			foreach (Package package in server.GetPackages())
			{
				package.Process(gameManager.World, gameManager);
			}
			server.FlushSendQueue();
			if (server.bDisconnected)
			{
				Log.Out("Disconnected from the server");
				server = null;
			}
		}
		foreach (NetConnection connection in Connections())
		{
			foreach (Package package in connection.GetPackages())
			{
				package.Process(gameManager.World, gameManager);
			}
			if (connection.bDisconnected)
			{
				lock (clients)
				{
					clients.Remove(connection.id);
				}
				Log.Out("Client " + connection.id + " disconnected");
				gameManager.World.RemoveEntity(connection.id);
			}
		}
		if (Time.frameCount % 50 == 0 && clients.Count > 0)
		{
			System.Collections.Generic.List<ClientInfo> infos = Connections().ConvertAll(c => new ClientInfo { clientId = c.id });
			SendToAllConnectedClients(NetworkNotificationType.ClientsInfo, new NetPackage_ClientInfo(gameManager.World, infos, this));
		}
		foreach (NetConnection connection in Connections())
		{
			connection.FlushSendQueue();
		}
	}

	private void OnDestroy()
	{
		Stop();
	}

	/// <summary>
	/// The server stops listening and closes its clients' connections; a client closes its own.
	/// </summary>
	public void Stop()
	{
		if (listener != null)
		{
			listener.Stop();
			listener = null;
		}
		foreach (NetConnection connection in Connections())
		{
			connection.Disconnect();
		}
		lock (clients)
		{
			clients.Clear();
		}
		if (server != null)
		{
			server.FlushSendQueue();
			server.Disconnect();
			server = null;
		}
	}
}
