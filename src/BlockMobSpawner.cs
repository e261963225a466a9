/*
 * Attaches a TileEntityMobSpawner to the chunk when this block is placed and removes it when the
 * block goes. On each server tick the tile entity forgets spawned entities the world no longer
 * has. While fewer than Constants.cMaxEntitiesPerMobSpawner remain and a player is near, it may
 * spawn one "zombie02" above the block.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlockMobSpawner : Block
{
	public BlockMobSpawner()
	{
	}

	public override void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
        TileEntityMobSpawner tileEntity = new TileEntityMobSpawner(_chunk);
        // Add and remove both pass x and z through World.toBlockXZ with the same y, so
        // RemoveTileEntityAt finds the tile entity that AddTileEntity stored.
        tileEntity.localChunkPos = new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z));
        _chunk.AddTileEntity(tileEntity);
	}

    public override void OnBlockRemovedFromChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
		_chunk.RemoveTileEntityAt<TileEntityMobSpawner>((World)world, new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z)));
	}
}

public class TileEntityMobSpawner : TileEntity
{
    private List<int> spawnedEntityIds = new List<int>();

    public TileEntityMobSpawner(Chunk _chunk) : base(_chunk)
    {
    }

    public override void UpdateTick(World world)
    {
        // Spawning runs only on a world that is neither remote nor the editor, so remote clients
        // skip the whole tick.
        if (world.IsRemote() || world.IsEditor())
        {
            return;
        }

        // Dead ids are gathered first and removed afterwards, because removing from
        // spawnedEntityIds inside its own foreach would throw.
        List<int> list = new List<int>();
        foreach (int entityId in spawnedEntityIds)
        {
            EntityBase entity = world.GetEntity(entityId);
            if (entity == null)
            {
                list.Add(entityId);
            }
        }
        foreach (int entityId2 in list)
        {
            spawnedEntityIds.Remove(entityId2);
        }
        if (spawnedEntityIds.Count >= Constants.cMaxEntitiesPerMobSpawner)
        {
            return;
        }
        bool playerNearby = checkPlayerNearby(world, 16, 2, 5) != null;
        // Random.value above 0.75 happens about one time in four, so with a player near, roughly
        // every fourth tick adds an entity until the cap is reached.
        if ((playerNearby && UnityEngine.Random.value > 0.75f))
        {
            EntityBase entityZombie = EntityFactory.CreateEntity(world, EntityClass.FromString("zombie02"), World.blockToTransformPos(ToWorldPos()) + 1.5f*Vector3.up);
            world.SpawnEntityInWorld(entityZombie, false);
            spawnedEntityIds.Add(entityZombie.EntityId);
        }
    }

	public override void write(System.IO.BinaryWriter stream, bool _eStreamMode)
    {
		base.write(stream, _eStreamMode);
	}

    public override TileEntityType GetTileEntityType()
    {
        return TileEntityType.MobSpawner;
    }
}
