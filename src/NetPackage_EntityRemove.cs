/*
 * Carries one entity id; Process removes that entity from the receiving world.
 */
using UnityEngine;
using System.IO;

/// <summary>
/// Server->Client package. Defines destruction of entity.
/// </summary>
public class NetPackage_EntityRemove : Package
{
	public int EntityId;
	
	public NetPackage_EntityRemove ()
	{
	
	}
	
	public NetPackage_EntityRemove (int _entityId)
	{
		EntityId = _entityId;
	}
	
	public override PackageType GetPackageType()
	{
		return PackageType.EntityRemove;
	}

	public override void Read(BinaryReader _reader)
	{
		EntityId = _reader.ReadInt32();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		// The id is the whole body: four bytes after the base data, which Read takes back.
		_writer.Write(EntityId);
	}
	
	
	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_world.RemoveEntity(EntityId);
	}

	public override int GetEstimatedPackageSize()
	{
		return 4;
	}
}
