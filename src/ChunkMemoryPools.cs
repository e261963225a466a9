using System.Collections.Generic;

/// <summary>
/// Chunks are reused: FreeSync hands one back, AllocSync gives a freed one or a new one.
/// </summary>
public class ChunkMemoryPools
{
	public static ChunkMemoryPools PoolChunks = new ChunkMemoryPools();

	private Stack<Chunk> free = new Stack<Chunk>();

	/// <summary>
	/// With _bReset a reused chunk is cleared first.
	/// </summary>
	public Chunk AllocSync(bool _bReset)
	{
		lock (free)
		{
			if (free.Count == 0)
			{
				return new Chunk();
			}
			Chunk chunk = free.Pop();
			if (_bReset)
			{
				chunk.Reset();
			}
			return chunk;
		}
	}

	public void FreeSync(Chunk _chunk)
	{
		lock (free)
		{
			free.Push(_chunk);
		}
	}
}
