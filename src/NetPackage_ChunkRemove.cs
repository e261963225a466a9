/*
 * Tells the receiving side to drop the chunk with the given 64-bit key. Read and Write carry only
 * that key. Process passes it to RemoveChunk on the connection callbacks and does nothing when no
 * world is loaded.
 */
using System.IO;

public class NetPackage_ChunkRemove : Package
{
	private long chunkKey;

	public NetPackage_ChunkRemove()
	{
	}

	public NetPackage_ChunkRemove(long _chunkKey)
	{
		chunkKey = _chunkKey;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ChunkRemove;
	}

	public override void Read(BinaryReader _reader)
	{
		chunkKey = _reader.ReadInt64();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(chunkKey);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world != null)
		{
			_netConnectionCallback.RemoveChunk(chunkKey);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 4;
	}
}
