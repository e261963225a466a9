using UnityEngine;
using System.IO;

/// <summary>
/// Server->Client package. Defines destruction of entity.
/// </summary>
public class EntityDestroyPacket : C23AA
{
	public int EntityId;
	
	public EntityDestroyPacket ()
	{
	
	}
	
	public EntityDestroyPacket (int _entityId)
	{
		EntityId = _entityId;
	}
	
	public override NetPackageType GetPackageType()
	{
		return NetPackageType.EntityDestroy;
	}

	public override void Read(BinaryReader _reader)
	{
		EntityId = _reader.ReadInt16();
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
		_writer.Write((short)EntityId);
	}
	
	
	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
		_world.RemoveEntity(EntityId);
	}

	public override int GetPacketSize()
	{
		return 4;
	}
}
