using System;
using UnityEngine;

/// <summary>
/// The block world made of chunks: the chunk dimensions, and block access through the chunks of
/// ChunkCache. World derives from it.
/// </summary>
public class Chunk2 : IBlockAccess
{
	public static int ChunkBlockXPow = 4;

	public static int ChunkBlockYPow = 8;

	public static int ChunkBlockZPow = 4;

	public static int ChunkBlockXDim = 1 << ChunkBlockXPow;

	public static int ChunkBlockYDim = 1 << ChunkBlockYPow;

	public static int ChunkBlockZDim = 1 << ChunkBlockZPow;

	public static int ChunkBlockXDimM1 = ChunkBlockXDim - 1;

	public static int ChunkBlockYDimM1 = ChunkBlockYDim - 1;

	public static int ChunkBlockZDimM1 = ChunkBlockZDim - 1;

	public static int ChunkBlockXMask = ChunkBlockXDim - 1;

	public static int NumberOfLightShades = 16;

	/// <summary>
	/// The height of the sea round the level, a block below the flat world's ground.
	/// </summary>
	public static int WaterLevel = 63;

	public WorldChunkCache ChunkCache;

	protected System.Random rand = new System.Random();

	protected GameManager gameManager;

	public bool bEditor;

	public GameManager GetGameManager()
	{
		return gameManager;
	}

	public bool IsEditor()
	{
		return bEditor;
	}

	/// <summary>
	/// A client of a server holds a copy of the world: blocks change and tick on the server only.
	/// </summary>
	public bool IsRemote()
	{
		return Network.isClient;
	}

	/// <summary>
	/// Changes a block of a loaded chunk: the old block's chunk hook and the new one's run, or the
	/// value-changed hook when the type stays, the chunk is marked modified, and with _bNotify the six neighbours hear of it. False when the
	/// chunk is not loaded.
	/// </summary>
	public bool SetBlock(Vector3i _pos, BlockValue _blockValue, bool _bNotify)
	{
		Chunk chunk = _pos.y < 0 || _pos.y >= ChunkBlockYDim ? null : GetChunkFromWorldPos(_pos);
		if (chunk == null)
		{
			return false;
		}
		int x = World.toBlockXZ(_pos.x), z = World.toBlockXZ(_pos.z);
		BlockValue old = chunk.GetBlock(x, _pos.y, z);
		if (old.Type != _blockValue.Type)
		{
			Block.Blocks[old.Type].OnBlockRemovedFromChunk(this, chunk, _pos.x, _pos.y, _pos.z, old);
		}
		chunk.SetBlock(x, _pos.y, z, _blockValue);
		if (old.Type != _blockValue.Type)
		{
			Block.Blocks[_blockValue.Type].OnBlockAddedToChunk(this, chunk, _pos.x, _pos.y, _pos.z, _blockValue);
		}
		else
		{
			Block.Blocks[old.Type].OnBlockValueChanged(this, chunk, _pos.x, _pos.y, _pos.z, old, _blockValue);
		}
		if (_bNotify)
		{
			Vector3i[] sides = { new Vector3i(1, 0, 0), new Vector3i(-1, 0, 0), new Vector3i(0, 1, 0), new Vector3i(0, -1, 0), new Vector3i(0, 0, 1), new Vector3i(0, 0, -1) };
			foreach (Vector3i side in sides)
			{
				Block.Blocks[GetBlock(_pos + side).Type].OnNeighborChanged((World)this, _pos + side, _blockValue, old, _pos);
			}
		}
		return true;
	}

	/// <summary>
	/// Blocks change on the server, which tells the clients through the game manager.
	/// </summary>
	public void SetBlockRPC(Vector3i _pos, BlockValue _blockValue)
	{
		if (gameManager != null)
		{
			gameManager.SetBlock(_pos, _blockValue, true);
		}
		else
		{
			SetBlock(_pos, _blockValue, true);
		}
	}


	/// <summary>
	/// The chunk at chunk coordinates; chunks span the whole height, so _y is 0.
	/// </summary>
	public Chunk GetChunk(int _x, int _y, int _z)
	{
		return ChunkCache.GetChunkSync(_x, _z);
	}

	public System.Collections.Generic.List<Vector3i> PlayerStartPoints = new System.Collections.Generic.List<Vector3i>();

	public void AddPlayerStartPoint(Vector3i _pos)
	{
		PlayerStartPoints.Add(_pos);
	}

	public void RemovePlayerStartPoint(Vector3i _pos)
	{
		PlayerStartPoints.Remove(_pos);
	}

	public Chunk GetChunkFromWorldPos(Vector3i _blockPos)
	{
		return ChunkCache.GetChunkSync(_blockPos.x >> ChunkBlockXPow, _blockPos.z >> ChunkBlockZPow);
	}

	/// <summary>
	/// True when the eight chunks around the chunk are loaded.
	/// </summary>
	public bool NeighbourChunksLoaded(Chunk _chunk)
	{
		for (int x = -1; x <= 1; x++)
		{
			for (int z = -1; z <= 1; z++)
			{
				if (ChunkCache.GetChunkSync(_chunk.X + x, _chunk.Z + z) == null)
				{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Outside the heights or in a chunk that is not loaded the block is air.
	/// </summary>
	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		Chunk chunk = _y < 0 || _y >= ChunkBlockYDim ? null : ChunkCache.GetChunkSync(_x >> ChunkBlockXPow, _z >> ChunkBlockZPow);
		return chunk == null ? BlockValue.Air : chunk.GetBlock(_x & ChunkBlockXMask, _y, _z & ChunkBlockZDimM1);
	}

	public BlockValue GetBlock(Vector3i _pos)
	{
		return GetBlock(_pos.x, _pos.y, _pos.z);
	}

	public byte GetStability(int _x, int _y, int _z)
	{
		Chunk chunk = _y < 0 || _y >= ChunkBlockYDim ? null : ChunkCache.GetChunkSync(_x >> ChunkBlockXPow, _z >> ChunkBlockZPow);
		return chunk == null ? (byte)0 : chunk.GetStability(_x & ChunkBlockXMask, _y, _z & ChunkBlockZDimM1);
	}

	/// <summary>
	/// Sun light reaches a block at or above the column height; block light is the brightest
	/// light shade of the block and its six neighbours, less one a step. Both are 0..15.
	/// </summary>
	public Lighting GetLighting(int _x, int _y, int _z)
	{
		Chunk chunk = GetChunkFromWorldPos(new Vector3i(_x, _y, _z));
		// The mesh builder counts plants in a column's height: the sun shines through them.
		int top = _y;
		while (chunk != null && top < chunk.GetHeight(ChunkData.WrapToOffset(_x & ChunkBlockXMask, _z & ChunkBlockZDimM1)) && Block.LightOpacities[GetBlock(_x, top, _z).Type] == 0)
		{
			top++;
		}
		byte sun = (byte)(chunk == null || top >= chunk.GetHeight(ChunkData.WrapToOffset(_x & ChunkBlockXMask, _z & ChunkBlockZDimM1)) ? NumberOfLightShades - 1 : 0);
		int block = LightValue(GetBlock(_x, _y, _z));
		for (int i = 0; i < 6; i++)
		{
			int dx = i == 0 ? -1 : i == 1 ? 1 : 0, dy = i == 2 ? -1 : i == 3 ? 1 : 0, dz = i == 4 ? -1 : i == 5 ? 1 : 0;
			block = Math.Max(block, LightValue(GetBlock(_x + dx, _y + dy, _z + dz)) - 1);
		}
		return new Lighting(sun, (byte)block);
	}

	private static int LightValue(BlockValue _blockValue)
	{
		return Block.Blocks[_blockValue.Type].GetLightValue(_blockValue);
	}

	public int GetBlockLightValue(int _x, int _y, int _z)
	{
		Lighting light = GetLighting(_x, _y, _z);
		return Math.Max(light.sun, light.block);
	}

	/// <summary>
	/// True at or above the height of the block's column.
	/// </summary>
	public bool CanBlockSeeTheSky(int _x, int _y, int _z)
	{
		return GetLighting(_x, _y, _z).sun > 0;
	}

	/// <summary>
	/// 0..1: the stronger of sun and block light.
	/// </summary>
	public float GetLightBrightness(Vector3i _pos)
	{
		Lighting light = GetLighting(_pos.x, _pos.y, _pos.z);
		return Math.Max(light.sun, light.block) / (float)(NumberOfLightShades - 1);
	}

	public System.Random GetRand()
	{
		return rand;
	}

	/// <summary>
	/// The block becomes a falling block, an entity that sets it where it lands.
	/// </summary>
	public void AddFallingBlock(int _x, int _y, int _z, bool _bNotify)
	{
		Vector3i pos = new Vector3i(_x, _y, _z);
		EntityFallingBlock entity = (EntityFallingBlock)EntityFactory.CreateEntity((World)this, EntityClass.FromString("fallingBlock"), World.blockToTransformPos(pos));
		entity.blockValue = GetBlock(pos);
		SetBlock(pos, BlockValue.Air, _bNotify);
		((World)this).SpawnEntityInWorld(entity, false);
	}
}
