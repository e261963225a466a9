/*
 * Moves a whole chunk over the network. The sending constructor flags the chunk as in progress,
 * and Write clears that flag and drops the reference, so each sending instance is written exactly
 * once. On receipt, Read fills a chunk taken from the pool. Process then either hands it to the
 * matching chunk cluster or returns it to the pool.
 */
using System.IO;

public class NetPackage_Chunk : Package
{
	private Chunk chunk;

	public NetPackage_Chunk()
	{
	}

	public NetPackage_Chunk(Chunk _chunk)
	{
		chunk = _chunk;
		chunk.InProgressNetworking = true;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.Chunk;
	}

	public override void Read(BinaryReader _reader)
	{
		byte clrIdx = _reader.ReadByte();
		if (chunk == null)
		{
			chunk = ChunkMemoryPools.PoolChunks.AllocSync(true);
		}
		// ClrIdx comes before the chunk body on the wire, matching Write. It is stored on the
		// chunk only after the body has been read.
		chunk.read(_reader, uint.MaxValue);
		chunk.ClrIdx = clrIdx;
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((byte)chunk.ClrIdx);
		chunk.write(_writer);
		chunk.InProgressNetworking = false;
		chunk = null;
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			if (chunk != null)
			{
				ChunkMemoryPools.PoolChunks.FreeSync(chunk);
				chunk = null;
			}
			return;
		}
		chunk.isReadOnly = true;
		ChunkCluster chunkCluster = _world.ChunkClusters[chunk.ClrIdx];
		if (chunkCluster == null)
		{
			Log.Error(base.GetType().Name + ": not existing idx=" + chunk.ClrIdx);
			ChunkMemoryPools.PoolChunks.FreeSync(chunk);
		}
		else if (chunkCluster.GetChunkSync(chunk.Key) != null)
		{
			Log.Error(base.GetType().Name + ": chunk already loaded " + chunk);
			ChunkMemoryPools.PoolChunks.FreeSync(chunk);
		}
		else
		{
			// Ownership passes to the cluster here. Clearing the field stops this package from
			// freeing or touching the chunk again.
			chunkCluster.AddChunkSync(chunk);
			chunk = null;
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 60000;
	}
}
