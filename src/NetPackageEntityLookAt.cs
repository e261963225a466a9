using System;
using UnityEngine;
using System.IO;

public class NetPackageEntityLookAt : NetPackageBase
{
	public int entityId;
	public Vector3 lookAtPosition;

	public NetPackageEntityLookAt()
	{
	}

	public NetPackageEntityLookAt(int _entityId, Vector3 _lookAtPosition)
	{
		entityId = _entityId;
		lookAtPosition = _lookAtPosition;
	}

	public override NetPackageType GetPackageType()
	{
		return NetPackageType.EntityLookAt;
	}

	public override void Read(BinaryReader _reader)
	{
        entityId = _reader.ReadInt32();
        lookAtPosition = new Vector3((float)_reader.ReadInt32(), (float)_reader.ReadInt32(), (float)_reader.ReadInt32());
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
        _writer.Write(entityId);
		_writer.Write((Int32)lookAtPosition.x);
		_writer.Write((Int32)lookAtPosition.y);
		_writer.Write((Int32)lookAtPosition.z);
	}

	public override void ProcessPackage(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
        LivingEntity entity = (LivingEntity)_world.GetEntity(entityId);
        if (entity != null)
        {
            entity.gameObjectEntity.SetLookPosition(lookAtPosition);
        }
	}

	public override int GetPackageSize()
	{
		return 8;
	}
}
