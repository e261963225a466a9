/// <summary>
/// A chunk and its eight neighbours, indexed -1..1 in x and z.
/// </summary>
public class ChunkCacheNeighborChunks
{
	public Chunk2 World;

	private Chunk[] chunks = new Chunk[9];

	public ChunkCacheNeighborChunks(Chunk2 _world, Chunk _chunk)
	{
		World = _world;
		for (int i = 0; i < 9; i++)
		{
			chunks[i] = _world.ChunkCache.GetChunkSync(_chunk.X + i % 3 - 1, _chunk.Z + i / 3 - 1);
		}
	}

	public Chunk this[int _x, int _z]
	{
		get { return chunks[_x + 1 + (_z + 1) * 3]; }
	}
}
