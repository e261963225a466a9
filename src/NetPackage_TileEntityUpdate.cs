/*
 * Syncs one tile entity's state. The sender writes the cluster index, block position, type and the
 * tile entity's stream form. Read instantiates a blank tile entity of that type and fills it.
 * Process copies that state into the receiver's existing tile entity, which it finds by entity id
 * or, when that id is -1, by cluster and position.
 */
using System.IO;
using UnityEngine;

public class NetPackage_TileEntityUpdate : Package
{
	private int clrIdx;

	private Vector3i blockPos;

	private TileEntity te;

	public NetPackage_TileEntityUpdate()
	{
	}

	public NetPackage_TileEntityUpdate(TileEntity _te)
	{
		te = _te;
		blockPos = te.ToWorldPos();
		clrIdx = _te.GetClrIdx();
	}

	public override PackageType GetPackageType()
	{
		return PackageType.TileEntityUpdate;
	}

	public override void Read(BinaryReader _br)
	{
		clrIdx = _br.ReadUInt16();
		blockPos = new Vector3i(_br.ReadInt32(), _br.ReadInt32(), _br.ReadInt32());
		TileEntityType tileEntityType = (TileEntityType)_br.ReadInt32();
		te = TileEntity.Instantiate(tileEntityType, null);
		if (te != null)
		{
			te.read(_br, _eStreamMode: true);
		}
	}

	public override void Write(BinaryWriter _bw)
	{
		base.Write(_bw);
		_bw.Write((ushort)clrIdx);
		_bw.Write(blockPos.x);
		_bw.Write(blockPos.y);
		_bw.Write(blockPos.z);
		_bw.Write((int)te.GetTileEntityType());
		te.write(_bw, _eStreamMode: true);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		if (_world == null || te == null)
		{
			return;
		}
		TileEntity tileEntity = (te.entityId == -1) ? _world.GetTileEntity(clrIdx, blockPos) : _world.GetTileEntity(te.entityId);
		if (tileEntity != null)
		{
			// The state is copied through a memory stream instead of replacing the object, so the
			// existing instance keeps its identity and its own listeners are notified.
			// IsSetToServer is set to true only on the non-remote side, before writing.
			MemoryStream memoryStream = new MemoryStream();
			BinaryWriter bw = new BinaryWriter(memoryStream);
			te.IsSetToServer = !_world.IsRemote();
			te.write(bw, _eStreamMode: true);
			memoryStream.Position = 0L;
			tileEntity.read(new BinaryReader(memoryStream), _eStreamMode: true);
			memoryStream.Close();
			tileEntity.NotifyListeners();
			// The server also marks the chunk as modified and rebroadcasts this package to all
			// connected clients.
			if (Network.isServer)
			{
				tileEntity.SetChunkModified();
				SingletonMonoBehaviour<ConnectionManager>.Instance.SendToAllConnectedClients(NetworkNotificationType.TileEntitiyChanged, this);
			}
		}
	}

	public override int GetEstimatedPackageSize()
	{
		return 40;
	}
}
