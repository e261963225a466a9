using UnityEngine;
using System.Collections.Generic;

public class BlockMobSpawner : Block
{
	public BlockMobSpawner()
	{
	}

	public override void OnBlockAddedToChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
	{
        _chunk.AddTileEntity(new TileEntityMobSpawner(_chunk, new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z)), 0));
	}

    public override void OnBlockRemovedFromChunk(Chunk2 world, Chunk _chunk, int _x, int _y, int _z, BlockValue _blockValue)
    {
		_chunk.RemoveTileEntityAt<TileEntityMobSpawner>((World)world, new Vector3i(World.toBlockXZ(_x), _y, World.toBlockXZ(_z)));
	}
}

public class TileEntityMobSpawner : TileEntity
{
    private List<int> spawnedEntityIds = new List<int>();

    public TileEntityMobSpawner(Chunk _chunk, Vector3i _pos, int _entityId) : base(_chunk, _pos, _entityId)
    {
    }

    public override void UpdateTick(World world)
    {
        if (world.IsRemoteClient || world.IsEditor)
        {
            return;
        }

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
        if ((playerNearby && UnityEngine.Random.value > 0.75f))
        {
            EntityBase entityZombie = EntityFactory.CreateEntity(world, EntityClass.FromString("zombie02"), World.blockToTransformPos(ToWorldPos()) + 1.5f*Vector3.up);
            world.SpawnEntityInWorld(entityZombie, false);
            spawnedEntityIds.Add(entityZombie.EntityId);
        }
    }

    public static TileEntity Read(System.IO.BinaryReader stream, Chunk _chunk, Vector3i _position, int _entityId)
    {
        TileEntityMobSpawner tileEntity = new TileEntityMobSpawner(_chunk, _position, _entityId);
        return tileEntity;
    }

	public override void write(System.IO.BinaryWriter stream)
    {
		base.write(stream);
	}

    public override TileEntityType GetTileEntityType()
    {
        return TileEntityType.MobSpawner;
    }
}
