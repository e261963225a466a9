using System;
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
	public TickTimer aen = new TickTimer();

	/// <summary>
	/// Set: fire goes out at once everywhere.
	/// </summary>
	public bool CA5AA;

	private IGameStateManager gameStateManager;

	public World(GameManager _gameManager, WorldChunkCache _chunkCache, IGameStateManager _gameStateManager, bool _bEditor)
	{
		gameManager = _gameManager;
		ChunkCache = _chunkCache;
		gameStateManager = _gameStateManager;
		bEditor = _bEditor;
		TickScheduler = new BlockTickScheduler(this);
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
	/// One world tick: the time advances and the scheduled and random block ticks of the active
	/// chunks run.
	/// </summary>
	public void Tick(System.Collections.Generic.HashSet<long> _activeChunks, EntityPlayer _player)
	{
		worldTime++;
		TickScheduler.Tick(_activeChunks, _player);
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
	public bool BA5AA(BoundingBox _box, BlockMaterial _material)
	{
		return FindInBox(_box, b => b.Material == _material);
	}

	/// <summary>
	/// True when the entity's box is in the material.
	/// </summary>
	public bool afu(BoundingBox _box, BlockMaterial _material, EntityBase _entity)
	{
		return BA5AA(_box, _material);
	}

	/// <summary>
	/// True when any liquid lies in the box.
	/// </summary>
	public bool aft(BoundingBox _box)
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
	public bool afc(int _x, int _y, int _z)
	{
		return GetChunkFromWorldPos(new Vector3i(_x, _y, _z)) != null;
	}
}
