using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chunks of a flat world: read from the level's or the game's Region folder when saved there,
/// else generated: stone, three layers of dirt and grass on top. Every chunk it gives is added
/// to the world's chunk cache, its blocks' OnBlockAddedToChunk run and its saved entities spawn.
/// </summary>
public class ChunkProviderGenerateFlat : IChunkProvider
{
	public const int cGroundHeight = 64;

	public RegionFileCache RegionFileCache;

	private World world;

	private DynamicPrefabDecorator prefabDecorator = new DynamicPrefabDecorator();

	private DynamicEntitySpawnerDecorator entitySpawnerDecorator = new DynamicEntitySpawnerDecorator();

	private int dim;

	private string levelName;

	private string gameName;

	private bool bDecorationsEnabled = true;

	public ChunkProviderGenerateFlat(int _dim, string _levelName, string _gameName)
	{
		dim = _dim;
		levelName = _levelName;
		gameName = _gameName;
	}

	public void Init(World _world)
	{
		world = _world;
		// The blocks it builds with come from the static data, which the menu has not loaded yet
		// when it makes a flat world.
		if (Block.Blocks == null)
		{
			WorldStaticData.Init(false, new GameObject("MeshDescriptionCollection").AddComponent<MeshDescriptionCollection>(), GameManager.IsDedicatedServer);
		}
		prefabDecorator.Init(_world, GamePaths.GetPath("Data/Worlds") + "/" + levelName);
		RegionFileCache = new RegionFileCache(GamePaths.GetPath("Data/Worlds") + "/" + levelName + "/Region", RegionFileCache.MakeSaveDirName(levelName, gameName), dim * dim + 1, true);
	}

	public Chunk GetChunk(int _x, int _z)
	{
		long key = WorldChunkCache.makeKey(_x, _z);
		Chunk chunk = world.ChunkCache.GetChunkSync(key);
		if (chunk != null)
		{
			return chunk;
		}
		chunk = RegionFileCache.GetChunk(key);
		if (chunk == null)
		{
			chunk = Generate(_x, _z);
		}
		RegionFileCache.RemoveChunk(key);
		world.ChunkCache.AddChunk(chunk);
		// The blocks of the chunk hear that they are in the world now.
		Vector3i pos = chunk.GetWorldPos();
		for (int y = 0; y < Chunk2.ChunkBlockYDim; y++)
		{
			for (int i = 0; chunk.GetChunkBlockLayer(y) != null && i < Chunk2.ChunkBlockXDim * Chunk2.ChunkBlockZDim; i++)
			{
				BlockValue blockValue = chunk.GetChunkBlockLayer(y).GetBlock(i);
				Block.Blocks[blockValue.Type].OnBlockAddedToChunk(world, chunk, pos.x + ChunkData.GetLocalX(i), y, pos.z + ChunkData.GetLocalZ(i), blockValue);
			}
		}
		// So do the entities saved with it.
		foreach (EntityCreationData ecd in chunk.entityStubs)
		{
			world.SpawnEntityInWorld(EntityFactory.CreateEntity(world, ecd), false);
		}
		chunk.entityStubs.Clear();
		return chunk;
	}

	private Chunk Generate(int _x, int _z)
	{
		Chunk chunk = ChunkMemoryPools.PoolChunks.AllocSync(true);
		chunk.X = _x;
		chunk.Z = _z;
		BlockValue stone = ItemBase.GetItem("stone").ToBlockValue(), dirt = ItemBase.GetItem("dirt").ToBlockValue(), grass = ItemBase.GetItem("grass").ToBlockValue();
		for (int x = 0; x < Chunk2.ChunkBlockXDim; x++)
		{
			for (int z = 0; z < Chunk2.ChunkBlockZDim; z++)
			{
				for (int y = 0; y < cGroundHeight; y++)
				{
					chunk.SetBlock(x, y, z, y == cGroundHeight - 1 ? grass : y >= cGroundHeight - 4 ? dirt : stone);
				}
			}
		}
		return chunk;
	}

	/// <summary>
	/// Writes the changed chunks of the world and of the cache and waits until they are on disk.
	/// </summary>
	public void MakePersistent()
	{
		RegionFileCache.MakePersistent(world.ChunkCache, false);
		RegionFileCache.WaitSaveDone();
	}

	/// <summary>
	/// A flat world has no prefabs.
	/// </summary>
	public DynamicPrefabDecorator GetDynamicPrefabDecorator()
	{
		return prefabDecorator;
	}

	public DynamicEntitySpawnerDecorator GetDynamicEntitySpawnerDecorator()
	{
		return entitySpawnerDecorator;
	}

	/// <summary>
	/// Whether the chunks it makes are decorated; those of a flat world have no decorations.
	/// </summary>
	public bool IsDecorationsEnabled()
	{
		return bDecorationsEnabled;
	}

	public void SetDecorationsEnabled(bool _bEnabled)
	{
		bDecorationsEnabled = _bEnabled;
	}

	/// <summary>
	/// Drops the chunks in memory and loads them again, from the save or made anew, so what changed
	/// since the last save is lost. Their entities but the players go to World.entitiesToUnload, to leave the
	/// world, as the chunks bring their saved ones again.
	/// </summary>
	public void ReloadAllChunks()
	{
		foreach (Chunk chunk in world.ChunkCache.GetChunkArray())
		{
			foreach (List<EntityBase> entities in chunk.EntityLists)
			{
				world.entitiesToUnload.AddRange(entities == null ? new List<EntityBase>() : entities.FindAll(e => !(e is EntityPlayer)));
			}
			world.ChunkCache.RemoveChunk(chunk.Key);
			GetChunk(chunk.X, chunk.Z);
		}
	}

	public void Cleanup()
	{
		RegionFileCache.Cleanup();
	}
}
