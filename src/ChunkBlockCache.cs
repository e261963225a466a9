using System;

public class ChunkBlockCache : IBlockAccess
{
	public ChunkBlockCache(int _dim)
	{
		this.chunks = new Chunk[_dim, _dim];
	}

	public void Init(World world, int x, int y, int z, int sx, int sy, int sz)
	{
		this.world = world;
		this.chunkMinX = x >> 4;
		this.chunkMinZ = z >> 4;
		int num = sx >> 4;
		int num2 = sz >> 4;
		for (int i = this.chunkMinX; i <= num; i++)
		{
			for (int j = this.chunkMinZ; j <= num2; j++)
			{
				Chunk chunk = world.ChunkCache.GetChunkSync(i, j);
				if (chunk != null)
				{
					this.chunks[i - this.chunkMinX, j - this.chunkMinZ] = chunk;
				}
			}
		}
	}

	public void Clear()
	{
		Array.Clear(this.chunks, 0, this.chunks.GetLength(0) * this.chunks.GetLength(1));
	}

	public BlockValue GetBlock(int _x, int _y, int _z)
	{
		if (_y < 0)
		{
			return BlockValue.Empty;
		}
		if (_y >= 256)
		{
			return BlockValue.Empty;
		}
		int num = (_x >> 4) - this.chunkMinX;
		int num2 = (_z >> 4) - this.chunkMinZ;
		if (num < 0 || num >= this.chunks.GetLength(0) || num2 < 0 || num2 >= this.chunks.GetLength(1))
		{
			return this.world.GetBlock(_x, _y, _z);
		}
		Chunk chunk = this.chunks[num, num2];
		if (chunk == null)
		{
			return BlockValue.Empty;
		}
		return chunk.GetBlock(_x & 15, _y, _z & 15);
	}

	private int chunkMinX;

	private int chunkMinZ;

	private Chunk[,] chunks;

	private World world;
}
