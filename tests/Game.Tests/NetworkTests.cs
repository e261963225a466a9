/*
 * Until is the shared pump for the server and its clients. It runs the server's frame and then
 * each given client's frame, up to 1000 rounds, and fails the test if the condition never holds.
 * Clients are reached only through reflection and dynamic, because their types come from another
 * load context and are not the test's types. Values passed to a client are therefore built in that
 * client's context with New. Dispose shuts every client down before ending the server scene and
 * restoring the folders and prefs.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// A dedicated server in the test's own copy of the program, on a free port, and clients that join
/// it over TCP through ServerWindow. Each client is the program loaded once more, with its own
/// engine, network and game statics, driven frame by frame beside the server.
/// </summary>
public class NetworkTests : IDisposable
{
	private string folder = Path.Combine(Path.GetTempPath(), "networktests_" + Guid.NewGuid().ToString("N"));

	private string oldPersistent = Application.persistentFolder, oldData = Application.dataFolder;

	private int port;

	private GameManager server;

	/// <summary>
	/// Every client that has joined, kept so Dispose can shut each one down.
	/// </summary>
	private System.Collections.Generic.List<Client> clients = new System.Collections.Generic.List<Client>();

	/// <summary>
	/// A cell set to block type 1 at start-up, so the chunk a client receives differs from a
	/// freshly generated one.
	/// </summary>
	private static Vector3i changed = new Vector3i(3, ChunkProviderGenerateFlat.cGroundHeight, 3);

	public NetworkTests()
	{
		Application.persistentFolder = folder;
		Application.dataFolder = AppContext.BaseDirectory;
		// The dedicated flag is set before the server opens, and one frame runs before the game
		// starts; the port read afterwards is the one clients connect to.
		GamePrefs.Set(GamePrefsEnum.GameDedicatedServer, true);
		Network.InitializeServer(4, GamePrefs.GetInt(GamePrefsEnum.GameServerPort), false);
		Engine.Frame();
		server = WorldTests.StartGame("Level", "Game");
		port = GamePrefs.GetInt(GamePrefsEnum.GameServerPort);
		server.SetBlock(changed, new BlockValue(1), true);
	}

	public void Dispose()
	{
		foreach (Client client in clients)
		{
			client.GameManager.Shutdown();
		}
		WorldTests.EndScene();
		Network.Disconnect();
		Application.persistentFolder = oldPersistent;
		Application.dataFolder = oldData;
		Application.quitRequested = false;
		GamePrefs.Instance = new GamePrefs();
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// Serialises a chunk with its own write method. The parameter is dynamic so that it accepts
	/// both the server's chunk and a client's chunk, whose types differ.
	/// </summary>
	private static byte[] Bytes(dynamic _chunk)
	{
		MemoryStream stream = new MemoryStream();
		_chunk.write(new BinaryWriter(stream));
		return stream.ToArray();
	}

	/// <summary>
	/// Runs the frames of the server and the clients until the condition holds.
	/// </summary>
	private static void Until(Func<bool> _done, params Client[] _clients)
	{
		// At most 1000 rounds with a 5 ms sleep each, giving socket traffic between the copies
		// time to arrive.
		for (int i = 0; i < 1000 && !_done(); i++)
		{
			Engine.Frame();
			foreach (Client client in _clients)
			{
				// Each client's Engine.Frame is that client's own static method, called through
				// reflection.
				client.Call("UnityEngine.Engine", "Frame");
			}
			Thread.Sleep(5);
		}
		// Checked once more, so that a timeout fails the test here.
		Assert.True(_done());
	}

	private Client Join(string _name)
	{
		Client client = new Client(Path.Combine(folder, _name), port, _name);
		clients.Add(client);
		// The join is complete once the client's scene has a GameManager with a local player and
		// the server's player list holds that player's id.
		Until(() => client.GameManager != null && client.GameManager.ss.myEntityPlayerMP != null && server.World.Players.ContainsKey((int)client.GameManager.ss.myPlayerId), client);
		return client;
	}

	[Fact]
	public void ClientJoinsAndHoldsTheServersChunks()
	{
		Client client = Join("Ann");
		// The client's chunk (0, 0) holds the changed cell, and its bytes must equal those of the
		// server's chunk.
		Assert.Equal(Bytes(server.World.GetChunkFromWorldPos(changed)), Bytes(client.GameManager.World.ChunkCache.GetChunkSync(0, 0)));
		Assert.Equal(1, (int)client.GameManager.World.GetBlock(changed.x, changed.y, changed.z).Type);
		Assert.Equal("EntityPlayer", server.World.GetEntity((int)client.GameManager.ss.myPlayerId).GetType().Name);
	}

	[Fact]
	public void BlockSetOnAClientIsSetOnTheServerAndTheOtherClient()
	{
		Client ann = Join("Ann"), bob = Join("Bob");
		// The Vector3i and BlockValue are made in the first client's context so that they match
		// its SetBlock's parameter types.
		ann.GameManager.SetBlock(ann.New("Vector3i", 5, 70, 5), ann.New("BlockValue", 1u), true);
		Until(() => server.World.GetBlock(5, 70, 5).Type == 1 && (int)bob.GameManager.World.GetBlock(5, 70, 5).Type == 1, ann, bob);
	}

	[Fact]
	public void EntityMovedOnTheServerMovesOnTheClient()
	{
		Client client = Join("Ann");
		EntityBase zombie = EntityFactory.CreateEntity(server.World, EntityClass.FromString("zombie01"), new Vector3(8.5f, 64f, 8.5f));
		server.World.SpawnEntityInWorld(zombie, false);
		Until(() => client.GameManager.World.GetEntity(zombie.EntityId) != null, client);
		zombie.setPosition(20.5f, 64f, 2.5f);
		// Waits until the server's zombie is past x 15 after the move and the client's copy is
		// within 0.1 of it in x.
		Until(() => Math.Abs((float)client.GameManager.World.GetEntity(zombie.EntityId).PosX - zombie.PosX) < 0.1f && zombie.PosX > 15f, client);
	}

	[Fact]
	public void ClientLetsGoOfATileEntityOnTheServer()
	{
		Client client = Join("Ann");
		Vector3i pos = new Vector3i(5, 70, 5);
		// TELockServer with 7 succeeds on the server; once the client's TEUnlockServer has reached
		// the server, TELockServer with 8 succeeds as well.
		Assert.True(server.TELockServer(pos, 0, 7));
		client.GameManager.TEUnlockServer(0, client.New("Vector3i", 5, 70, 5), 0);
		Until(() => server.TELockServer(pos, 0, 8), client);
	}

	[Fact]
	public void ClientThatLeavesIsRemovedEverywhere()
	{
		Client ann = Join("Ann"), bob = Join("Bob");
		int id = (int)bob.GameManager.ss.myPlayerId;
		Until(() => ann.GameManager.World.GetEntity(id) != null, ann, bob);
		bob.GameManager.Shutdown();
		Until(() => !server.World.Players.ContainsKey(id) && ann.GameManager.World.GetEntity(id) == null, ann);
		// The departing player's data is saved as its name with .ttp under the save's Player
		// folder.
		Assert.True(File.Exists(folder + "/Data/Worlds/Level/Saves/Game/Player/Bob.ttp"));
	}

	[Fact]
	public void SpawnedEntitysFirstMoveIsFromWhereItIs()
	{
		Client client = Join("Ann");
		EntityBase zombie = EntityFactory.CreateEntity(server.World, EntityClass.FromString("zombie01"), new Vector3(8.5f, 64f, 8.5f));
		server.World.SpawnEntityInWorld(zombie, false);
		Until(() => client.GameManager.World.GetEntity(zombie.EntityId) != null, client);
		dynamic seen = client.GameManager.World.GetEntity(zombie.EntityId);
		float x = (float)seen.PosX;
		zombie.setPosition(zombie.PosX + 1f, zombie.PosY, zombie.PosZ);
		Until(() => Math.Abs((float)seen.PosX - x) > 0.5f, client);
		// The client's copy must end up within 2 of the server's position on each axis.
		Assert.True(Math.Abs((float)seen.PosX - zombie.PosX) < 2f && Math.Abs((float)seen.PosY - zombie.PosY) < 2f && Math.Abs((float)seen.PosZ - zombie.PosZ) < 2f);
	}

	[Fact]
	public void ClientSeesItsPlayerHurtByTheServersZombieAndWhole()
	{
		Client client = Join("Ann");
		dynamic player = client.GameManager.ss.myEntityPlayerMP;
		EntityBase zombie = EntityFactory.CreateEntity(server.World, EntityClass.FromString("zombie01"), new Vector3((float)player.PosX + 1.5f, (float)player.PosY, (float)player.PosZ));
		server.World.SpawnEntityInWorld(zombie, false);
		// The server's zombie, spawned 1.5 beside the client's player, hurts it; the health the
		// client shows must equal the server's.
		Until(() => (int)player.Health < 100, client);
		Assert.Equal(((LivingEntity)server.World.GetEntity((int)player.EntityId)).Health, (int)player.Health);
	}

	[Fact]
	public void RespawnedEntitysHealthReachesTheClient()
	{
		Client client = Join("Ann");
		LivingEntity zombie = (LivingEntity)EntityFactory.CreateEntity(server.World, EntityClass.FromString("zombie01"), new Vector3(30.5f, 64f, 30.5f));
		server.World.SpawnEntityInWorld(zombie, false);
		Until(() => client.GameManager.World.GetEntity(zombie.EntityId) != null, client);
		zombie.DamageEntity(DamageSource.Fall, 100, false);
		// Health 0 must reach the client, and after SetAlive the full maximum health must reach it
		// too.
		Until(() => (int)client.GameManager.World.GetEntity(zombie.EntityId).Health == 0, client);
		zombie.SetAlive();
		Until(() => (int)client.GameManager.World.GetEntity(zombie.EntityId).Health == zombie.GetMaxHealth(), client);
	}

	[Fact]
	public void EntityWithAnIdPast16BitsIsHurtAndRemovedOnTheClient()
	{
		// Entity ids start at 40000, so the zombie's id is that high when its health and removal
		// are sent.
		server.World.nextEntityID = 40000;
		Client client = Join("Ann");
		LivingEntity zombie = (LivingEntity)EntityFactory.CreateEntity(server.World, EntityClass.FromString("zombie01"), new Vector3(30.5f, 64f, 30.5f));
		server.World.SpawnEntityInWorld(zombie, false);
		Until(() => client.GameManager.World.GetEntity(zombie.EntityId) != null, client);
		zombie.DamageEntity(DamageSource.Fall, 10, false);
		Until(() => (int)client.GameManager.World.GetEntity(zombie.EntityId).Health == zombie.Health, client);
		server.World.RemoveEntity(zombie.EntityId);
		Until(() => client.GameManager.World.GetEntity(zombie.EntityId) == null, client);
	}

	[Fact]
	public void ClientsPlayerThatRespawnsIsAliveOnTheServer()
	{
		Client client = Join("Ann");
		LivingEntity copy = (LivingEntity)server.World.GetEntity((int)client.GameManager.ss.myPlayerId);
		copy.DamageEntity(DamageSource.Fall, 100, false);
		Until(() => (bool)client.GameManager.ss.myEntityPlayerMP.IsDead, client);
		// The client must see its player die, and the server's copy must then come back alive at
		// health 100.
		Until(() => !copy.IsDead && copy.Health == 100, client);
	}

	[Fact]
	public void ClientOfAServerThatShutDownQuitsCleanly()
	{
		Client client = Join("Ann");
		server.Shutdown();
		int frames = 0;
		// frames counts the rounds, so the condition holds after 100 of them.
		Until(() => ++frames > 100, client);
		dynamic windows = client.Call("UnityEngine.Object", "FindObjectOfType", client.Type("GUIWindowManager"));
		// With the server gone, the client has not opened its console window.
		Assert.False(windows.IsWindowOpen("GUIWindowConsole"));
		client.GameManager.Shutdown();
	}

	/// <summary>
	/// The program once more, in its own folder: it opens ServerWindow and connects to the
	/// server at 127.0.0.1 as a player does.
	/// </summary>
	private class Client : AssemblyLoadContext
	{
		public Client(string _folder, int _port, string _name)
		{
			// The client's own Application statics are set by reflection, so the test's copy keeps
			// its folders.
			Type("UnityEngine.Application").GetField("persistentFolder").SetValue(null, _folder);
			Type("UnityEngine.Application").GetField("dataFolder").SetValue(null, AppContext.BaseDirectory);
			Call("GamePrefs", "Set", Enum.Parse(Type("GamePrefsEnum"), "PlayerName"), _name);
			Call("Host", "RegisterScenes");
			Call("UnityEngine.Engine", "LoadLevel", "Menu");
			Call("UnityEngine.Engine", "Frame");
			dynamic windows = Call("UnityEngine.Object", "FindObjectOfType", Type("GUIWindowManager"));
			windows.Open((string)Type("ServerWindow").GetField("WindowName").GetValue(null), false);
			// Each step is a GUI call followed by two frames. A one-element step is Click with
			// that caption, and the two-element step is Type into field 2 with the port.
			foreach (object[] step in new[] { new object[] { " Direct connect:" }, new object[] { 2, _port.ToString() }, new object[] { "Connect" } })
			{
				Call("UnityEngine.GUI", step.Length == 1 ? "Click" : "Type", step);
				Call("UnityEngine.Engine", "Frame");
				Call("UnityEngine.Engine", "Frame");
			}
		}

		public dynamic GameManager
		{
			// Looked up again on every read; it stays null until the client's game scene has a
			// GameManager.
			get { return Call("UnityEngine.Object", "FindObjectOfType", Type("GameManager")); }
		}

		protected override Assembly Load(AssemblyName _name)
		{
			string path = Path.Combine(AppContext.BaseDirectory, _name.Name + ".dll");
			// Only these four assemblies are loaded again from the test's folder into the client.
			// Any other name returns null, which leaves it to the default context, so that copy is
			// shared.
			return new[] { "Game", "UnityEngine", "NGUI", "Host" }.Contains(_name.Name) ? LoadFromAssemblyPath(path) : null;
		}

		public Type Type(string _name)
		{
			// Returns the type from the first of Game, UnityEngine and Host that defines the name;
			// First throws if none of them does.
			return new[] { "Game", "UnityEngine", "Host" }.Select(a => LoadFromAssemblyName(new AssemblyName(a)).GetType(_name)).First(t => t != null);
		}

		public dynamic New(string _type, params object[] _args)
		{
			return Activator.CreateInstance(Type(_type), _args);
		}

		/// <summary>
		/// A static member of the client's; what it loads by name is loaded into the client.
		/// </summary>
		public object Call(string _type, string _method, params object[] _args)
		{
			using ContextualReflectionScope scope = EnterContextualReflection();
			// Picks the first public method with that name and argument count whose every
			// parameter accepts its argument as an instance, then invokes it as static. A null
			// argument matches no parameter.
			return Type(_type).GetMethods().First(m => m.Name == _method && m.GetParameters().Length == _args.Length && m.GetParameters().Select((p, i) => p.ParameterType.IsInstanceOfType(_args[i])).All(b => b)).Invoke(null, _args);
		}
	}
}
