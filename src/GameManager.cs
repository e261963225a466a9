using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives in the game scene "Scene1": loads the static data, opens the world of the save named by
/// the prefs GameLevelName and GameName, loads its chunks and ticks it once a fixed update;
/// saves on Shutdown and when the application quits. A hosted game has a local player.
/// A server takes clients on the game port; a client joins its server, whose world it plays in.
/// Either side is the callbacks of the packages that arrive.
/// </summary>
public class GameManager : MonoBehaviour, IGameManager, INetConnectionCallbacks, IGameStateManager
{
	public static bool bPhysicsActive = true;

	public static bool bTickingActive = true;

	public static bool bSavingActive = true;

	public static bool IsDedicatedServer;

	public World World;

	public GUIWindowManager windowManager;

	public EnumGameState gameState;

	public ServerStruct ss = new ServerStruct();

	public AudioManager audioManager = new AudioManager();

	private NoiseManager noiseManager;

	private PathFinderThread pathFinderThread;

	private static DamageSource explosion = new DamageSource("explosion");

	private Dictionary<Vector3i, int> lockedTileEntities = new Dictionary<Vector3i, int>();

	/// <summary>
	/// Set: enemies stand still.
	/// </summary>
	public bool bDebugStopEnemiesMoving;

	/// <summary>
	/// Set: the AI director's nodes are shown.
	/// </summary>
	public static bool bShowDirectorNodes;

	/// <summary>
	/// The picture of the world that the map shows.
	/// </summary>
	public Texture2D MapTexture;

	private ChatFeed chat;

	private ConsoleWindow console;

	private NetTelnetServer telnetServer;

	public IChunkProvider ChunkProvider;

	/// <summary>
	/// The chunks' mesh objects, in a game with a screen.
	/// </summary>
	public ChunkManager m_ChunkManager;

	private WorldFileHeader worldHeader;

	private string saveDirectory;

	private HashSet<long> activeChunks = new HashSet<long>();

	private bool bShutdown;

	private Dictionary<Vector3i, GameObject> blockParticleEffects = new Dictionary<Vector3i, GameObject>();

	private ConnectionManager connectionManager;

	/// <summary>
	/// The players who joined, as the server keeps them and the clients hear of them.
	/// </summary>
	private PersistentPlayerList persistentPlayers = new PersistentPlayerList();

	/// <summary>
	/// On a server, the name of each client's player.
	/// </summary>
	private Dictionary<int, string> clientNames = new Dictionary<int, string>();

	/// <summary>
	/// Starts the game the prefs name: GameLevelName is the world, GameName the save.
	/// </summary>
	private void Awake()
	{
		windowManager = (GUIWindowManager)FindObjectOfType(typeof(GUIWindowManager));
		console = new ConsoleWindow();
		windowManager.Add(ConsoleWindow.WindowName, console);
		console.RegisterCommand(new SetTimeCommand(console, this));
		console.RegisterCommand(new ShutdownCommand(console, this));
		console.RegisterCommand(new GameOverCommand(console, this));
		console.RegisterCommand(new ListThreadsCommand(console));
		console.RegisterCommand(new DebugMenuCommand(console, this));
		console.RegisterCommand(new ToggleScopeCommand(console));
		console.RegisterCommand(new Command_aiddebug(console));
		console.RegisterCommand(new Command_sounddebug(console));
		windowManager.Add(SpawnObjectWindow.WindowName, new SpawnObjectWindow(this));
		windowManager.Add(GUIWindowKeypad.ID, new GUIWindowKeypad(this));
		windowManager.Add(DynamicPrefabMenuWindow.WindowId, new DynamicPrefabMenuWindow(this));
		windowManager.Add(GUIWindowInGameMenu.ID, new GUIWindowInGameMenu(this));
		windowManager.Add(GUIWindowDevPanel.ID, new GUIWindowDevPanel(this, null));
		windowManager.Add(DebugMenuWindow.WindowName, new DebugMenuWindow(this, null));
		windowManager.Add(CreativeModeWindow.CreativeModeWindowName, new CreativeModeWindow(this));
		windowManager.Add(GUIWindowWOChooseVisible.ID, new GUIWindowWOChooseVisible());
		windowManager.Add(GUIWindowWOChooseEditProperties.ID, new GUIWindowWOChooseEditProperties());
		windowManager.Add(GUIWindowWOPropsEntitySpawner.ID, new GUIWindowWOPropsEntitySpawner(this));
		windowManager.Add(GUIWindowWorldProperties.ID, new GUIWindowWorldProperties(this));
		windowManager.Add(SkinWindow.EditPlayerWindowId, new SkinWindow());
		windowManager.Add(RankingWindow.RankingWindowName, new RankingWindow(this));
		windowManager.Add(GUIWindowInGameMessageBox.WindowId, new GUIWindowInGameMessageBox(null));
		windowManager.Add(cl00ca.ID, new cl00ca(this));
		windowManager.Add(GUIWindowForge.ID, new GUIWindowForge(this));
		windowManager.Add(GUIWindowInventory.ID, new GUIWindowInventory(this));
		windowManager.Add(GUIWindowBag.ID, new GUIWindowBag(this));
		windowManager.Add(EnumNGUIWindow.Map.ToString(), new GenericWindow(EnumNGUIWindow.Map));
		chat = new ChatFeed(this);
		// The console of a server is also served over telnet, on the port after the game's.
		if (!Network.isClient)
		{
			telnetServer = new NetTelnetServer(console, GamePrefs.GetInt(GamePrefsEnum.GameServerPort) + 1);
		}
		IsDedicatedServer = GamePrefs.GetBool(GamePrefsEnum.GameDedicatedServer);
		StartGame(GamePrefs.GetString(GamePrefsEnum.GameLevelName), GamePrefs.GetString(GamePrefsEnum.GameName));
	}

	/// <summary>
	/// Opens the save Data/Worlds/level/Saves/game: its main.ttw (or, while it has none, the
	/// world's) gives the bounds and the time, and every chunk inside the bounds is loaded or
	/// generated.
	/// </summary>
	public void StartGame(string _levelName, string _gameName)
	{
		MeshDescriptionCollection meshes = gameObject.GetComponent<MeshDescriptionCollection>() ?? gameObject.AddComponent<MeshDescriptionCollection>();
		WorldStaticData.Init(false, meshes, IsDedicatedServer);
		saveDirectory = GamePaths.GetPath("Data/Worlds") + "/" + _levelName + "/Saves/" + _gameName;
		worldHeader = new WorldFileHeader();
		if (!worldHeader.Load(saveDirectory + "/main.ttw"))
		{
			worldHeader.Load(GamePaths.GetPath("Data/Worlds") + "/" + _levelName + "/main.ttw");
		}
		Block.IsEditorMode = (EnumConnectionMode)GamePrefs.GetInt(GamePrefsEnum.GameConnectionMode) == EnumConnectionMode.Server_EditMode;
		World = new World(this, new ChunkCluster(), null, Block.IsEditorMode);
		World.posWorldMin = worldHeader.posWorldMin;
		World.posWorldMax = worldHeader.posWorldMax;
		World.worldTime = worldHeader.worldTime;
		World.nextEntityID = worldHeader.nextEntityID;
		audioManager.LoadClips();
		noiseManager = new NoiseManager(World, audioManager);
		pathFinderThread = new PathFinderThread(World);
		pathFinderThread.StartWorkerThreads();
		if (!IsDedicatedServer)
		{
			m_ChunkManager = new ChunkManager(World);
			MapTexture = (Texture2D)Resources.Load("Textures/Map", typeof(Texture2D));
		}
		connectionManager = SingletonMonoBehaviour<ConnectionManager>.Instance;
		if (Network.isClient)
		{
			JoinServer();
			return;
		}
		if (Network.isServer)
		{
			World.entityTracker = new EntityTracker(World, EntityTracker.DefaultUpdateFrequency);
			World.ChunkClusters[0].ParentTransform = transform;
			World.ChunkClusters[0].ChunkMinPos = World.posWorldMin;
			World.ChunkClusters[0].ChunkMaxPos = World.posWorldMax;
			connectionManager.StartServer(this, GamePrefs.GetInt(GamePrefsEnum.GameServerPort));
		}
		ChunkProvider = new ChunkProviderGenerateFlat(worldHeader.posWorldMax.x - worldHeader.posWorldMin.x, _levelName, _gameName);
		ChunkProvider.Init(World);
		for (int x = World.posWorldMin.x; x <= World.posWorldMax.x; x++)
		{
			for (int z = World.posWorldMin.y; z <= World.posWorldMax.y; z++)
			{
				activeChunks.Add(ChunkProvider.GetChunk(x, z).Key);
			}
		}
		Log.Out("Started game " + _gameName + " on world " + _levelName + ": " + activeChunks.Count + " chunks, time " + World.worldTime);
		if (!IsDedicatedServer)
		{
			CreateLocalPlayer();
		}
	}

	/// <summary>
	/// The player of this machine: made from its entity class, put in the world, given the camera
	/// and spawned at a start point or on the ground.
	/// </summary>
	private void CreateLocalPlayer()
	{
		EntityPlayerMP player = (EntityPlayerMP)EntityFactory.CreateEntity(World, new EntityCreationData { entityClass = EntityClass.FromString("playerMale"), id = ss.myPlayerId });
		ss.myEntityPlayerMP = player;
		player.SetEntityName(GamePrefs.GetString(GamePrefsEnum.PlayerName));
		ss.myPlayerId = player.EntityId;
		World.SpawnEntityInWorld(player, false);
		player.EnableCamera(true);
		player.Respawn(RespawnType.NewGame);
		// A client's player stands where it left the server's game last time.
		PlayerDataFile data = ss.tempMyPlayerDataFile;
		if (data != null && data.bLoaded)
		{
			player.setPosition(data.pos.x, data.pos.y, data.pos.z);
			player.setRotation(data.rot.y, data.rot.x);
			player.ResetLastTickPos(data.pos);
		}
	}

	/// <summary>
	/// Escape opens and closes the in-game menu, but while the console takes it; the chat's queued
	/// lines go to its window.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && !windowManager.IsWindowOpen(ConsoleWindow.WindowName))
		{
			windowManager.SwitchVisible(GUIWindowInGameMenu.ID);
		}
		chat.FlushToWindow();
	}

	private void FixedUpdate()
	{
		if (World != null)
		{
			World.Tick(activeChunks, ss.myEntityPlayerMP);
			if (Network.isClient && ss.myEntityPlayerMP != null)
			{
				sendPlayerPosition();
			}
		}
	}

	/// <summary>
	/// A client tells its server where its player went, when it moved and at least once a second,
	/// and its health when it changed, such as at a respawn.
	/// </summary>
	private void sendPlayerPosition()
	{
		if (ss.myEntityPlayerMP.bPlayerStatsChanged)
		{
			ss.myEntityPlayerMP.bPlayerStatsChanged = false;
			connectionManager.SendToServer(new NetPackage_PlayerStats(ss.myEntityPlayerMP));
		}
		Vector3i pos = NetPositionUtils.ToServerPos(ss.myEntityPlayerMP.GetPosition());
		if (pos != ss.myEntityPlayerMPLastPosSentToServer || (int)World.worldTime - ss.lastTimePosSentToServer >= 20)
		{
			ss.myEntityPlayerMPLastPosSentToServer = pos;
			ss.lastTimePosSentToServer = (int)World.worldTime;
			connectionManager.SendToServer(new NetPackage_EntityPosAndRot(ss.myEntityPlayerMP));
		}
	}

	/// <summary>
	/// The game mode the game window chose.
	/// </summary>
	public EnumGameMode GetGameMode()
	{
		return (EnumGameMode)PlayerPrefs.GetInt("game.playmode");
	}

	/// <summary>
	/// The world's chunks are this side's own, to decorate and reload: not a client's.
	/// </summary>
	public bool OwnsWorld()
	{
		return !World.IsRemote();
	}

	public void SetGameState(EnumGameState _state)
	{
		gameState = _state;
	}

	/// <summary>
	/// The selection tool the local player holds, or null.
	/// </summary>
	public ItemOldSelectionTool GetSelectionTool()
	{
		return (ItemOldSelectionTool)FindObjectOfType(typeof(ItemOldSelectionTool));
	}

	public DynamicPrefabDecorator GetDynamicPrefabDecorator()
	{
		return ChunkProvider.GetDynamicPrefabDecorator();
	}

	/// <summary>
	/// The other sides set the block too: a client's change goes to its server, a server's to its
	/// clients.
	/// </summary>
	public void SetBlock(Vector3i _pos, BlockValue _blockValue, bool _bNotify)
	{
		World.SetBlock(_pos, _blockValue, _bNotify);
		if (connectionManager != null)
		{
			connectionManager.SendToOthers(NetworkNotificationType.BlocksChanged, new NetPackage_SetBlock(null, new List<BlockChangeInfo> { new BlockChangeInfo(_pos, _blockValue) }));
		}
	}

	/// <summary>
	/// Writes main.ttw with the world's time and bounds, and the changed chunks.
	/// </summary>
	public void SaveWorld()
	{
		// A client's world is the server's.
		if (World == null || !bSavingActive || Network.isClient)
		{
			return;
		}
		worldHeader.SetFrom(World, ChunkProvider);
		worldHeader.Save(saveDirectory + "/main.ttw");
		ChunkProvider.MakePersistent();
		Log.Out("Saved world, time " + World.worldTime);
	}

	/// <summary>
	/// Saves, stops the save thread and ends the program.
	/// </summary>
	public void Shutdown()
	{
		if (!bShutdown)
		{
			bShutdown = true;
			if (Network.isClient && ss.myEntityPlayerMP != null)
			{
				connectionManager.SendToServer(new NetPackage_PlayerData(ss.myPlayerId, ss.myEntityPlayerMP));
			}
			if (connectionManager != null)
			{
				connectionManager.Stop();
			}
			if (telnetServer != null)
			{
				telnetServer.Stop();
			}
			console.UnregisterLogCallback();
			pathFinderThread.StopWorkerThreads();
			StopChunkManager();
			SaveWorld();
			if (ChunkProvider is ChunkProviderGenerateFlat)
			{
				((ChunkProviderGenerateFlat)ChunkProvider).Cleanup();
			}
			World = null;
		}
		Application.Quit();
	}

	private void OnApplicationQuit()
	{
		if (!bShutdown)
		{
			Shutdown();
		}
	}

	/// <summary>
	/// The console and its telnet port go with the scene, and so does the path finder's thread.
	/// </summary>
	private void OnDestroy()
	{
		if (telnetServer != null)
		{
			telnetServer.Stop();
		}
		pathFinderThread.StopWorkerThreads();
		StopChunkManager();
		console.UnregisterLogCallback();
	}

	private void StopChunkManager()
	{
		if (m_ChunkManager != null)
		{
			m_ChunkManager.Stop();
		}
	}

	/// <summary>
	/// Shows the effect where it happens, for a short while; a dedicated server shows none.
	/// </summary>
	public void SpawnParticleEffect(ParticleEffect _pe, bool _bOnlyOnServer, int _entityIdThatCaused)
	{
		if (IsDedicatedServer)
		{
			return;
		}
		GameObject go = new GameObject(_pe.name);
		go.transform.position = _pe.pos;
		go.AddComponent<TemporaryObject>().life = 2f;
	}

	/// <summary>
	/// The dropped item, an entity, starts from the position at the velocity (blocks a second) and
	/// lies there until a player takes it or its lifetime is over.
	/// </summary>
	public void DropEntityItemServer(int _itemRawData, int _count, Vector3 _pos, Vector3 _velocity, float _lifetime, int _entityId)
	{
		EntityItem item = (EntityItem)EntityFactory.CreateEntity(World, EntityClass.FromString("item"), _pos);
		item.itemStack = new ItemStack(new ItemValue { type = _itemRawData & 0xFFFF, blockinst = (byte)(_itemRawData >> 16) }, _count);
		item.lifetime = _lifetime;
		item.SetMotion(_velocity.x * Time.deltaTime, _velocity.y * Time.deltaTime, _velocity.z * Time.deltaTime);
		World.SpawnEntityInWorld(item, false);
	}

	public void PlaySoundAtEntity(int _entityId, EnumAudioClip _clip, bool _bLoop)
	{
		PlaySoundAtEntity(_entityId, _clip, _bLoop ? EnumSoundPlayMode.Loop : EnumSoundPlayMode.OneShot, false);
	}

	/// <summary>
	/// The entity plays the clip where it stands, and the entities around hear it.
	/// </summary>
	public void PlaySoundAtEntity(int _entityId, EnumAudioClip _clip, EnumSoundPlayMode _playMode, bool _bOnlyLocal)
	{
		EntityBase entity = World.GetEntity(_entityId);
		if (entity != null)
		{
			entity.PlayAudio(audioManager.GetAudioClip(_clip), _playMode);
			noiseManager.OnSoundPlayedAtPosition(_entityId, entity.GetPosition(), _clip);
		}
	}

	/// <summary>
	/// A block's explosion: its size is Block.ExplosionRadius, and the block goes first when
	/// _bRemoveBlockAtExplPosition is set. The share of block damage at the centre and the
	/// rotation are the callers'; ExplosionDamage works the damage out itself.
	/// </summary>
	public void ExplosionServer(int _clrIdx, Vector3 _worldPos, Vector3i _blockPos, Quaternion _rotation, int[] _blocksToIgnore, int _entityId, float _blockDamagePercentAtCenter, bool _bRemoveBlockAtExplPosition)
	{
		if (_bRemoveBlockAtExplPosition)
		{
			World.SetBlockRPC(_blockPos, BlockValue.Air);
		}
		explode(_worldPos, Block.ExplosionRadius, _blocksToIgnore, _entityId);
	}

	public void ExplosionServer(Vector3 _worldPos, float _strength, int _entityId)
	{
		explode(_worldPos, _strength, new int[0], _entityId);
	}

	/// <summary>
	/// ExplosionDamage works out the blocks the explosion damages and destroys, and the server
	/// sets them, but for the blocks to ignore; the entities within its size take damage, up to
	/// Block.ExplosionForce at the centre.
	/// </summary>
	private void explode(Vector3 _worldPos, float _size, int[] _blocksToIgnore, int _entityId)
	{
		ExplosionDamage explosionDamage = new ExplosionDamage(World, World.GetEntity(_entityId), _worldPos.x, _worldPos.y, _worldPos.z, _size);
		explosionDamage.Explode(this, _entityId);
		foreach (BlockPosType damaged in explosionDamage.damagedBlocks.Values)
		{
			Vector3i pos = new Vector3i(damaged.x, damaged.y, damaged.z);
			if (System.Array.IndexOf(_blocksToIgnore, World.GetBlock(pos).Type) < 0)
			{
				World.SetBlockRPC(pos, damaged.blockValue);
			}
		}
		foreach (EntityBase entity in new List<EntityBase>(World.Entities.Values))
		{
			float distance = Vector3.Distance(entity.GetPosition(), _worldPos);
			if (distance < _size)
			{
				entity.DamageEntity(explosion, (int)(Block.ExplosionForce * (1f - distance / _size)), false);
			}
		}
		SpawnParticleEffect(new ParticleEffect("explosion", _worldPos, 1f, Color.white), false, _entityId);
	}

	/// <summary>
	/// The network view the game's RPCs go through: the one on this object, else one added now.
	/// </summary>
	public NetworkView GetRPCNetworkView()
	{
		return networkView ?? gameObject.AddComponent<NetworkView>();
	}

	/// <summary>
	/// Another peer's entity fired: the gun it holds here shows the nozzle's flash and smoke.
	/// </summary>
	[RPC]
	public void ShowGunFire(int _entityId)
	{
		ItemOldGun gun = heldGun(_entityId);
		if (gun != null)
		{
			gun.ShowGunFire();
		}
	}

	/// <summary>
	/// Another peer's entity reloads the gun it holds.
	/// </summary>
	[RPC]
	public void ReloadGun(int _entityId)
	{
		ItemOldGun gun = heldGun(_entityId);
		if (gun != null)
		{
			gun.ReloadGun();
		}
	}

	/// <summary>
	/// The gun object made for the stack the entity holds, or null.
	/// </summary>
	private ItemOldGun heldGun(int _entityId)
	{
		LivingEntity entity = World.GetEntity(_entityId) as LivingEntity;
		foreach (ItemOldGun gun in FindObjectsOfType(typeof(ItemOldGun)))
		{
			if (entity != null && gun.data == entity.inventory.GetItem(entity.inventory.holdingItemIdx))
			{
				return gun;
			}
		}
		return null;
	}

	/// <summary>
	/// A player asks to use the tile entity; it is his until he lets it go (TEUnlockServer),
	/// unless another player holds it. The local player's forge opens in the forge window.
	/// </summary>
	public bool TELockServer(Vector3i _blockPos, int _tileEntityId, int _entityIdThatOpened)
	{
		int holder;
		if (lockedTileEntities.TryGetValue(_blockPos, out holder) && holder != _entityIdThatOpened)
		{
			return false;
		}
		lockedTileEntities[_blockPos] = _entityIdThatOpened;
		TileEntityForge forge = World.GetTileEntity(_blockPos) as TileEntityForge;
		if (forge != null && ss.myEntityPlayerMP != null && _entityIdThatOpened == ss.myEntityPlayerMP.EntityId)
		{
			((GUIWindowForge)windowManager.GetWindow(GUIWindowForge.ID)).SetTileEntityForge(forge);
			windowManager.Open(GUIWindowForge.ID);
		}
		return true;
	}

	/// <summary>
	/// The tile entity is free again; a client tells its server.
	/// </summary>
	public void TEUnlockServer(int _clrIdx, Vector3i _blockPos, int _lootEntityId)
	{
		lockedTileEntities.Remove(_blockPos);
		if (Network.isClient)
		{
			connectionManager.SendToServer(new NetPackage_TEUnlockServer(_clrIdx, _blockPos.x, _blockPos.y, _blockPos.z, _lootEntityId));
		}
	}

	/// <summary>
	/// The spawn point is gone, so no player respawns there.
	/// </summary>
	public void SpawnPointRemoved(int _x, int _y, int _z)
	{
		foreach (EntityPlayer player in World.Players.Values)
		{
			player.SpawnPoints.Remove(new Vector3i(_x, _y, _z));
		}
	}

	public bool HasBlockParticleEffect(Vector3i _blockPos)
	{
		return blockParticleEffects.ContainsKey(_blockPos);
	}

	/// <summary>
	/// An effect that stays at the block, such as smoke, until the block removes it.
	/// </summary>
	public void SpawnBlockParticleEffect(Vector3i _blockPos, ParticleEffect _pe)
	{
		GameObject go = new GameObject(_pe.name);
		go.transform.position = _pe.pos;
		blockParticleEffects[_blockPos] = go;
	}

	public void RemoveBlockParticleEffect(Vector3i _blockPos)
	{
		GameObject go;
		if (blockParticleEffects.TryGetValue(_blockPos, out go))
		{
			Object.Destroy(go);
			blockParticleEffects.Remove(_blockPos);
		}
	}

	/// <summary>
	/// A client joins the server the prefs name, the address the player typed, and asks to enter;
	/// the server sends its world then.
	/// </summary>
	private void JoinServer()
	{
		try
		{
			int clientId = connectionManager.Connect(this, GamePrefs.GetString(GamePrefsEnum.GameConnectToServerIP), GamePrefs.GetInt(GamePrefsEnum.GameConnectToServerPort));
			connectionManager.SendToServer(new NetPackage_RequestToEnterGame(clientId, GamePrefs.GetString(GamePrefsEnum.PlayerName)));
		}
		catch (System.Exception e)
		{
			Log.Error("Could not join the server: " + e.Message);
		}
	}

	/// <summary>
	/// Where a player new to the game stands first: at the first start point, or else on the ground
	/// at the world's centre.
	/// </summary>
	private Vector3 spawnPosition()
	{
		if (World.PlayerStartPoints.Count > 0)
		{
			return World.blockToTransformPos(World.PlayerStartPoints[0]);
		}
		return new Vector3(0.5f, World.GetChunkFromWorldPos(Vector3i.zero).GetHeight(ChunkData.WrapToOffset(0, 0)), 0.5f);
	}

	private string playerDataPath(int _clientId)
	{
		return saveDirectory + "/Player/" + clientNames[_clientId] + ".ttp";
	}

	/// <summary>
	/// What the save keeps of the client's player; empty for a player new to the game.
	/// </summary>
	private PlayerDataFile loadPlayerData(int _clientId)
	{
		PlayerDataFile data = new PlayerDataFile();
		if (System.IO.File.Exists(playerDataPath(_clientId)))
		{
			using (System.IO.BinaryReader reader = new System.IO.BinaryReader(System.IO.File.OpenRead(playerDataPath(_clientId))))
			{
				data.Read(reader, 0);
			}
		}
		return data;
	}

	/// <summary>
	/// The server answers a client who asks to enter: its player's id and saved data, the world,
	/// the chunks around the spawn and the start points. The other clients hear of the player.
	/// </summary>
	public void RequestToEnterGame(int _clientId, string _playerName)
	{
		clientNames[_clientId] = _playerName;
		PlayerDataFile data = loadPlayerData(_clientId);
		PersistentPlayerData ppData;
		if (!persistentPlayers.Players.TryGetValue(_playerName, out ppData))
		{
			ppData = persistentPlayers.Players[_playerName] = new PersistentPlayerData(_playerName);
		}
		connectionManager.SendToClient(_clientId, new NetPackage_PlayerId(_clientId, 0, data));
		connectionManager.SendToClient(_clientId, new NetPackage_WorldInfo(((EnumConnectionMode)GamePrefs.GetInt(GamePrefsEnum.GameConnectionMode)).ToString(), GamePrefs.GetString(GamePrefsEnum.GameLevelName), GamePrefs.GetString(GamePrefsEnum.GameName), persistentPlayers, World.worldTime));
		connectionManager.SendToClient(_clientId, new NetPackage_ChunkClusterInfo(World.ChunkClusters[0]));
		Vector3i spawn = World.worldToBlockPos(data.bLoaded ? data.pos : spawnPosition());
		int range = GamePrefs.GetInt(GamePrefsEnum.OptionsChunksViewDim) / 2;
		for (int x = (spawn.x >> Chunk2.ChunkBlockXPow) - range; x <= (spawn.x >> Chunk2.ChunkBlockXPow) + range; x++)
		{
			for (int z = (spawn.z >> Chunk2.ChunkBlockZPow) - range; z <= (spawn.z >> Chunk2.ChunkBlockZPow) + range; z++)
			{
				Chunk chunk = World.ChunkCache.GetChunkSync(x, z);
				if (chunk != null)
				{
					connectionManager.SendToClient(_clientId, new NetPackage_Chunk(chunk));
				}
			}
		}
		connectionManager.SendToClient(_clientId, new NetPackage_WorldSpawnPoints(new SpawnPointList(World.PlayerStartPoints)));
		NetPackage_PersistentPlayerData login = new NetPackage_PersistentPlayerData(ppData, null, EnumPersistentPlayerDataReason.Login);
		login.senderId = _clientId;
		connectionManager.SendToAllConnectedClients(NetworkNotificationType.ClientsInfo, login);
	}

	/// <summary>
	/// The server spawns the client's player, where it left the game or at the spawn; the entity
	/// tracker shows it to the others, and them to it.
	/// </summary>
	public void RequestToSpawnPlayer(int _clientId, string _playerName, int _chunkViewDim, PlayerProfile _playerProfile)
	{
		PlayerDataFile data = loadPlayerData(_clientId);
		EntityPlayer player = (EntityPlayer)EntityFactory.CreateEntity(World, new EntityCreationData { entityClass = EntityClass.FromString("playerMale"), id = _clientId, pos = data.bLoaded ? data.pos : spawnPosition(), rot = data.rot });
		player.netConnection = connectionManager.GetConnection(_clientId);
		player.SetEntityName(_playerName);
		World.SpawnEntityInWorld(player, false);
	}

	/// <summary>
	/// The server keeps a client's player data in the save, under the player's name.
	/// </summary>
	public void SavePlayerData(int _clientId, PlayerDataFile _playerDataFile)
	{
		System.IO.Directory.CreateDirectory(saveDirectory + "/Player");
		using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(System.IO.File.Create(playerDataPath(_clientId))))
		{
			_playerDataFile.Write(writer);
		}
	}

	/// <summary>
	/// A block change that arrived: a server sets it as its own (the neighbours hear of it), a
	/// client as the server's copy.
	/// </summary>
	public void ChangeBlocks(string _persistentPlayerId, List<BlockChangeInfo> _blockChanges)
	{
		foreach (BlockChangeInfo change in _blockChanges)
		{
			World.SetBlock(change.pos, change.blockValue, !World.IsRemote());
		}
	}

	/// <summary>
	/// All clients but the one the change came from, and but _exceptThisEntityId's.
	/// </summary>
	public void SetBlocksOnClients(int _exceptThisEntityId, NetPackage_SetBlock _package)
	{
		if (_exceptThisEntityId != EntityBase.NoEntityId)
		{
			_package.senderId = _exceptThisEntityId;
		}
		connectionManager.SendToAllConnectedClients(NetworkNotificationType.BlocksChanged, _package);
	}

	public void PlayerId(int _id, int _teamNumber, PlayerDataFile _playerDataFile)
	{
		ss.myPlayerId = _id;
		ss.tempMyPlayerTeamNumber = _teamNumber;
		ss.tempMyPlayerDataFile = _playerDataFile;
	}

	public void WorldInfo(string _gameMode, string _levelName, string _gameName, PersistentPlayerList _playerList, ulong _ticks)
	{
		Log.Out("Joined game " + _gameName + " on world " + _levelName + " (" + _gameMode + ")");
		World.worldTime = _ticks;
		World.bEditor = Block.IsEditorMode = _gameMode == EnumConnectionMode.Server_EditMode.ToString();
		persistentPlayers = _playerList;
	}

	/// <summary>
	/// A client's world holds the server's chunk cluster and bounds.
	/// </summary>
	public void ChunkClusterInfo(string _name, int _idx, int _blockSize, int _layerMappingId, bool _variableSize, Vector2i _chunkMinPos, Vector2i _chunkMaxPos, string _parentTransformName, Vector3 _position, Quaternion _rotation)
	{
		World.ChunkCache = World.ChunkClusters[_idx] = new ChunkCluster { ClusterIdx = _idx, Name = _name, BlockSize = _blockSize, LayerMappingId = _layerMappingId, IsFixedSize = !_variableSize, ChunkMinPos = _chunkMinPos, ChunkMaxPos = _chunkMaxPos, ParentTransform = transform, Position = _position, Rotation = _rotation };
		World.posWorldMin = _chunkMinPos;
		World.posWorldMax = _chunkMaxPos;
	}

	/// <summary>
	/// The last of the server's answer: with the start points in, the client spawns its player and
	/// asks the server to spawn it there too.
	/// </summary>
	public void SetSpawnPointList(SpawnPointList _spawnPoints)
	{
		World.PlayerStartPoints = _spawnPoints;
		if (ss.myEntityPlayerMP == null)
		{
			connectionManager.SendToServer(new NetPackage_RequestToSpawnPlayer(ss.myPlayerId, GamePrefs.GetString(GamePrefsEnum.PlayerName), GamePrefs.GetInt(GamePrefsEnum.OptionsChunksViewDim), new PlayerProfile { PlayerClass = GamePrefs.GetString(GamePrefsEnum.OptionsPlayerClass), SkinIndex = GamePrefs.GetInt(GamePrefsEnum.OptionsPlayerSkinIndex) }));
			CreateLocalPlayer();
		}
	}

	public void RemoveChunk(long _chunkKey)
	{
		World.ChunkCache.RemoveChunk(_chunkKey);
	}

	/// <summary>
	/// Nothing in this game sends its config files to a client; one that came is told in the log.
	/// </summary>
	public void ConfigFileReceived(string _name, byte[] _data)
	{
		Log.Out("Config file " + _name + " received, " + _data.Length + " bytes");
	}

	public void ShowMessagePlayerDenied(string _reason)
	{
		MessageBoxWindow box = new MessageBoxWindow(null);
		box.Title = "Denied:";
		box.Message = _reason;
		windowManager.Open(box, false);
	}

	public void PersistentPlayerLogin(PersistentPlayerData _ppData)
	{
		persistentPlayers.Players[_ppData.PlayerId] = _ppData;
	}

	/// <summary>
	/// A player's ACL takes the other player in when he accepted its invite, and lets him go when
	/// removed.
	/// </summary>
	public void PersistentPlayerEvent(string _playerId, string _otherPlayerId, EnumPersistentPlayerDataReason _reason)
	{
		PersistentPlayerData data;
		if (persistentPlayers.Players.TryGetValue(_playerId, out data))
		{
			if (_reason == EnumPersistentPlayerDataReason.ACL_AcceptedInvite)
			{
				data.ACL.Add(_otherPlayerId);
			}
			else if (_reason == EnumPersistentPlayerDataReason.ACL_Removed)
			{
				data.ACL.Remove(_otherPlayerId);
			}
		}
	}

	/// <summary>
	/// The RPC is a message to the game manager named by its type, with the entity's id; the
	/// other sides run it too unless it is only local.
	/// </summary>
	public void SimpleRPC(int _entityId, SimpleRPCType _type, bool _bExeLocal, bool _bOnlyLocal)
	{
		if (_bExeLocal)
		{
			gameObject.SendMessage(_type.ToString(), _entityId, SendMessageOptions.DontRequireReceiver);
		}
		if (!_bOnlyLocal)
		{
			NetPackage_SimpleRPC package = new NetPackage_SimpleRPC(_entityId, _type);
			package.senderId = _entityId;
			connectionManager.SendToOthers(NetworkNotificationType.Effects, package);
		}
	}

	public IGameStateManager GetGameStateManager()
	{
		return this;
	}

	public void OnUpdateTick()
	{
		SetGameState(GameStats.Instance.gameState);
	}

	/// <summary>
	/// An item action's effects that a client's player made: the server shows them and sends them
	/// to the other clients.
	/// </summary>
	public void ItemActionEffectsServer(int _entityId, int _slotIdx, int _actionIdx, int _firingState, Vector3 _startPos, Vector3 _direction)
	{
		ItemActionEffectsClient(_entityId, _slotIdx, _actionIdx, _firingState, _startPos, _direction);
		NetPackage_ItemActionEffects package = new NetPackage_ItemActionEffects(_entityId, _slotIdx, _actionIdx, (ItemActionFiringState)_firingState, _startPos, _direction);
		package.senderId = _entityId;
		connectionManager.SendToAllConnectedClients(NetworkNotificationType.Effects, package);
	}

	/// <summary>
	/// The entity shows its attack.
	/// </summary>
	public void ItemActionEffectsClient(int _entityId, int _slotIdx, int _actionIdx, int _firingState, Vector3 _startPos, Vector3 _direction)
	{
		LivingEntity entity = World.GetEntity(_entityId) as LivingEntity;
		if (entity != null)
		{
			entity.gameObjectEntity.StartAnimationAttack();
		}
	}

	public void SpawnParticleEffectServer(ParticleEffect _pe, int _entityId)
	{
		SpawnParticleEffect(_pe, false, _entityId);
		NetPackage_ParticleEffect package = new NetPackage_ParticleEffect(_pe, _entityId);
		package.senderId = _entityId;
		connectionManager.SendToAllConnectedClients(NetworkNotificationType.Effects, package);
	}

	public void SpawnParticleEffectClient(ParticleEffect _pe, int _entityId)
	{
		SpawnParticleEffect(_pe, false, _entityId);
	}
}
