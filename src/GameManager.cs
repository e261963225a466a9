using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives in the game scene "Scene1": loads the static data, opens the world of the save named by
/// the prefs GameLevelName and GameName, loads its chunks and ticks it once a fixed update;
/// saves on Shutdown and when the application quits. A hosted game has a local player.
/// </summary>
public class GameManager : MonoBehaviour, IGameManager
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
		// The console is also served over telnet, on the port after the game's.
		telnetServer = new NetTelnetServer(console, GamePrefs.GetInt(GamePrefsEnum.GameServerPort) + 1);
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
		World = new World(this, new WorldChunkCache(), null, false);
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
		EntityPlayerMP player = (EntityPlayerMP)EntityFactory.CreateEntity(World, EntityClass.FromString("playerMale"), Vector3.zero);
		ss.myEntityPlayerMP = player;
		ss.myPlayerId = player.EntityId;
		World.SpawnEntityInWorld(player, false);
		player.EnableCamera(true);
		player.Respawn(RespawnType.NewGame);
	}

	private void FixedUpdate()
	{
		if (World != null)
		{
			World.Tick(activeChunks, ss.myEntityPlayerMP);
		}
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

	public void SetBlock(Vector3i _pos, BlockValue _blockValue, bool _bNotify)
	{
		World.SetBlock(_pos, _blockValue, _bNotify);
	}

	/// <summary>
	/// Writes main.ttw with the world's time and bounds, and the changed chunks.
	/// </summary>
	public void SaveWorld()
	{
		if (World == null || !bSavingActive)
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
			telnetServer.Stop();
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
		telnetServer.Stop();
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
	/// A player asks to use the tile entity; it is his until he lets it go (TEUnlockServer),
	/// unless another player holds it.
	/// </summary>
	public bool TELockServer(Vector3i _blockPos, int _tileEntityId, int _entityIdThatOpened)
	{
		int holder;
		if (lockedTileEntities.TryGetValue(_blockPos, out holder) && holder != _entityIdThatOpened)
		{
			return false;
		}
		lockedTileEntities[_blockPos] = _entityIdThatOpened;
		return true;
	}

	public void TEUnlockServer(Vector3i _blockPos)
	{
		lockedTileEntities.Remove(_blockPos);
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
}
