/*
 * Sends map data for a list of chunks to one entity's map database. chunks and mapPieces are
 * parallel lists, so entry i of one belongs with entry i of the other.
 */
using System.Collections.Generic;
using System.IO;

public class NetPackage_MapChunks : Package
{
	public NetPackage_MapChunks()
	{
	}

	public NetPackage_MapChunks(int _entityId, List<int> _chunks, List<ushort[]> _mapPieces)
	{
		this.entityId = _entityId;
		this.chunks = _chunks;
		this.mapPieces = _mapPieces;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.MapChunks;
	}

	public override void Read(BinaryReader _reader)
	{
		this.entityId = _reader.ReadInt32();
		this.chunks = new List<int>();
		this.mapPieces = new List<ushort[]>();
		// The count is 16-bit, and each entry is an int key followed by exactly 256 ushorts. If
		// Write is given an array of any other length, every entry after it is misread.
		int num = _reader.ReadUInt16();
		for (int i = 0; i < num; i++)
		{
			this.chunks.Add(_reader.ReadInt32());
			ushort[] array = new ushort[256];
			for (int j = 0; j < array.Length; j++)
			{
				array[j] = _reader.ReadUInt16();
			}
			this.mapPieces.Add(array);
		}
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write(this.entityId);
		// More than 65535 chunks would wrap this count.
		_writer.Write((ushort)this.chunks.Count);
		for (int i = 0; i < this.chunks.Count; i++)
		{
			_writer.Write(this.chunks[i]);
			ushort[] array = this.mapPieces[i];
			for (int j = 0; j < array.Length; j++)
			{
				_writer.Write(array[j]);
			}
		}
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null)
		{
			return;
		}
		EntityPlayer entityPlayer = _world.GetEntity(this.entityId) as EntityPlayer;
		// Ignored unless the id resolves to an EntityPlayer whose chunk observer has a map
		// database.
		if (entityPlayer != null && entityPlayer.ChunkObserver.mapDatabase != null)
		{
			entityPlayer.ChunkObserver.mapDatabase.Add(this.chunks, this.mapPieces);
		}
	}

	public override int GetEstimatedPackageSize()
	{
		// Example: for 2 chunks the estimate is 4 + 2*8 + 2*512 = 1044.
		return 4 + ((this.chunks != null) ? (this.chunks.Count * 8) : 0) + ((this.mapPieces != null) ? (this.mapPieces.Count * 512) : 0);
	}

	private int entityId;

	private List<int> chunks;

	private List<ushort[]> mapPieces;
}
