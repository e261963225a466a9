/// <summary>
/// The blocks of one column of a chunk and of the columns around it: [dx, y, dz] with dx and dz
/// -1..1, reaching into the neighbour chunks at the edges.
/// </summary>
public class ChunkCacheNeighborBlocks
{
	public Chunk2 World;

	private ChunkCacheNeighborChunks chunks;

	private int x;

	private int z;

	public ChunkCacheNeighborBlocks(ChunkCacheNeighborChunks _chunks, int _x, int _z)
	{
		chunks = _chunks;
		World = _chunks.World;
		x = _x;
		z = _z;
	}

	/// <summary>
	/// The chunk that holds the column dx, dz away from this one.
	/// </summary>
	public Chunk Chunk(int _dx, int _dz)
	{
		int cx = x + _dx < 0 ? -1 : x + _dx >= Chunk2.ChunkBlockXDim ? 1 : 0;
		int cz = z + _dz < 0 ? -1 : z + _dz >= Chunk2.ChunkBlockZDim ? 1 : 0;
		return chunks[cx, cz];
	}

	public BlockValue this[int _dx, int _y, int _dz]
	{
		get
		{
			Chunk chunk = Chunk(_dx, _dz);
			if (chunk == null || _y < 0 || _y >= Chunk2.ChunkBlockYDim)
			{
				return BlockValue.Air;
			}
			return chunk.GetBlock(global::World.toBlockXZ(x + _dx), _y, global::World.toBlockXZ(z + _dz));
		}
	}
}
