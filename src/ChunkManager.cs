using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// The chunks' mesh objects of a game with a screen: the world's chunk cache tells it each chunk
/// it loads and unloads, and the chunk's object comes and goes with it. A thread builds, with
/// ChunkMeshBuilder, the meshes of each chunk whose neighbours are loaded.
/// </summary>
public class ChunkManager : IChunkGameObjectCreator
{
	private World world;

	private Dictionary<long, ChunkGameObject> chunkGameObjects = new Dictionary<long, ChunkGameObject>();

	private volatile bool isRunning = true;

	private Thread thread;

	public ChunkManager(World _world)
	{
		world = _world;
		world.ChunkCache.chunkManager = this;
		thread = ThreadMaster.Create("thread_ChunkMeshes", new ThreadStart(ThreadLoop));
		thread.Priority = ThreadPriority.Lowest;
		thread.Start();
	}

	public ChunkGameObject CreateChunkGameObject()
	{
		return new GameObject("Chunk", typeof(ChunkGameObject)).GetComponent<ChunkGameObject>();
	}

	public void ChunkLoaded(Chunk _chunk)
	{
		ChunkGameObject chunkGameObject = CreateChunkGameObject();
		chunkGameObject.chunk = _chunk;
		lock (chunkGameObjects)
		{
			chunkGameObjects[_chunk.Key] = chunkGameObject;
		}
	}

	public void ChunkUnloaded(long _key)
	{
		lock (chunkGameObjects)
		{
			ChunkGameObject chunkGameObject;
			if (chunkGameObjects.TryGetValue(_key, out chunkGameObject))
			{
				UnityEngine.Object.Destroy(chunkGameObject.gameObject);
				chunkGameObjects.Remove(_key);
			}
		}
	}

	public List<ChunkGameObject> GetChunks()
	{
		lock (chunkGameObjects)
		{
			return new List<ChunkGameObject>(chunkGameObjects.Values);
		}
	}

	/// <summary>
	/// Every chunk's meshes are built again, with the light as it is now.
	/// </summary>
	public void ReletiveRelightAll()
	{
		foreach (ChunkGameObject chunkGameObject in GetChunks())
		{
			chunkGameObject.chunk.NeedsChunkColumnSunLightRecalc = true;
		}
	}

	/// <summary>
	/// Ends the thread once it has built the chunk it is at.
	/// </summary>
	public void Stop()
	{
		isRunning = false;
		thread.Join();
	}

	private void ThreadLoop()
	{
		ChunkMeshBuilder builder = new ChunkMeshBuilder(world);
		while (isRunning)
		{
			try
			{
				foreach (ChunkGameObject chunkGameObject in GetChunks())
				{
					if (isRunning && (!chunkGameObject.bMeshesBuilt || chunkGameObject.chunk.NeedsChunkColumnSunLightRecalc) && world.NeighbourChunksLoaded(chunkGameObject.chunk))
					{
						// A chunk lit again is hidden from its object while its meshes are built.
						chunkGameObject.chunk.NeedsChunkColumnSunLightRecalc = false;
						chunkGameObject.bMeshesBuilt = false;
						builder.RebuildChunkMeshes(chunkGameObject.chunk);
						chunkGameObject.bMeshesShown = false;
						chunkGameObject.bMeshesBuilt = true;
					}
				}
			}
			catch (Exception e)
			{
				Debug.LogError("Exception in thread_ChunkMeshes: " + e.Message);
			}
			Thread.Sleep(20);
		}
	}
}
