using System.Collections.Generic;

/// <summary>
/// The chunks in memory, by key (chunk x and z packed into a long). Every access locks the sync
/// root, so the save thread and the game can share it.
/// </summary>
public class WorldChunkCache
{
	protected Dictionary<long, Chunk> chunks = new Dictionary<long, Chunk>();

	private object syncRoot = new object();

	/// <summary>
	/// Told of each chunk added and removed: the chunks' mesh objects of a game with a screen.
	/// </summary>
	public ChunkManager chunkManager;

	public static long makeKey(int _x, int _z)
	{
		return ((long)_z << 32) | (uint)_x;
	}

	public static int extractX(long _key)
	{
		return (int)_key;
	}

	public static int extractZ(long _key)
	{
		return (int)(_key >> 32);
	}

	public object GetSyncRoot()
	{
		return syncRoot;
	}

	public virtual Chunk GetChunk(long _key)
	{
		lock (syncRoot)
		{
			Chunk chunk;
			return chunks.TryGetValue(_key, out chunk) ? chunk : null;
		}
	}

	public Chunk GetChunkSync(long _key)
	{
		return GetChunk(_key);
	}

	public Chunk GetChunkSync(int _x, int _z)
	{
		return GetChunk(makeKey(_x, _z));
	}

	public virtual void AddChunk(Chunk _chunk)
	{
		lock (syncRoot)
		{
			chunks[_chunk.Key] = _chunk;
		}
		if (chunkManager != null)
		{
			chunkManager.ChunkLoaded(_chunk);
		}
	}

	public virtual bool ContainsChunk(long _key)
	{
		lock (syncRoot)
		{
			return chunks.ContainsKey(_key);
		}
	}

	public virtual void RemoveChunk(long _key)
	{
		lock (syncRoot)
		{
			chunks.Remove(_key);
		}
		if (chunkManager != null)
		{
			chunkManager.ChunkUnloaded(_key);
		}
	}

	public List<Chunk> GetChunkArray()
	{
		lock (syncRoot)
		{
			return new List<Chunk>(chunks.Values);
		}
	}
}
