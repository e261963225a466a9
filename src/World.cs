using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's world: its chunks (through Chunk2), its bounds in chunks, the world time and the
/// block ticks.
/// </summary>
public class World : Chunk2
{
	/// <summary>
	/// The world time in ticks; a day is 24000 ticks.
	/// </summary>
	public ulong worldTime;

	/// <summary>
	/// The bounds of the world in chunks, x and z, both ends included.
	/// </summary>
	public Vector2i posWorldMin;

	public Vector2i posWorldMax;

	public BlockTickScheduler TickScheduler;

	/// <summary>
	/// The tick timer: how far the current tick has gone, for drawing entities between ticks.
	/// </summary>
	public TickTimer tickTimer = new TickTimer();

	/// <summary>
	/// Set: fire goes out at once everywhere.
	/// </summary>
	public bool bExtinguishFires;

	/// <summary>
	/// Set: a jetpack uses up no fuel.
	/// </summary>
	public bool bInfiniteJetpackFuel;

	/// <summary>
	/// The id the next new entity gets.
	/// </summary>
	public int nextEntityID;

	public Dictionary<int, EntityBase> Entities = new Dictionary<int, EntityBase>();

	public Dictionary<int, EntityPlayer> Players = new Dictionary<int, EntityPlayer>();

	private IGameStateManager gameStateManager;

	/// <summary>
	/// The world's chunk clusters: it has one, its ChunkCache, which a client gets from the server.
	/// </summary>
	public ChunkCluster[] ChunkClusters = new ChunkCluster[1];

	/// <summary>
	/// On a server, it sends the entities to the players who see them.
	/// </summary>
	public EntityTracker entityTracker;

	public AIDirector aiDirector;

	/// <summary>
	/// The quest item and the sky's state, as the server sends them.
	/// </summary>
	public ItemInstance questItem;

	public SkyManager skyManager;

	public World(GameManager _gameManager, WorldChunkCache _chunkCache, IGameStateManager _gameStateManager, bool _bEditor)
	{
		gameManager = _gameManager;
		ChunkCache = _chunkCache;
		gameStateManager = _gameStateManager;
		bEditor = _bEditor;
		TickScheduler = new BlockTickScheduler(this);
		ChunkClusters[0] = _chunkCache as ChunkCluster;
		aiDirector = new AIDirector(this);
	}

	public AudioManager audioManager
	{
		get { return gameManager == null ? null : gameManager.audioManager; }
	}

	public EntityPlayerMP GetLocalPlayer()
	{
		return gameManager.ss.myEntityPlayerMP;
	}

	public int GetLocalPlayerId()
	{
		return gameManager.ss.myPlayerId;
	}

	public void SetGameWorldState(GameWorldState _state)
	{
		worldTime = _state.worldTime;
	}

	/// <summary>
	/// The bottom centre of the block.
	/// </summary>
	public static Vector3 blockToTransformPos(Vector3i _blockPos)
	{
		return new Vector3(_blockPos.x + 0.5f, _blockPos.y, _blockPos.z + 0.5f);
	}

	public static Vector3i worldToBlockPos(Vector3 _pos)
	{
		return new Vector3i(Mathf.FloorToInt(_pos.x), Mathf.FloorToInt(_pos.y), Mathf.FloorToInt(_pos.z));
	}

	public static int toBlockXZ(int _v)
	{
		return _v & ChunkBlockXMask;
	}

	public static int toBlockY(int _v)
	{
		return _v & ChunkBlockYDimM1;
	}

	/// <summary>
	/// True when every chunk of the box is loaded and the box reaches into the world's heights.
	/// </summary>
	public bool IsAreaLoaded(int _minX, int _minY, int _minZ, int _maxX, int _maxY, int _maxZ)
	{
		if (_maxY < 0 || _minY >= ChunkBlockYDim)
		{
			return false;
		}
		for (int x = _minX >> ChunkBlockXPow; x <= _maxX >> ChunkBlockXPow; x++)
		{
			for (int z = _minZ >> ChunkBlockZPow; z <= _maxZ >> ChunkBlockZPow; z++)
			{
				if (ChunkCache.GetChunkSync(x, z) == null)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// One world tick: the time advances, the scheduled and random block ticks and the tile
	/// entities of the active chunks run, and the entities update.
	/// </summary>
	public void Tick(System.Collections.Generic.HashSet<long> _activeChunks, EntityPlayer _player)
	{
		worldTime++;
		TickCounter.Instance.Ticks++;
		TickScheduler.Tick(_activeChunks, _player);
		foreach (long key in _activeChunks)
		{
			Chunk chunk = ChunkCache.GetChunkSync(key);
			foreach (TileEntity te in chunk == null ? new List<TileEntity>() : chunk.GetTileEntities())
			{
				te.UpdateTick(this);
			}
		}
		TickEntities(_player);
		if (entityTracker != null)
		{
			entityTracker.UpdateTrackers();
		}
	}

	/// <summary>
	/// The entity joins the world and the entity list of its chunk. _bRemote: it came from the
	/// server.
	/// </summary>
	public void SpawnEntityInWorld(EntityBase _entity, bool _bRemote)
	{
		Entities[_entity.EntityId] = _entity;
		if (_entity is EntityPlayer)
		{
			Players[_entity.EntityId] = (EntityPlayer)_entity;
		}
		AddToChunk(_entity);
		if (entityTracker != null)
		{
			entityTracker.TrackEntity(_entity);
		}
	}

	/// <summary>
	/// The biome at the block column: a flat world is all one biome, the first of biomes.xml.
	/// </summary>
	public BiomeDefinition GetBiome(int _x, int _z)
	{
		return BiomesFromXml.biomes[0];
	}

	/// <summary>
	/// The tile entity of the block, or null.
	/// </summary>
	public TileEntity GetTileEntity(Vector3i _blockPos)
	{
		Chunk chunk = GetChunkFromWorldPos(_blockPos);
		return chunk == null ? null : chunk.GetTileEntities().Find(te => te.ToWorldPos() == _blockPos);
	}

	public TileEntity GetTileEntity(int _clrIdx, Vector3i _blockPos)
	{
		return GetTileEntity(_blockPos);
	}

	/// <summary>
	/// The tile entity that belongs to the entity: its loot container.
	/// </summary>
	public TileEntity GetTileEntity(int _entityId)
	{
		EntityBase entity = GetEntity(_entityId);
		return entity == null ? null : entity.LootContainer;
	}

	public EntityBase GetEntity(int _id)
	{
		EntityBase entity;
		Entities.TryGetValue(_id, out entity);
		return entity;
	}

	/// <summary>
	/// The entities of the chunks the provider reloaded (ReloadAllChunks), which are to leave the
	/// world, since the chunks bring their saved ones again.
	/// </summary>
	public List<EntityBase> entitiesToUnload = new List<EntityBase>();

	/// <summary>
	/// The entities leave the world, and the list is emptied.
	/// </summary>
	public void UnloadEntities(List<EntityBase> _entities)
	{
		foreach (EntityBase entity in _entities)
		{
			RemoveEntity(entity.EntityId);
		}
		_entities.Clear();
	}

	/// <summary>
	/// The entity leaves the world and is unloaded.
	/// </summary>
	public void RemoveEntity(int _id)
	{
		EntityBase entity = GetEntity(_id);
		if (entity != null)
		{
			Entities.Remove(_id);
			Players.Remove(_id);
			RemoveFromChunk(entity);
			entity.onEntityUnload();
			if (entityTracker != null)
			{
				entityTracker.UntrackEntity(entity);
			}
		}
	}

	private List<EntityBase> ChunkEntityList(EntityBase _entity, bool _bCreate)
	{
		Chunk chunk = GetChunkFromWorldPos(_entity.GetBlockPosition());
		if (chunk == null)
		{
			return null;
		}
		int layer = Mathf.Clamp(_entity.GetBlockPosition().y >> 4, 0, chunk.EntityLists.Length - 1);
		if (chunk.EntityLists[layer] == null && _bCreate)
		{
			chunk.EntityLists[layer] = new List<EntityBase>();
		}
		return chunk.EntityLists[layer];
	}

	private void AddToChunk(EntityBase _entity)
	{
		List<EntityBase> list = ChunkEntityList(_entity, true);
		if (list != null)
		{
			list.Add(_entity);
			// The chunk keeps the entity when it is saved.
			GetChunkFromWorldPos(_entity.GetBlockPosition()).NeedsSaveToDisk |= _entity.IsSavedToChunk();
		}
	}

	private void RemoveFromChunk(EntityBase _entity)
	{
		List<EntityBase> list = ChunkEntityList(_entity, false);
		if (list != null)
		{
			list.Remove(_entity);
		}
	}

	/// <summary>
	/// Each entity keeps the position it had, updates, and moves to the list of the chunk it is
	/// now in; those marked to unload leave the world. A client updates its own player only: the
	/// server moves the others.
	/// </summary>
	private void TickEntities(EntityPlayer _player)
	{
		foreach (EntityBase entity in new List<EntityBase>(Entities.Values))
		{
			entity.SetLastTickPos(entity.GetPosition());
			RemoveFromChunk(entity);
			if (!IsRemote() || entity == _player)
			{
				entity.OnUpdate();
			}
			AddToChunk(entity);
			if (entity.IsMarkedForUnload())
			{
				RemoveEntity(entity.EntityId);
			}
		}
	}

	/// <summary>
	/// A path for the entity to the block, or to where it gets nearest, found by PathFinder over
	/// the chunks within _distance; null when it gets no nearer.
	/// </summary>
	public PathFollower CreatePathTo(EntityBase _entity, int _x, int _y, int _z, float _distance, bool _isWoodenDoorAllowed, bool _isMovementBlockAllowed, bool _avoidsWater, bool _canEntityDrown)
	{
		return PathFinderFor(_entity, _distance, _isWoodenDoorAllowed, _isMovementBlockAllowed, _avoidsWater, _canEntityDrown).CreatePathTo(_entity, _x, _y, _z, _distance);
	}

	public PathFollower CreatePathTo(EntityBase _entity, EntityBase _target, float _distance, bool _isWoodenDoorAllowed, bool _isMovementBlockAllowed, bool _avoidsWater, bool _canEntityDrown)
	{
		return PathFinderFor(_entity, _distance, _isWoodenDoorAllowed, _isMovementBlockAllowed, _avoidsWater, _canEntityDrown).CreatePathTo(_entity, _target, _distance);
	}

	private PathFinder PathFinderFor(EntityBase _entity, float _distance, bool _isWoodenDoorAllowed, bool _isMovementBlockAllowed, bool _avoidsWater, bool _canEntityDrown)
	{
		int range = (int)_distance + 8;
		Vector3i pos = _entity.GetBlockPosition();
		ChunkBlockCache cache = new ChunkBlockCache(((pos.x + range) >> 4) - ((pos.x - range) >> 4) + 1);
		cache.Init(this, pos.x - range, pos.y - range, pos.z - range, pos.x + range, pos.y + range, pos.z + range);
		return new PathFinder(cache, _isWoodenDoorAllowed, _isMovementBlockAllowed, _avoidsWater, _canEntityDrown);
	}

	/// <summary>
	/// A random free ground cell within _distance blocks of a random player.
	/// </summary>
	public bool FindRandomSpawnPointNearRandomPlayer(int _distance, out int _x, out int _y, out int _z)
	{
		_x = _y = _z = 0;
		if (Players.Count == 0)
		{
			return false;
		}
		EntityPlayer player = new List<EntityPlayer>(Players.Values)[rand.Next(Players.Count)];
		Vector3i pos = player.GetBlockPosition();
		_x = pos.x + rand.Next(-_distance, _distance + 1);
		_z = pos.z + rand.Next(-_distance, _distance + 1);
		Chunk chunk = GetChunkFromWorldPos(new Vector3i(_x, 0, _z));
		if (chunk == null)
		{
			return false;
		}
		_y = chunk.GetHeight(ChunkData.WrapToOffset(_x & ChunkBlockXMask, _z & ChunkBlockZDimM1));
		return true;
	}

	/// <summary>
	/// Adds the collision boxes of the blocks that overlap the box to the list.
	/// </summary>
	public void GetCollidingAABB(EntityBase _entity, BoundingBox _box, System.Collections.Generic.List<BoundingBox> _list)
	{
		for (int x = Mathf.FloorToInt(_box.minX); x < Mathf.FloorToInt(_box.maxX + 1f); x++)
		{
			for (int y = Mathf.FloorToInt(_box.minY) - 1; y < Mathf.FloorToInt(_box.maxY + 1f); y++)
			{
				for (int z = Mathf.FloorToInt(_box.minZ); z < Mathf.FloorToInt(_box.maxZ + 1f); z++)
				{
					BlockValue blockValue = GetBlock(x, y, z);
					if (Block.Blocks[blockValue.Type].HasCollision)
					{
						Block.Blocks[blockValue.Type].GetCollisionBoxesIntersecting(blockValue, x, y, z, 0f, _box, _list);
					}
				}
			}
		}
	}

	/// <summary>
	/// True when a block of the material lies in the box.
	/// </summary>
	public bool IsMaterialInBox(BoundingBox _box, BlockMaterial _material)
	{
		return FindInBox(_box, b => b.Material == _material);
	}

	/// <summary>
	/// True when the entity's box is in the material.
	/// </summary>
	public bool IsEntityInMaterial(BoundingBox _box, BlockMaterial _material, EntityBase _entity)
	{
		return IsMaterialInBox(_box, _material);
	}

	/// <summary>
	/// True when any liquid lies in the box.
	/// </summary>
	public bool IsLiquidInBox(BoundingBox _box)
	{
		return FindInBox(_box, b => b.Material.IsLiquid);
	}

	private bool FindInBox(BoundingBox _box, System.Predicate<Block> _match)
	{
		for (int x = Mathf.FloorToInt(_box.minX); x < Mathf.FloorToInt(_box.maxX + 1f); x++)
		{
			for (int y = Mathf.FloorToInt(_box.minY); y < Mathf.FloorToInt(_box.maxY + 1f); y++)
			{
				for (int z = Mathf.FloorToInt(_box.minZ); z < Mathf.FloorToInt(_box.maxZ + 1f); z++)
				{
					if (_match(Block.Blocks[GetBlock(x, y, z).Type]))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// True when the chunk of the block is loaded.
	/// </summary>
	public bool IsChunkLoadedAt(int _x, int _y, int _z)
	{
		return GetChunkFromWorldPos(new Vector3i(_x, _y, _z)) != null;
	}
}
