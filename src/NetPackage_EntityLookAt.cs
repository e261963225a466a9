/*
 * Tells other machines where an entity should look: an entity id and a look-at point, which
 * Process hands to the entity's game object.
 */
using System;
using UnityEngine;
using System.IO;

public class NetPackage_EntityLookAt : Package
{
	public int entityId;
	public Vector3 lookAtPosition;

	public NetPackage_EntityLookAt()
	{
	}

	public NetPackage_EntityLookAt(int _entityId, Vector3 _lookAtPosition)
	{
		entityId = _entityId;
		lookAtPosition = _lookAtPosition;
	}

	public override PackageType GetPackageType()
	{
		return PackageType.EntityLookAt;
	}

	public override void Read(BinaryReader _reader)
	{
        entityId = _reader.ReadInt32();
        // Coordinates come back as whole numbers. Write casts each to Int32, truncating toward
        // zero, so (3.7, -1.5, 2) arrives as (3, -1, 2).
        lookAtPosition = new Vector3(_reader.ReadInt32(), _reader.ReadInt32(), _reader.ReadInt32());
	}

	public override void Write(BinaryWriter _writer)
	{
		base.Write(_writer);
        _writer.Write(entityId);
		_writer.Write((Int32)lookAtPosition.x);
		_writer.Write((Int32)lookAtPosition.y);
		_writer.Write((Int32)lookAtPosition.z);
	}

	public override void Process(World _world, INetConnectionCallbacks _netConnectionCallback)
	{
        LivingEntity entity = (LivingEntity)_world.GetEntity(entityId);
        // An unknown id leaves the package without effect.
        if (entity != null)
        {
            entity.gameObjectEntity.SetLookPosition(lookAtPosition);
        }
	}

	public override int GetEstimatedPackageSize()
	{
		return 8;
	}
}
