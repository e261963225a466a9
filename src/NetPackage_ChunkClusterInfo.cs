/*
 * Carries a chunk cluster's description across the connection. The constructor takes a snapshot
 * from a ChunkCluster, Write and Read move the same fields through the stream in one fixed order,
 * and Process hands them to the connection callback on the receiving side.
 */
using System.IO;
using UnityEngine;

public class NetPackage_ChunkClusterInfo : Package
{
	public NetPackage_ChunkClusterInfo()
	{
	}

	public NetPackage_ChunkClusterInfo(ChunkCluster _chunkCluster)
	{
		this.clusterIdx = _chunkCluster.ClusterIdx;
		this.clusterName = _chunkCluster.Name;
		this.blockSize = _chunkCluster.BlockSize;
		this.layerMappingId = _chunkCluster.LayerMappingId;
		this.chunkMinPos = _chunkCluster.ChunkMinPos;
		this.chunkMaxPos = _chunkCluster.ChunkMaxPos;
		// The wire flag is the inverse of IsFixedSize, so true means the cluster is not
		// fixed-size.
		this.variableSize = !_chunkCluster.IsFixedSize;
		this.parentTransName = _chunkCluster.ParentTransform.name;
		this.position = _chunkCluster.Position;
		this.rotation = _chunkCluster.Rotation;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.ChunkClusterInfo;
	}

	/// <summary>
	/// Fields come back in exactly the order Write emits them after base.Write, so changing either
	/// method alone misaligns every later field.
	/// </summary>
	public override void Read(BinaryReader _br)
	{
		this.clusterIdx = _br.ReadUInt16();
		this.clusterName = _br.ReadString();
		this.blockSize = _br.ReadUInt16();
		this.layerMappingId = _br.ReadByte();
		this.chunkMinPos = new Vector2i(_br.ReadInt32(), _br.ReadInt32());
		this.chunkMaxPos = new Vector2i(_br.ReadInt32(), _br.ReadInt32());
		this.variableSize = _br.ReadBoolean();
		this.parentTransName = _br.ReadString();
		this.position = StreamUtils.ReadVector3(_br);
		this.rotation = StreamUtils.ReadQuaterion(_br);
	}

	public override void Write(BinaryWriter _bw)
	{
		base.Write(_bw);
		// The index and block size travel as 16-bit values and the layer id as one byte, so larger
		// ints wrap: 70000 arrives as 4464.
		_bw.Write((ushort)this.clusterIdx);
		_bw.Write(this.clusterName);
		_bw.Write((ushort)this.blockSize);
		_bw.Write((byte)this.layerMappingId);
		_bw.Write(this.chunkMinPos.x);
		_bw.Write(this.chunkMinPos.y);
		_bw.Write(this.chunkMaxPos.x);
		_bw.Write(this.chunkMaxPos.y);
		_bw.Write(this.variableSize);
		_bw.Write(this.parentTransName);
		StreamUtils.Write(_bw, this.position);
		StreamUtils.Write(_bw, this.rotation);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		// With no world loaded the package is dropped and the callback is never called.
		if (_world == null)
		{
			return;
		}
		_netConnectionCallback.ChunkClusterInfo(this.clusterName, this.clusterIdx, this.blockSize, this.layerMappingId, this.variableSize, this.chunkMinPos, this.chunkMaxPos, this.parentTransName, this.position, this.rotation);
	}

	public override int GetEstimatedPackageSize()
	{
		// A fixed estimate that does not grow with the two strings.
		return 40;
	}

	private int clusterIdx;

	private string clusterName;

	private int blockSize;

	private Vector2i chunkMinPos = default(Vector2i);

	private Vector2i chunkMaxPos = default(Vector2i);

	private int layerMappingId;

	private bool variableSize;

	private string parentTransName;

	private Vector3 position;

	private Quaternion rotation;
}
